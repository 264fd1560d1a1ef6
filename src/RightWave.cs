using UnityEngine;

/// <summary>
/// Spawns right-side enemies, mirroring LeftWave, and the boss on boss levels. The enemy type mix
/// grows harder as AIRightCount rises.
/// </summary>
public class RightWave : MonoBehaviour
{
    public static RightWave rightwave;
    public int AIRightCount = 0;
    public AIControl[] AI;
    // The boss prefab; its AIType must already be Boss, because AIControl.Awake reads the pattern.
    public AIControl Boss;
    public int IdAISpawn = 0;
    private Vector3 vitrisinh;
    public float Posmin = 6f;
    public float Posmax = 4f;
    private void Awake()
    {
        rightwave = this;
    }
    public void EnemySpawn()
    {
        // The first 10 spawns are always type 0. Spawns 10, 11, 30 and 50 are fixed introductions
        // of types 1, 2, 3 and 4.
        if (AIRightCount < 10)
        {
            IdAISpawn = 0;
        }
        else
        if (AIRightCount == 10)
        {
            IdAISpawn = 1;
        }
        else
        if (AIRightCount == 11)
        {
            IdAISpawn = 2;
        }
        else
        if (AIRightCount > 11 && AIRightCount < 30)
        {
            // For spawns 12 to 29, rolls 0–70 give type 0, 71–84 give type 1 and 85–99 give type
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
        if (AIRightCount == 30)
        {
            IdAISpawn = 3;
        }
        else
        if (AIRightCount > 30 && AIRightCount < 50)
        {
            // For spawns 31 to 49, rolls 0–50 give type 0, 51–69 type 1, 70–89 type 2 and 90–99
            // type 3.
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
        if (AIRightCount == 50)
        {
            IdAISpawn = 4;
        }
        else
        if (AIRightCount > 50)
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
        // Integer range, so the spawn x is 13, 14, 15 or 16, off screen to the right.
        float vitri = Random.Range(13, 17);
        vitrisinh = new Vector3(vitri, -2.373f, 0);
        AIControl AIclone = Instantiate(AI[IdAISpawn], vitrisinh, Quaternion.identity);
        AIclone.RightSide = true;
        AIclone.anim.skeleton.flipX = false;
        GameControl.gamecontrol.rightList.Add(AIclone);
        // Parenting the enemy to the train makes it scroll together with the click-driven train
        // tweens.
        AIclone.transform.SetParent(GameControl.gamecontrol.Train.transform);
        AIclone.distance = 12f;
        AIRightCount++;
        // Every 5 spawns both values rise by 0.5 until Posmin reaches 9, as on the left.
        if (AIRightCount % 5 == 0)
        {
            if (Posmin < 9f)
            {
                Posmin += 0.5f;
                Posmax += 0.5f;
            }
        }
    }
    /// <summary>
    /// A boss level has no waves: one boss comes in from the right and its hit pattern moves it
    /// from side to side.
    /// </summary>
    public void BossSpawn()
    {
        float vitri = Random.Range(13, 17);
        vitrisinh = new Vector3(vitri, -2.373f, 0);
        AIControl boss = Instantiate(Boss, vitrisinh, Quaternion.identity);
        boss.AIType = AIControl.Type.Boss;
        boss.RightSide = true;
        boss.anim.skeleton.flipX = false;
        GameControl.gamecontrol.rightList.Add(boss);
        boss.transform.SetParent(GameControl.gamecontrol.Train.transform);
        boss.distance = 12f;
    }
}
