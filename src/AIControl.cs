/*
 * Runs one enemy in a fight where enemies come at the player from both sides. Each frame it walks
 * toward the player and keeps its place in the shared GameControl lists that pick the front enemy
 * on each side. When it is the front enemy and within reach, it asks the player whether the player
 * dies. The player's hits arrive through Hit, which reacts by enemy type; at zero HP, Die gives
 * score, coins, mission progress and rage once. Awake must run before Start, because Start uses
 * RightSide and the boss pattern that Awake chooses.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using Spine;

public class AIControl : MonoBehaviour
{
    /// <summary>
    /// Awake and Hit branch on these values. Because the numbers are explicit, an AIType value
    /// saved in a scene keeps its meaning if the members are reordered.
    /// </summary>
    public enum Type
    {
        Basic = 1,
        Trikster = 3,
        Meatball = 4,
        Shield = 5,
        Boss = 6
    }
    /// <summary>
    /// The kind of enemy, passed to Player.CheckDie, MissionManager.PlayerDie and
    /// MissionManager.KillEnemy.
    /// </summary>
    public int ID;
    public float speed;
    /// <summary>
    /// The sign gives the direction: a right-side enemy gets -speed, so Translate moves it left
    /// toward the player.
    /// </summary>
    public float CurrentSpeed;
    public PlayerControl Player;
    public GameObject CheckHit;
    /// <summary>
    /// Update sets this each frame, and CheckDistance on other enemies compares against it to find
    /// the front of each list.
    /// </summary>
    public float distance;
    public bool isCanGetHit;
    public bool isDefense;
    public bool RightSide;
    public SkeletonAnimation anim;
    public bool isDie;
    /// <summary>
    /// Set once this enemy has killed the player; after that it stops walking.
    /// </summary>
    bool isAtk;
    public float HP;
    public Type AIType;
    /// <summary>
    /// Length of the defense window that follows a hit that does not kill. Update clears isDefense
    /// once Time.time &gt; timeNext + timeDefense; for a hit at t = 10, the enemy defends until
    /// just after t = 10.5.
    /// </summary>
    float timeDefense =0.5f;
    float timeNext;
    /// <summary>
    /// The ragdoll used on death: index 0 when the enemy dies on the right side, index 1 on the
    /// left.
    /// </summary>
    public GameObject[] Puppet;
    public TextMesh HPtext;
    /// <summary>
    /// Holds the boss hit pattern chosen in Awake; Start splits it into arr, and Hit walks arr one
    /// entry per hit.
    /// </summary>
    string str;
    string[] arr;
    int _index;
    public bool isShield;
    public int Point;
    public float Coin;
    GameControl gamecontrol;
    [SpineEvent()]
    public string Event;
    /// <summary>
    /// Keeps the enemy from being added to a boom list twice while it stays within 3 units.
    /// </summary>
    private bool addlist;
    /// <summary>
    /// The x target used by boss side switches and by the slide away after killing the player.
    /// </summary>
    public float distanceEnemy;
    /// <summary>
    /// How close the enemy must be to try to kill the player: 1 for a boss and 0.5 for every other
    /// type, set in Start.
    /// </summary>
    private float distancecheckdie;
    /// <summary>
    /// Counts the hits a Shield enemy has taken; other code compares it with 3.
    /// </summary>
    private int damecount;
    /// <summary>
    /// The next position in arr for a boss.
    /// </summary>
    private int index;
    /// <summary>
    /// When the enemy comes within this distance, it asks its side's wave for the next spawn.
    /// Spawned makes this happen only once.
    /// </summary>
    public float Posrandom;
    public bool Spawned;

    /// <summary>
    /// Marks an enemy being knocked back. Update passes the push and this flag to the next enemy
    /// that the Ray cast finds behind it.
    /// </summary>
    public bool Falling;
    /// <summary>
    /// The origin of the chain-push raycast. Its local x is mirrored for left-side enemies so that
    /// it matches the leftward cast.
    /// </summary>
    public GameObject Ray;
    public AudioSource Audio;
    public AudioClip DeathHead;
    public AudioClip Step;
    public AudioClip Atk;
    /// <summary>
    /// Called for Spine animation events once Start has subscribed it. Each listed event name sets
    /// one of three clips on the single AudioSource and plays it, which restarts the source; any
    /// other name plays nothing.
    /// </summary>
    private void EventControl(TrackEntry state, Spine.Event e)
    {
        if (e.Data.Name == "step")
        {
            Audio.clip = Step;
            Audio.Play();
        }
        else if(e.Data.Name == "cua_co")
        {
            Audio.clip = DeathHead;
            Audio.Play();
        }
        else if(e.Data.Name == "giat_tay")
        {
            Audio.clip = DeathHead;
            Audio.Play();
        }
        else if(e.Data.Name =="kick")
        {
            Audio.clip = Atk;
            Audio.Play();
        }
        else if (e.Data.Name == "jump")
        {
            Audio.clip = Atk;
            Audio.Play();
        }
        else if (e.Data.Name == "hit")
        {
            Audio.clip = Atk;
            Audio.Play();
        }
        else if (e.Data.Name == "xien")
        {
            Audio.clip = Atk;
            Audio.Play();
        }
        else if (e.Data.Name == "xien_lientuc")
        {
            Audio.clip = Atk;
            Audio.Play();
        }
        else if (e.Data.Name == "rach_kiem")
        {
            Audio.clip = Atk;
            Audio.Play();
        }
       
    }
    private void Awake()
    {
        // An object tagged Player with a PlayerControl component must exist before any enemy
        // wakes.
        Player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerControl>();
        anim = GetComponent<SkeletonAnimation>();
        Audio = GetComponent<AudioSource>();
        // The side is fixed by where the enemy spawns. An x equal to the player's counts as the
        // left side. Trikster and boss hits can change it later.
        if (transform.position.x > Player.transform.position.x)
        {
            RightSide = true;
        }
        else
        {
            RightSide = false;
        }
        timeNext = Time.time;
        switch (AIType)
        {
            case Type.Basic:
                break;
            case Type.Trikster:
                break;
            case Type.Meatball:
                // The integer overload of Random.Range excludes the maximum, so HP is 3 to 6.
                // Point is 200 per HP; for example, HP 4 gives 800.
                HP = UnityEngine.Random.Range(3,7);
                Point = (int)(200 * HP);
                HPtext.gameObject.SetActive(true);
                HPtext.text = HP.ToString();
                HPtext.GetComponent<Renderer>().sortingLayerName = "Text";
                // A negative x scale mirrors the text for meatballs left of the player.
                if (RightSide == false)
                    HPtext.transform.localScale = new Vector3(-0.15f, 0.15f, 0);
                break;
            case Type.Boss:
                
                // Each listed level sets HP equal to the number of entries in its pattern; level
                // 20, for example, gives HP 10 and ten entries.
                switch (MissionManager.missionmanager.LevelMission)
                {
                    case 5:
                        HP = 8;
                        // Each entry is a hit number and a side flag separated by a colon; Hit
                        // parses both parts.
                        str = "1:0,2:0,3:0,4:0,5:1,6:1,7:1,8:1";// 1 Left 0 Right
                        break;
                    case 10:
                        HP = 8;
                        str = "1:0,2:0,3:1,4:1,5:0,6:0,7:1,8:1";// 1 Left 0 Right
                        break;
                    case 15:
                        HP = 8;
                        str = "1:0,2:1,3:0,4:1,5:0,6:1,7:0,8:1";// 1 Left 0 Right
                        break;
                    case 20:
                        HP = 10;
                        str = "1:0,2:0,3:1,4:1,5:0,6:1,7:0,8:1,9:1,10:0";// 1 Left 0 Right
                        break;
                    case 25:
                        HP = 10;
                        str = "1:0,2:0,3:1,4:0,5:1,6:0,7:0,8:1,9:1,10:1";// 1 Left 0 Right
                        break;
                    case 30:
                        HP = 11;
                        str = "1:0,2:1,3:1,4:0,5:0,6:1,7:1,8:0,9:1,10:0,11:1";// 1 Left 0 Right
                        break;
                    case 35:
                        HP = 11;
                        str = "1:0,2:0,3:1,4:0,5:0,6:0,7:0,8:1,9:1,10:1,11:1";// 1 Left 0 Right
                        break;
                    case 40:
                        HP = 14;
                        str = "1:0,2:0,3:1,4:0,5:1,6:1,7:0,8:1,9:1,10:0,11:0,12:1,13:1,14:0";// 1 Left 0 Right
                        break;
                    case 45:
                        HP = 18;
                        str = "1:0,2:0,3:1,4:1,5:0,6:1,7:0,8:0,9:1,10:0,11:1,12:0,13:1,14:1,15:0,16:0,17:1,18:0";// 1 Left 0 Right
                        break;
                }
                break;
        }
        
    }
    private void Start()
    {
        if (Player.isDie == false)
        {
            // An enemy right of the player is not flipped, and one on the left is. Facing is
            // skipped if the player is already dead.
            if (transform.position.x > (Player.transform.position.x))
            {
                anim.skeleton.FlipX = false;
            }
            else
            {
                anim.skeleton.FlipX = true;
            }
        }
       
        // GameControl is looked up by the object name "GameControl".
        gamecontrol = GameObject.Find("GameControl").GetComponent<GameControl>();
       
        anim.AnimationState.SetAnimation(0, "run", true);
        if (RightSide == true)
        {
            // The float overload of Random.Range draws this spawn trigger distance from the wave's
            // own min and max.
            Posrandom = UnityEngine.Random.Range(RightWave.rightwave.Posmin, RightWave.rightwave.Posmax);
        }
        else
        {
            Posrandom = UnityEngine.Random.Range(LeftWave.leftWave.Posmin, LeftWave.leftWave.Posmax);
            Ray.transform.localPosition = new Vector3(Ray.transform.localPosition.x * -1, Ray.transform.localPosition.y, 0);
        }
        if (AIType == Type.Boss)
        {
              // The pattern is split once here; Hit only indexes into arr.
              arr = str.Split(',');
            distancecheckdie = 1f;
        }
        else
        {
            distancecheckdie = 0.5f;
        }
        anim.state.Event += EventControl;
    }
    private void Update()
    {
        // Space freezes time and B restores it. Unity still calls Update at timeScale 0, so B can
        // still be read while paused.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            Time.timeScale = 0;
        }
        if (Input.GetKeyDown(KeyCode.B))
        {
            Time.timeScale = 1;
        }
        // Chain push: while this enemy is Falling, a 0.2-unit cast behind it looks for a collider
        // whose name contains "AI". That enemy slides 1 unit further from the player over 0.2 s
        // and takes over Falling, so one knockback passes down the line one contact at a time.
        if (RightSide == true)
        {
           RaycastHit2D hit = Physics2D.Raycast(Ray.transform.position, Vector3.right,0.2f);
            if(hit.collider != null && hit.collider.name.Contains("AI") &&Falling == true && Player.isDie == false)
            {
                // Any collider whose name contains "AI" is expected to carry an AIControl.
                hit.collider.transform.GetComponent<AIControl>().AllsFallsDown(hit.collider.transform.position.x, hit.collider.transform.position.x+1f,0.2f );
                Falling = false;
                hit.collider.gameObject.GetComponent<AIControl>().Falling = true;
            }
        }
        else
        {
            RaycastHit2D hit = Physics2D.Raycast(Ray.transform.position, Vector3.left, 0.2f);
            // The left-side cast also skips this enemy's own collider, because that cast can start
            // inside it.
            if (hit.collider != null && hit.collider.gameObject != gameObject && hit.collider.name.Contains("AI") && Falling == true && Player.isDie == false)
            {
                hit.collider.transform.GetComponent<AIControl>().AllsFallsDown(hit.collider.transform.position.x, hit.collider.transform.position.x -1f, 0.2f);
                Falling = false;
                hit.collider.gameObject.GetComponent<AIControl>().Falling = true;
            }
        }
        // This is updated even after death, because other enemies read it in CheckDistance.
        distance = Vector3.Distance(transform.position, Player.transform.position);
        if (isDie == false)
        {
            // The enemy walks only when it is not attacking or defending and the player is alive.
            if (isAtk == false && isDefense == false && Player.isDie == false)
            {
                if (RightSide == true)
                {
                    CurrentSpeed = -speed;
                }
                else
                {
                    CurrentSpeed = speed;
                }
                // With speed 2, a right-side enemy moves 2 units per second toward lower x.
                transform.Translate(Vector3.right * CurrentSpeed * Time.deltaTime);
            }
            // Within gamecontrol.baseSide, the CheckHit object is shown and the enemy is marked as
            // one the player can hit.
            if (distance <= gamecontrol.baseSide && Player.isDie == false)
            {
                CheckHit.SetActive(true);
                isCanGetHit = true;
            }
            else
            {
                isCanGetHit = false;
                CheckHit.SetActive(false);
            }
            // Boom list membership follows the 3-unit range: the enemy joins once when it comes in
            // and leaves, with addlist cleared, when it goes out.
            if (distance <= 3)
            {
                if (addlist == false)
                {
                    if (RightSide == true)
                    {
                        addlist = true;
                        gamecontrol.rightBoomlist.Add(this);
                    }
                    else
                    {
                        addlist = true;
                        gamecontrol.leftBoomlist.Add(this);
                    }
                }
            }
            else
            {
                if (RightSide == true)
                {
                    if (gamecontrol.rightBoomlist.Contains(this))
                    {
                        gamecontrol.rightBoomlist.Remove(this);
                        addlist = false;
                    }
                }
                else
                {
                    if (gamecontrol.leftBoomlist.Contains(this))
                    {
                        gamecontrol.leftBoomlist.Remove(this);
                        addlist = false;
                    }
                }
            }

            // Only the front enemy of either list can kill. The player must be neither isCantHit
            // nor immortal, and this enemy must not be defending.
            if (distance <= distancecheckdie && Player.isDie == false && isDefense == false && isDie == false)
            {
                if (Player.isCantHit == false && Player.immortal == false)
                {
                    if ((gamecontrol.rightList.Count > 0 && gamecontrol.rightList[0] == this) || (gamecontrol.leftList.Count > 0 && gamecontrol.leftList[0] == this))
                    {
                        CheckPlayerDie();
                    }
                }
            }
            if (Time.time > timeNext+ timeDefense)
            {
                isDefense = false;
            }

        }
        // This check is outside the isDie block, so an enemy that is dying but not yet destroyed
        // can still trigger its spawn. Bosses never trigger one.
        if(distance <= Posrandom && AIType != Type.Boss )
        {
            if (Spawned == false)
            {
                Spawned = true;
                if (RightSide == true)
                {
                    RightWave.rightwave.EnemySpawn();
                }
                else
                {
                    LeftWave.leftWave.EnemySpawn();
                }
            }
        }
    }

    /// <summary>
    /// Reorders the lists at the physics rate, using the distance from the latest Update.
    /// </summary>
    void FixedUpdate()
    {
        CheckDistance();
    }

    /// <summary>
    /// Public so that another enemy's chain push can start the slide on this one.
    /// </summary>
    public void AllsFallsDown(float from,float to,float time)
    {
        StartCoroutine(FallBack(from , to,time));
    } 
    /// <summary>
    /// Moves this enemy to index 0 of its side's list when it is closer than the current head. It
    /// compares only with the head, so the rest of the list is not sorted. Example: head at 2.5 and
    /// this at 1.8; this becomes index 0 and the old head index 1. Nothing happens when the list is
    /// empty.
    /// </summary>
    void CheckDistance()
    {
        if (isDie == true)
        {
            return;
        }
        if (RightSide == true)
        {
            // Remove then Insert keeps the enemy from appearing twice. It is also dropped from the
            // other list, which matters after a Trikster or boss changes side.
            if (gamecontrol.rightList.Count>0 && gamecontrol.rightList[0] != this && distance < gamecontrol.rightList[0].distance )
            {
                gamecontrol.rightList.Remove(this);
                gamecontrol.rightList.Insert(0, this);
                if (gamecontrol.leftList.Contains(this))
                {
                    gamecontrol.leftList.Remove(this);
                }
              
            }
        }
        else
        {
            if (gamecontrol.leftList.Count > 0 && gamecontrol.leftList[0] != this && distance < gamecontrol.leftList[0].distance)
            {
                gamecontrol.leftList.Remove(this);
                gamecontrol.leftList.Insert(0,this);
                if (gamecontrol.rightList.Contains(this))
                {
                    gamecontrol.rightList.Remove(this);
                }
            }
        }
    }
    /// <summary>
    /// Player.CheckDie decides the outcome. If the player dies, this enemy turns the player toward
    /// it, slides away and plays attack, and every listed enemy freezes. Otherwise this enemy is
    /// the one that dies.
    /// </summary>
    public void CheckPlayerDie()
    {
        Player.CheckDie(ID);
        if (Player.isDie == true)
        {
            if (RightSide == true)
            {
                // The sign of the player's x scale points the player at the killer: negative for a
                // right-side killer, positive for a left-side one.
                Player.transform.localScale = new Vector3(-0.4f, 0.4f, 0);
                transform.parent = null;
                gamecontrol.rightList.Remove(this);
                StartCoroutine(FallBack(transform.position.x, distanceEnemy, 0.2f));
            }
            else
            {
                Player.transform.localScale = new Vector3(0.4f, 0.4f, 0);
                transform.parent = null;
                gamecontrol.leftList.Remove(this);
                StartCoroutine(FallBack(transform.position.x, -distanceEnemy, 0.2f));
            }
         
            isAtk = true;
            anim.AnimationState.ClearTrack(0);
            anim.AnimationState.SetAnimation(0, "attack", false);
            
            if (Player.isDie == true)
            {
                MissionManager.missionmanager.PlayerDie(ID,MenuControl.menucontrol.TimeIngame);
            }
            if (gamecontrol.rightList.Count>0)
            {
                // Each enemy gets attack, then its Spine time scale goes to 0 after 0.05 s.
                // Starting DelayAnim on ai ties that coroutine to that enemy's lifetime.
                foreach(AIControl  ai  in gamecontrol.rightList)
                {
                    ai.anim.AnimationState.SetAnimation(0, "attack", false);
                    ai.StartCoroutine(DelayAnim(ai,0.05f));
                    CurrentSpeed = 0;
                }
            }
            if(gamecontrol.leftList.Count>0)
                foreach (AIControl ai in gamecontrol.leftList)
                {
                    ai.anim.AnimationState.SetAnimation(0, "attack", false);
                    ai.StartCoroutine(DelayAnim(ai,0.05f));
                    CurrentSpeed = 0;
                }
        }
        else
        {
            // The player survived, so HP is set to zero and Hit with no force runs the normal
            // death path for this enemy.
            HP = 0;
            Hit(Vector3.zero,0,0);
        }
    }

    /// <summary>
    /// Pauses only the given enemy's Spine state. WaitForSeconds uses scaled time, so the wait does
    /// not finish while Time.timeScale is 0.
    /// </summary>
    IEnumerator DelayAnim(AIControl Ai ,float time)
    {
        yield return new WaitForSeconds(time);
        Ai.anim.state.TimeScale = 0;
    }
    /// <summary>
    /// Slides x from 'from' to 'to' in up to 100 steps. Each wait of time/100 lasts at least a
    /// frame, so in practice it moves once per frame. After 'time' seconds, the remaining
    /// iterations set the last sampled value in the same frame. Lerp clamps t to 1, so x never
    /// passes 'to'. y is kept and z becomes 0. With time 0 the first check fails, and the enemy is
    /// placed at x 0.
    /// </summary>
    IEnumerator FallBack(float from ,float to,float time)
    {
        float  timeStart = Time.time;
        float value = 0;
        for (int i = 0; i < 100; i++)
        {
            if (Time.time - timeStart < time)
            {
                yield return new WaitForSeconds(time / 100);
                value = Mathf.Lerp(from, to, (Time.time - timeStart) / time);

            }
            transform.position = new Vector3(value, transform.position.y);
        }
      
    }
    /// <summary>
    /// The caller sets HP before calling, since Hit does not subtract damage. Hit shows a particle,
    /// applies the reaction for the type, then either runs the death path or starts the defense
    /// window, and finally refills empty sides. angle, force1 and force2 are used only for the
    /// ragdoll.
    /// </summary>
    public void Hit(Vector3 angle, float force1, float force2)
    {
        if (RightSide == true)
        {
            // The x scale sign mirrors the particle to match the side.
            gamecontrol.CreatParticle(new Vector3(transform.position.x, transform.position.y + 1, 0), 0.5f, new Vector3(1.5f, 1.5f, 1));
        }
        else
        {
            gamecontrol.CreatParticle(new Vector3(transform.position.x, transform.position.y + 1, 0), 0.5f, new Vector3(-1.5f, 1.5f, 1));
        }
        switch (AIType)
        {
            case Type.Basic:
                // An enemy that survives is pushed 0.2 units away from the player and set Falling,
                // which can start a chain push.
                if (RightSide == true)
                {
                    if (HP >0 )
                    {
                        StartCoroutine(FallBack(transform.position.x, transform.position.x + 0.2f, 0.2f));
                        Falling = true;
                    }
                }
                else
                {
                    if (HP >0)
                    {
                        StartCoroutine(FallBack(transform.position.x, transform.position.x - 0.2f, 0.2f));
                        Falling = true;
                    }
                }
                break;
            // A Trikster that survives jumps to 1 unit past the player and swaps side, ray, facing
            // and list. Example: with the player at x 0, a right-side Trikster slides to x -1 and
            // becomes a left-side enemy.
            case Type.Trikster:
                if (RightSide == true)
                {
                    if (HP >0)
                    {
                        StartCoroutine(FallBack(transform.position.x, Player.transform.position.x -1, 0.2f));
                        Ray.transform.localPosition = new Vector3(Ray.transform.localPosition.x * -1, Ray.transform.localPosition.y, 0);
                        RightSide = false;
                        anim.skeleton.FlipX = true;
                        gamecontrol.rightList.Remove(this);
                        gamecontrol.leftList.Add(this);
                        Falling = true;
                    }
                }
                else
                {
                    if (HP >0)
                    {
                        StartCoroutine(FallBack(transform.position.x, Player.transform.position.x +1, 0.2f));
                        Ray.transform.localPosition = new Vector3(Ray.transform.localPosition.x * -1, Ray.transform.localPosition.y, 0);
                        gamecontrol.leftList.Remove(this);
                        gamecontrol.rightList.Add(this);
                        RightSide = true;
                        anim.skeleton.FlipX = false;
                        Falling = true;
                    }
                }
                break;
            // A smaller 0.1 push. The HP text is refreshed even at 0 and is then hidden in the
            // death branch.
            case Type.Meatball:
                if (RightSide == true)
                {
                    if (HP >0)
                    {
                        StartCoroutine(FallBack(transform.position.x, transform.position.x + 0.1f, 0.2f));
                        Falling = true;
                    }
                }
                else
                {
                    if (HP >0)
                    {
                        StartCoroutine(FallBack(transform.position.x, transform.position.x - 0.1f, 0.2f));
                        Falling = true;             
                    }
                }
                HPtext.text = HP.ToString();
                break;
            // The first three hits push back; damecount goes 0 to 1, 1 to 2, 2 to 3. On the fourth
            // hit, damecount becomes 4, so there is no push and CheckPlayerDie runs, and every
            // later hit does the same.
            case Type.Shield:
                {
                    if (RightSide == true)
                    {
                        if (HP >0)
                        {
                            if (damecount < 3)
                            {
                                StartCoroutine(FallBack(transform.position.x, transform.position.x + 0.2f, 0.2f));
                                Falling = true;
                            }
                            damecount++;
                            if (damecount > 3)
                            {
                                CheckPlayerDie();
                                // If the player survived, that call has already killed this enemy.
                                if (isDie)
                                    return;
                            }
                        }
                    }
                    else
                    {
                        if (HP >0)
                        {
                            if (damecount < 3)
                            {
                                StartCoroutine(FallBack(transform.position.x, transform.position.x - 0.2f, 0.2f));
                                Falling = true;
                            }
                            damecount++;
                            if (damecount > 3)
                            {
                                CheckPlayerDie();
                                // If the player survived, that call has already killed this enemy.
                                if (isDie)
                                    return;
                            }
                        }
                    }
                    // A heavy attack ends a Shield enemy at once; HP 0 sends this same call into
                    // the death branch.
                    if(Player.HeavyAtk == true)
                    {
                        HP = 0;
                    }
                }
                break;
            case Type.Boss:
                {
                    // Hit k reads entry k ("k:..."); the index advances after the read, and once
                    // it reaches the last entry every later hit repeats it.
                    string[] linestart1 = arr[index].Split(':');
                    // An entry applies only when its number equals index + 1. The patterns number
                    // their entries 1 to n in order, so each entry matches at its own position.
                    if (index == int.Parse(linestart1[0]) - 1)
                    {
                        // Flag 0 sends the boss to x = distanceEnemy - 1 (4 for distanceEnemy 5)
                        // as a right-side enemy. It is removed from both lists first, so afterward
                        // it is in rightList only.
                        if (int.Parse(linestart1[1]) == 0)
                        {
                            if (HP >0)
                            {
                                StartCoroutine(FallBack(transform.position.x, distanceEnemy -1, 0.2f));
                                anim.skeleton.FlipX = false;
                                RightSide = true;
                               
                                if (gamecontrol.leftList.Count > 0)
                                {
                                    if (gamecontrol.leftList.Contains(this))
                                    {
                                        gamecontrol.leftList.Remove(this);
                                    }
                                }
                                if (gamecontrol.rightList.Count > 0)
                                {
                                    if (gamecontrol.rightList.Contains(this))
                                    {
                                        gamecontrol.rightList.Remove(this);
                                    }
                                }
                                gamecontrol.rightList.Add(this);
                            }
                        }
                        else if (int.Parse(linestart1[1]) == 1)
                        {
                            if (HP >0)
                            {
                                // Flag 1 is the mirror case: x = -(distanceEnemy - 1), and
                                // afterward it is in leftList only.
                                StartCoroutine(FallBack(transform.position.x, -(distanceEnemy - 1), 0.2f));
                           
                                anim.skeleton.FlipX = true;
                                RightSide = false;
                                if (gamecontrol.leftList.Count > 0)
                                {
                                    if (gamecontrol.leftList.Contains(this))
                                    {
                                        gamecontrol.leftList.Remove(this);
                                    }
                                }
                                if (gamecontrol.rightList.Count > 0)
                                {
                                    if (gamecontrol.rightList.Contains(this))
                                    {
                                        gamecontrol.rightList.Remove(this);
                                    }
                                }
                                gamecontrol.leftList.Add(this);
                             
                                
                            }
                        }
                       
                    }
                    if (index< (arr.Length-1))
                    {
                        index++;
                    }
                }
                break;
        }
       
        // Die runs first and gives credit only once; cleanup by type follows.
        if (HP <= 0)
        {
            Die();
            // Basic, Trikster and Shield enemies are replaced by a ragdoll parented to the Train
            // and destroyed at once. Meatball and Boss enemies stay for 2 seconds.
            if (AIType != Type.Meatball && AIType != Type.Boss)
            {
                
                if (RightSide == true)
                {
                    Puppet[0].SetActive(true);
                    Puppet[0].transform.SetParent(gamecontrol.Train.transform);
                    // Random.Range(0, 20) gives 0 to 19, so there is a 1 in 20 chance to break a
                    // joint. During an ultimate or heavy attack that case applies no force at all.
                    // This local ID hides the ID field.
                    int ID = UnityEngine.Random.Range(0, 20);
                    if (ID == 1)
                    {
                        if (Player.UseUltimate == false && Player.HeavyAtk == false)
                        {
                            Puppet[0].GetComponent<RagDollPart>().BreakJoint(angle);
                        }
                    }
                    else
                    {
                        Puppet[0].GetComponent<RagDollPart>().Addforce(angle, force1, force2);
                    }
                }
                else
                {
                    Puppet[1].SetActive(true);
                    Puppet[1].transform.SetParent(gamecontrol.Train.transform);
                    int ID = UnityEngine.Random.Range(0, 20);
                    if (ID == 1)
                    {
                        if (Player.UseUltimate == false && Player.HeavyAtk == false)
                        {
                            Puppet[1].GetComponent<RagDollPart>().BreakJoint(angle);
                        }
                    }
                    else
                    {
                        Puppet[1].GetComponent<RagDollPart>().Addforce(angle, force1, force2);
                    }
                }

                // Unity destroys the object after the current frame's update, so the list removals
                // below still run.
                Destroy(gameObject);
            }
            else
            {
                if (AIType != Type.Boss)
                {
                    anim.AnimationState.ClearTrack(0);
                    anim.AnimationState.SetAnimation(0, "death", false);
                    HPtext.gameObject.SetActive(false);
                }
                else
                {
                    // The reward fires 0.5 s later through Invoke, before the 2-second destroy.
                    // The code also sets GameControl.isStart to false and the BattleBoss
                    // PlayerPrefs key to 0.
                    Invoke("DelayRewardBoss",0.5f);
                    GameControl.isStart = false;
                    PlayerPrefs.SetInt("BattleBoss", 0);
                }
                Destroy(gameObject,2);
            }

            // The enemy is removed from all four GameControl lists so that no list keeps a dead
            // enemy.
            if (gamecontrol.rightList.Contains(this))
            {
                gamecontrol.rightList.Remove(this);
            }
            if (gamecontrol.leftList.Contains(this))
            {
                gamecontrol.leftList.Remove(this);
            }
            if (gamecontrol.rightBoomlist.Contains(this))
            {
                gamecontrol.rightBoomlist.Remove(this);
            }
            if (gamecontrol.leftBoomlist.Contains(this))
            {
                gamecontrol.leftBoomlist.Remove(this);
            }
        }
        else
        {
            // hold_up plays, with run queued 0.5 s after it. This is skipped once a Shield counter
            // passes 3. Resetting timeNext restarts the window that stops walking and the kill
            // check.
            if (damecount <= 3)
            {
                anim.state.SetAnimation(0, "hold_up", false);
                anim.state.AddAnimation(0, "run", true, 0.5f);
            }
            isDefense = true;
            timeNext = Time.time;
        }
        // On every non-boss hit, fatal or not, a side whose list is empty asks its wave for a new
        // enemy.
        if (AIType != Type.Boss)
        {
            if (gamecontrol.rightList.Count == 0)
            {
                RightWave.rightwave.EnemySpawn();
            }
            if (gamecontrol.leftList.Count == 0)
            {
                LeftWave.leftWave.EnemySpawn();
            }
        }
       
    }
    /// <summary>
    /// Opens the reward panel with a fixed 400-coin label and sets LuckySpinUI.IDtrathuong to 5.
    /// ResetToBeginning before PlayForward replays the scale tween from its start.
    /// </summary>
    private void DelayRewardBoss()
    {
        MenuControl.menucontrol.OpenGift.SetActive(false);
        MenuControl.menucontrol.LabelTrathuong.text = MultiLanguage.multiLanguage.Yougain.text + " " + 400 + " " + MultiLanguage.multiLanguage.Coins;
        LuckySpinUI.IDtrathuong = 5;
        MenuControl.menucontrol.PanelTraThuong.SetActive(true);
        MenuControl.menucontrol.PanelTraThuong.GetComponent<TweenScale>().ResetToBeginning();
        MenuControl.menucontrol.PanelTraThuong.GetComponent<TweenScale>().PlayForward();
    }
    private void Die()
    {
        // The isDie guard gives score, coins and kill counts once, even though Hit can run again
        // during the same death.
        if (isDie == false)
        {
            isDie = true;
            // Score gained is Point times bonusPoint; for example, 800 times 2 adds 1600.
            gamecontrol.Pointingame = gamecontrol.Pointingame + Point* gamecontrol.bonusPoint;
            gamecontrol.textPointingame.text = gamecontrol.Pointingame.ToString();
            CoinManager.coinmanger.AddCoinForPrice(gamecontrol.bonusPlayerVip,0.1f);
            MissionManager.missionmanager.CollectPoint(Point * gamecontrol.bonusPoint,false, Player.UseUltimate);
            // Because the test is >=, a score equal to the record also rewrites it.
            if (gamecontrol.Pointingame >= PlayerPrefs.GetInt("highestpoint"))
            {
                PlayerPrefs.SetInt("highestpoint", gamecontrol.Pointingame);
                MenuControl.menucontrol.ScoreHighest.text = gamecontrol.Pointingame.ToString();
            }
            MenuControl.menucontrol.Point.text = gamecontrol.Pointingame.ToString();
            MenuControl.menucontrol.EnemyKilledCount += 1;
            MenuControl.menucontrol.ScoreEnemyKilled.text = MenuControl.menucontrol.EnemyKilledCount.ToString();
            MissionManager.missionmanager.KillEnemy(ID, Player.IDtype, Player.UseUltimate, RightSide);
            Int.EnemyKilledCount += 1;
            // Rage goes up by 1 only while it is below 30, so it stops at 30. It does not grow
            // during the ultimate.
            if (gamecontrol.RageCount < 30 && Player.TimeUltimate == false)
            {
                gamecontrol.RageCount = gamecontrol.RageCount + 1;
                gamecontrol.ControlRageBar();
            }
        }
    }
    /// <summary>
    /// Runs every physics step while a Weapon-tagged collider overlaps the enemy, so damage can
    /// repeat each step. Dead enemies and bosses ignore it here.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Weapon")
        {
            if (isDie == true)
                return;
            if (AIType == Type.Boss)
                return;
            // A heavy attack while the player is isCantHit costs 2 HP per step. Example: a
            // meatball with 5 HP goes to 3, then 1, then -1, and the third step's Hit kills it.
            if(Player.isCantHit == true && Player.HeavyAtk == true)
            {
                HP -= 2;
                Hit(Vector3.zero, 2000, 0);
            }
         
            // During TimeUltimate, any enemy that is not a boss dies and the weapon object is
            // destroyed. With only UseUltimate, it dies and the weapon stays.
            if (Player.TimeUltimate == true)
            {
                HP = 0;
                Hit(Vector3.zero, 2000, 0);
                Destroy(collision.gameObject);
            }
            else
            {
                if (Player.UseUltimate == true)
                {
                    HP = 0;
                    Hit(Vector3.zero, 2000, 0);
                }
            }
        }
    }
}
