/*
 * Spawns the enemies that come from the left. Each call picks an enemy type from how many have
 * spawned so far and places the clone at x -16 to -13. It then hands the clone to GameControl by
 * adding it to leftList and parenting it to the train, so it moves with the world.
 */
using UnityEngine;

public class LeftWave : MonoBehaviour
{
    /// <summary>
    /// Singleton set in Awake.
    /// </summary>
    public static LeftWave leftWave;
    /// <summary>
    /// Number of enemies spawned so far; it drives the type schedule.
    /// </summary>
    public int AILeftCount = 0;
    /// <summary>
    /// Prefabs indexed by type id, 0 to 4.
    /// </summary>
    public AIControl[] AI;
    public int IdAISpawn = 0;
    private Vector3 vitrisinh;
    private void Awake()
    {
        leftWave = this;
    }
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void RandomStartgame()
    {
        
    }
    /// <summary>
    /// Raised by 0.5 every fifth spawn until Posmin reaches 9, which takes 30 spawns from the
    /// starting 6.
    /// </summary>
    public float Posmin = 6f;
    public float Posmax = 4f;
    /// <summary>
    /// Spawns 1 to 10 are type 0, spawn 11 is type 1 and spawn 12 is type 2. Single set arrivals of
    /// type 3 at spawn 31 and type 4 at spawn 51 come before each new random mix.
    /// </summary>
    public void EnemySpawn()
    {
        if (AILeftCount < 10)
        {
            IdAISpawn = 0;
        }
        else
        if (AILeftCount == 10)
        {
            IdAISpawn = 1;
        }
        else
        if (AILeftCount == 11)
        {
            IdAISpawn = 2;
        }
        else
        if (AILeftCount > 11 && AILeftCount < 30)
        {
            // For spawns 13 to 30, rolls 0–70 give type 0, 71–84 give type 1 and 85–99 give type
            // 2.
            int i = Random.Range(0, 100);
            if (i <= 70)
            {
                IdAISpawn = 0;
            }
            else
                if (i > 70 && i < 85)
            {
                IdAISpawn = 1;
            }
            else
            {
                IdAISpawn = 2;
            }
        }
        else
       if (AILeftCount == 30)
        {
            IdAISpawn = 3;
        }
        else
       if (AILeftCount > 30 && AILeftCount < 50)
        {
            // For spawns 31 to 49, rolls 0–50 give type 0 and 51–69 give type 1. Rolls 70–89 give
            // type 2, and 90–99 give type 3.
            int i = Random.Range(0, 100);
            if (i <= 50)
            {
                IdAISpawn = 0;
            }
            else
                if (i > 50 && i < 70)
            {
                IdAISpawn = 1;
            }
            else
                if (i >= 70 && i < 90)
            {
                IdAISpawn = 2;
            }
            else
            {
                IdAISpawn = 3;
            }
        }
        else
     if (AILeftCount == 50)
        {
            IdAISpawn = 4;
        }
        else
   if (AILeftCount > 50)
        {
            // Beyond spawn 50, rolls 0–35 give type 0, 36–54 type 1, 55–74 type 2, 75–94 type 3
            // and 95–99 type 4.
            int i = Random.Range(0, 100);
            if (i <= 35)
            {
                IdAISpawn = 0;
            }
            else
                if (i > 35 && i < 55)
            {
                IdAISpawn = 1;
            }
            else
                   if (i >= 55 && i < 75)
            {
                IdAISpawn = 2;
            }
            else
                 if (i >= 75 && i < 95)
            {
                IdAISpawn = 3;
            }
            else
            {
                IdAISpawn = 4;
            }
        }
        // Integer range, so x is -16 to -13.
        float vitri = Random.Range(-16, -12);
        vitrisinh = new Vector3(vitri, -2.373f, 0);
        AIControl AIclone = Instantiate(AI[IdAISpawn], vitrisinh, Quaternion.identity);
        AIclone.RightSide = false;
        AIclone.anim.skeleton.flipX = true;
        GameControl.gamecontrol.leftList.Add(AIclone);
        AIclone.transform.SetParent(GameControl.gamecontrol.Train.transform);
        // Every left enemy starts 12 units away; ClickLeft uses this distance when moving the
        // train.
        AIclone.distance = 12f;
        AILeftCount++;
        if(AILeftCount % 5 == 0)
        {
            if(Posmin < 9f)
            {
                Posmin += 0.5f;
                Posmax += 0.5f;
            }
           
        }
    }
}
