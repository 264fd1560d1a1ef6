/*
 * Runs the main fight scene as a shared singleton. It picks the active character from the saved
 * ChoosePlayer value and turns taps, drags and keys into attacks on the nearest enemy of each
 * side. Instead of moving the player, it moves the train and background layers so the world slides
 * toward the target. Enemies sit in per-side lists filled by the wave spawners, and attacks look
 * at index 0 of the matching list. A miss, a shielded target or an empty side stuns the player and
 * feeds the mission checks, while the class also drives the rage bar, three skill cooldown fills,
 * one reused coin, blood splashes, camera zoom and hit particles. Start must run before any
 * attack, because the attack methods use the tween components it caches.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameControl : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; other scripts, such as the wave spawners, reach this instance through it.
    /// </summary>
    public static GameControl gamecontrol = null;
    /// <summary>
    /// Index 0 is the standard character and index 1 the one used when ChoosePlayer is not 0.
    /// ControlCurrentChar enables one and hides the other, and switches PlayerInShop the same way.
    /// </summary>
    public PlayerControl[] Player;
    public PlayerControl[] PlayerInShop;
    /// <summary>
    /// Every attack and skill method reads this object's state flags first, so it has to be set by
    /// Awake before any input arrives.
    /// </summary>
    public PlayerControl CurrentPlayer;

    [Header("List")]
    public List<AIControl> rightList = new List<AIControl>();
    public List<AIControl> rightBoomlist = new List<AIControl>();
    /// <summary>
    /// Left-side counterpart of rightList, filled by LeftWave.EnemySpawn.
    /// </summary>
    public List<AIControl> leftList = new List<AIControl>();
    public List<AIControl> leftBoomlist = new List<AIControl>();

    [Header("GameObj")]
    public GameObject PrefabCoin;
    public GameObject FillUltimate;
    public GameObject FillUltimate2;
    public GameObject FillUltimate3;
    public UI2DSprite RageBar;
    public GameObject UltimateBar;
    public GameObject BtnUltimateVIP;
    public Camera Camera;
    public TweenPosition TweenRageBar;

    public GameObject[] Blood;
    public TweenPosition[] PosBlood;
    public TweenAlpha[] AlphaBlood;
    public TweenScale[] ScaleBlood;
    public GameObject ParticleRageBar;

     public GameObject Fill1;
     public GameObject Fill2;
     public GameObject Fill3;

    [Header("Int")]
    public float baseDistance;
    public float baseSide;
    /// <summary>
    /// The negative x mirrors, horizontally, the projectile that ClickLeft fires.
    /// </summary>
    Vector3 scale = new Vector3(-0.3f, 0.3f, 0f);
    public int Pointingame;
    /// <summary>
    /// Set in ControlUltimateBar: 2 for the character picked with ChoosePlayer 1, otherwise 1.
    /// </summary>
    public int bonusPlayerVip;

    /// <summary>
    /// Counts coin spawns; its parity picks the side for the next coin.
    /// </summary>
    int coinCount;
    public int xCoin;
    /// <summary>
    /// Cooldown lengths in seconds for the three skill slots; each is the full run time of its fill
    /// bar's countdown.
    /// </summary>
    public float TimeUltimate;
    private float CurrentTimeUltimate;
    public float TimeUltimate2;
    private float CurrentTimeUltimate2;
    public float TimeUltimate3;
    private float CurrentTimeUltimate3;

    /// <summary>
    /// Rage level. The rage bar grows with it, and Ultimate needs at least 30.
    /// </summary>
    public float RageCount;

    public UILabel LabelBonusPoint;
    public int bonusPoint = 1;
    public float timeRateQuickAction = 3f;
    public int comboCoin;
    public UILabel TxtComboCoin;

    [Header ("Bool")]
    public static bool isStart;
    public bool clickRight;
    public bool clickLeft;

    [Header ("Label")]
    public UILabel textPointingame;
    public UILabel txtShieldCountShop;
    public GameObject Particle;

    public GameObject Train;
    public GameObject Bg1;
    public GameObject Bg2;
    public GameObject Bg3;
    TweenPosition TrainPos;
    TweenPosition BG1Pos;
    TweenPosition BG2Pos;
    TweenPosition BG3Pos;

    public GameObject prefabKiemKhi;
    /// <summary>
    /// Random z rotation, in degrees, for the next projectile.
    /// </summary>
    float rdDir;
    /// <summary>
    /// Position chosen for the next coin.
    /// </summary>
    Vector3 vitrisinh;
    /// <summary>
    /// Wipes every saved PlayerPrefs key, ChoosePlayer included. After the reload GetInt returns
    /// its default 0, so the standard character is chosen.
    /// </summary>
    public void ResetData()
    {
        PlayerPrefs.DeleteAll();
        UnityEngine.Application.LoadLevel("GamePlay");
    }
    private void Awake()
    {
        // Awake runs before any Start, so other scripts can use the singleton and CurrentPlayer
        // from their own Start.
        gamecontrol = this;

        ControlCurrentChar();
    }
    private void Start()
    {
        ControlRageBar();

        // MoveHeavy, ClickRight and ClickLeft need these cached tweens; input handled before Start
        // has run would find them unset.
        TrainPos = Train.GetComponent<TweenPosition>();
        BG1Pos = Bg1.GetComponent<TweenPosition>();
        BG2Pos = Bg2.GetComponent<TweenPosition>();
        BG3Pos = Bg3.GetComponent<TweenPosition>();

        ControlUltimateBar();
    }
    public void ControlUltimateBar()
    {
        // Any value other than 1 keeps the standard rage-based bar.
        if(PlayerPrefs.GetInt("ChoosePlayer") == 1)
        {
            UltimateBar.SetActive(false);
            BtnUltimateVIP.SetActive(true);
            bonusPlayerVip = 2;
        }
        else
        {
            UltimateBar.SetActive(true);
            BtnUltimateVIP.SetActive(false);
            bonusPlayerVip = 1;
        }
    }
    // Update is called once per frame
    void Update()
    {
        // Keyboard shortcuts: Space freezes time, B restores normal speed and Z runs at a fifth of
        // normal speed. D, G, J and X fire the ultimate, a left tap, a right tap and a blood
        // splash.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            Time.timeScale = 0;
        }
        if (Input.GetKeyDown(KeyCode.B))
        {
            Time.timeScale = 1;
        }
        if(Input.GetKeyDown(KeyCode.Z))
        {
            Time.timeScale = 0.2f;
        }
        if (Input.GetKeyDown(KeyCode.D))
        {
            Ultimate();
        }
        if (Input.GetKeyDown(KeyCode.G))
        {
            ClickLeft();
        }
        if (Input.GetKeyDown(KeyCode.J))
        {
            ClickRight();
        }
        if (Input.GetKeyDown(KeyCode.X))
        {
            HienBlood(0f, 0f);
        }
    }
    public void ControlCurrentChar()
    {
        // Only 0 selects Player[0]; any other saved value selects Player[1].
        if (PlayerPrefs.GetInt("ChoosePlayer") == 0)
        {
            CurrentPlayer = Player[0];
            PlayerInShop[0].gameObject.SetActive(true);
            PlayerInShop[1].gameObject.SetActive(false);
            Player[0].gameObject.SetActive(true);
            Player[1].gameObject.SetActive(false);
        }
        else
        {
            CurrentPlayer = Player[1];
            PlayerInShop[0].gameObject.SetActive(false);
            PlayerInShop[1].gameObject.SetActive(true);
            Player[0].gameObject.SetActive(false);
            Player[1].gameObject.SetActive(true);
        }
    }
    public void HienBlood(float fromx, float fromy)
    {
        // Integer Random.Range excludes its max, so i is 0 or 1 and picks one of the two splash
        // objects.
        int i = Random.Range(0, 2);
        Blood[i].SetActive(true);
        // Resetting all three tweens first lets a splash that is still animating restart from its
        // beginning.
        AlphaBlood[i].ResetToBeginning();
        PosBlood[i].ResetToBeginning();
        ScaleBlood[i].ResetToBeginning();
        AlphaBlood[i].PlayForward();
        // These are integer overloads too, so the target x is a whole number from -6 to 5 and y a
        // whole number from 0 to 2.
        float x2 = Random.Range(-6, 6);
        float y2 = Random.Range(0, 3);
        PosBlood[i].to = new Vector3(x2, y2);
        PosBlood[i].PlayForward();
        ScaleBlood[i].PlayForward();
    }
    /// <summary>
    /// Slides the train and the three background layers left over y seconds, with smaller moves for
    /// layers further back. For x = 6, the train moves 5.75, layer 1 about 1.94, layer 2 about 1.18
    /// and layer 3 about 0.59.
    /// </summary>
    public void MoveHeavy(float x, float y)
    {
        // Starting each tween from the current position keeps a new move from jumping back while
        // an earlier tween is still running.
        TrainPos.from = Train.transform.position;
        BG1Pos.from = Bg1.transform.position;
        BG2Pos.from = Bg2.transform.position;
        BG3Pos.from = Bg3.transform.position;
        TrainPos.to = new Vector3(Train.transform.position.x - (x - 0.25f), Train.transform.position.y, 0f);

        BG1Pos.to = new Vector3(Bg1.transform.position.x - x / 3.1f, Bg1.transform.position.y, 0f);

        BG2Pos.to = new Vector3(Bg2.transform.position.x - x / 5.1f, Bg2.transform.position.y, 0f);

         BG3Pos.to = new Vector3(Bg3.transform.position.x - x / 10.2f, Bg3.transform.position.y, 0f);

        TrainPos.duration = y;
        BG1Pos.duration = y;
        BG2Pos.duration = y;
        BG3Pos.duration = y;
        TrainPos.ResetToBeginning();
        TrainPos.PlayForward();

        BG1Pos.ResetToBeginning();
        BG1Pos.PlayForward();

        BG2Pos.ResetToBeginning();
        BG2Pos.PlayForward();

        BG3Pos.ResetToBeginning();
        BG3Pos.PlayForward();
    }
    /// <summary>
    /// Heavy attack to the right. It does nothing while the player is stunned, dead, already in a
    /// heavy attack, using the ultimate or flagged as unable to hit.
    /// </summary>
    public void DragRight()
    {
        if (CurrentPlayer.Stun)
        {
            return;
        }
        if (CurrentPlayer.isDie)
        {
            return;
        }
        if (CurrentPlayer.HeavyAtk)
        {
            return;
        }
        if (CurrentPlayer.UseUltimate)
        {
            return;
        }
        if (CurrentPlayer.isCantHit)
        {
            return;
        }
        CurrentPlayer.dir = 0;
        CurrentPlayer.HeavyAttack();
        // The negative x mirrors the character; the VIP character uses a slightly smaller size.
        if (CurrentPlayer.PlayerVip)
        {
            CurrentPlayer.transform.localScale = new Vector3(-0.37f, 0.37f, 1f);
        }
        else
        {
            CurrentPlayer.transform.localScale = new Vector3(-0.4f, 0.4f, 1f);
        }
        // Only the presence of a right enemy is checked here. With none, the drag is a miss: the
        // player is stunned, miss-sensitive missions reset, and timeNext is stamped with the
        // current time.
        if (rightList.Count > 0)
        {
            CurrentPlayer.isMissHit = false;
        }
        else
        {
            CurrentPlayer.Stun = true;
            CurrentPlayer.isMissHit = true;
            ControlMissHit();
            CurrentPlayer.timeNext = Time.time;
        }
    }
    /// <summary>
    /// Mirror of DragRight, using leftList and a positive x scale.
    /// </summary>
    public void DragLeft()
    {
        if (CurrentPlayer.Stun)
        {
            return;
        }
        if (CurrentPlayer.isDie)
        {
            return;
        }
        if (CurrentPlayer.HeavyAtk)
        {
            return;
        }

        if (CurrentPlayer.UseUltimate) { return;}
        if (CurrentPlayer.isCantHit)
        {
            return;
        }

        CurrentPlayer.HeavyAttack();
        CurrentPlayer.dir = 1;
        if (CurrentPlayer.PlayerVip)
        {
            CurrentPlayer.transform.localScale = new Vector3(0.37f, 0.37f, 1f);
        }
        else
        {
            CurrentPlayer.transform.localScale = new Vector3(0.4f, 0.4f, 1f);
        }
        if (leftList.Count > 0)
        {
            CurrentPlayer.isMissHit = false;
        }
        else
        {
            CurrentPlayer.Stun = true;
            CurrentPlayer.isMissHit = true;
            ControlMissHit();
            CurrentPlayer.timeNext = Time.time;
        }
    }
    /// <summary>
    /// Light attack to the right. After the same guards as DragRight, it sets the end point of the
    /// train and background tweens and replays all four. The world, including the enemies parented
    /// to the train, slides toward the target while the player stays in place. The end points come
    /// from one of three cases: a projectile during TimeUltimate, a strike on rightList[0], or a
    /// miss.
    /// </summary>
    public void ClickRight()
    {
        if (CurrentPlayer.Stun)
        {
            return;
        }
        if (CurrentPlayer.isDie)
        {
            return;
        }
        if (CurrentPlayer.isCantHit)
        {
            return;
        }
        if (CurrentPlayer.HeavyAtk)
        {
            return;
        }
        if (CurrentPlayer.UseUltimate)
        {
            return;
        }
        CurrentPlayer.dir = 0;
        // Each tween starts from where its object sits now.
        TrainPos.from = Train.transform.position;
        BG1Pos.from = Bg1.transform.position;
        BG2Pos.from = Bg2.transform.position;
        BG3Pos.from = Bg3.transform.position;
        if (!CurrentPlayer.PlayerVip)
        {
            CurrentPlayer.transform.localScale = new Vector3(-0.4f, 0.4f, 1f);
        }
        else
        {
            CurrentPlayer.transform.localScale = new Vector3(-0.36f, 0.36f, 1f);
        }

        // During TimeUltimate no enemy is checked. A projectile spawns 2 units right and 1 up,
        // gets a random tilt of -10 to 39 degrees and a push of 500 to the right, and is destroyed
        // after 0.7 seconds.
        if (CurrentPlayer.TimeUltimate == true)
        {
            rdDir = Random.Range(-10, 40);
            GameObject go = Instantiate(prefabKiemKhi, new Vector3(CurrentPlayer.transform.position.x + 2, CurrentPlayer.transform.position.y + 1, 0f), Quaternion.Euler(new Vector3(0, 0, rdDir)));
            go.GetComponent<Rigidbody2D>().AddForce(Vector3.right * 500f);
            Destroy(go, 0.7f);
        }
        else if (rightList.Count > 0)
        {
           
            // AIControl decides whether rightList[0] can be hit right now; if not, the else branch
            // below treats the tap as a miss.
            if (rightList[0].isCanGetHit == true)
            {
                clickRight = true;

                if (!CurrentPlayer.PlayerVip)
                {
                    // The train stops short of the target by an offset taken from distance. For
                    // the standard character the offset is 2 when atkCount is 3 and IDtype is 1 or
                    // 2, else 0.25; for example, distance 12 moves the train 11.75. For the VIP
                    // character it is 2 unless atkCount is 4, then 1.
                    if ((CurrentPlayer.IDtype == 1 && CurrentPlayer.atkCount == 3) || (CurrentPlayer.IDtype == 2 && CurrentPlayer.atkCount == 3))
                    {
                        TrainPos.to = new Vector3(Train.transform.position.x - (rightList[0].distance - 2f), Train.transform.position.y, 0f);

                    }
                    else
                    {
                        TrainPos.to = new Vector3(Train.transform.position.x - (rightList[0].distance - 0.25f), Train.transform.position.y, 0f);                      
                    }
                }
                else
                {
                    if (CurrentPlayer.atkCount != 4)
                    {
                        TrainPos.to = new Vector3(Train.transform.position.x - (rightList[0].distance - 2f), Train.transform.position.y, 0f);
                    }
                    else
                    {
                        TrainPos.to = new Vector3(Train.transform.position.x - (rightList[0].distance - 1f), Train.transform.position.y, 0f);
                    }
                    
                }                
                // Here the background layers move nearly as far as the train, unlike the
                // scaled-down lunge on a miss.
                BG1Pos.to = new Vector3(Bg1.transform.position.x - (rightList[0].distance - 0.3f), Bg1.transform.position.y, 0f);

                BG2Pos.to = new Vector3(Bg2.transform.position.x - (rightList[0].distance - 0.5f), Bg2.transform.position.y, 0f);
                               
                BG3Pos.to = new Vector3(Bg3.transform.position.x - (rightList[0].distance - 0.7f), Bg3.transform.position.y, 0f);               

                // A shielded target takes no damage, and the tap counts as a miss.
                if (!rightList[0].isShield)
                {                
                    rightList[0].HP--;
                    CurrentPlayer.isMissHit = false;
                }
                else
                {
                    CurrentPlayer.Stun = true;
                    CurrentPlayer.isMissHit = true;
                    ControlMissHit();
                    CurrentPlayer.timeNext = Time.time;
                }
               
            }
            else
            {
                // Target not hittable yet: this is a miss, plus a lunge of baseDistance.
                CurrentPlayer.Stun = true;
                CurrentPlayer.isMissHit = true;
                ControlMissHit();
                CurrentPlayer.timeNext = Time.time;

                TrainPos.to = new Vector3(Train.transform.position.x - (baseDistance - 0.25f), Train.transform.position.y, 0f);

                BG1Pos.to = new Vector3(Bg1.transform.position.x - (baseDistance / 3), Bg1.transform.position.y, 0f);

                BG2Pos.to = new Vector3(Bg2.transform.position.x - (baseDistance / 5), Bg2.transform.position.y, 0f);

                BG3Pos.to = new Vector3(Bg3.transform.position.x - (baseDistance / 10), Bg3.transform.position.y, 0f);

            }

        }
        else
        {
            // No enemy on this side.
            CurrentPlayer.Stun = true;
            CurrentPlayer.isMissHit = true;
            // In a boss battle, a miss only asks the first enemy found, right side before left, to
            // check whether the player died. It then returns before any lunge or attack animation
            // plays.
            if (MissionManager.missionmanager.BattleBoss)
            {
                if (rightList.Count > 0)
                {
                    rightList[0].CheckPlayerDie();
                }
                else
                if (leftList.Count > 0)
                {
                    leftList[0].CheckPlayerDie();
                }
                return;
            }
          

            ControlMissHit();
            CurrentPlayer.timeNext = Time.time;
            TrainPos.to = new Vector3(Train.transform.position.x - (baseDistance - 0.25f), Train.transform.position.y, 0f);

            BG1Pos.to = new Vector3(Bg1.transform.position.x - (baseDistance / 3), Bg1.transform.position.y, 0f);

            BG2Pos.to = new Vector3(Bg2.transform.position.x - (baseDistance / 5), Bg2.transform.position.y, 0f);

            BG3Pos.to = new Vector3(Bg3.transform.position.x - (baseDistance / 10), Bg3.transform.position.y, 0f);
        }

        // Runs in every path except the boss-battle return, and plays the tweens toward whatever
        // end points were set above.
        TrainPos.ResetToBeginning();
        TrainPos.PlayForward();
        CurrentPlayer.Attack();

        BG1Pos.ResetToBeginning();
        BG1Pos.PlayForward();

        BG2Pos.ResetToBeginning();
        BG2Pos.PlayForward();

        BG3Pos.ResetToBeginning();
        BG3Pos.PlayForward();

       
    }

    /// <summary>
    /// Mirror of ClickRight for leftList. Distances are added instead of subtracted, so the world
    /// slides right, and the character and projectile get mirrored scale and tilt.
    /// </summary>
    public void ClickLeft()
    {
        if (CurrentPlayer.Stun)
        {
            return;
        }

        if (CurrentPlayer.isDie)
        {
            return;
        }
        if (CurrentPlayer.isCantHit)
        {
            return;
        }
        if (CurrentPlayer.HeavyAtk)
        {
            return;
        }
        if (CurrentPlayer.UseUltimate)
        {
            return;
        }
        CurrentPlayer.dir = 1;
        TrainPos.from = Train.transform.position;
        BG1Pos.from = Bg1.transform.position;
        BG2Pos.from = Bg2.transform.position;
        BG3Pos.from = Bg3.transform.position;
        if (!CurrentPlayer.PlayerVip)
        {
            CurrentPlayer.transform.localScale = new Vector3(0.4f, 0.4f, 1f);
        }
        else
        {
            CurrentPlayer.transform.localScale = new Vector3(0.36f, 0.36f, 1f);
        }
        if (CurrentPlayer.TimeUltimate == true)
        {
            // The tilt range of -40 to 9 degrees mirrors the right-side one.
            rdDir = Random.Range(-40, 10);
            GameObject go = Instantiate(prefabKiemKhi, new Vector3(CurrentPlayer.transform.position.x - 2, CurrentPlayer.transform.position.y + 1, 0f), Quaternion.Euler(new Vector3(0, 0, rdDir)));
            go.transform.localScale = scale;
            go.GetComponent<Rigidbody2D>().AddForce(Vector3.left * 500f);
            Destroy(go, 0.7f);
        }
        else if (leftList.Count > 0)
        {
            if (leftList[0].isCanGetHit == true)
            {
                clickLeft = true;
                if (!CurrentPlayer.PlayerVip)
                {
                    if ((CurrentPlayer.IDtype == 1 && CurrentPlayer.atkCount == 3) || (CurrentPlayer.IDtype == 2 && CurrentPlayer.atkCount == 3))
                    {
                        TrainPos.to = new Vector3(Train.transform.position.x + (leftList[0].distance - 2f), Train.transform.position.y, 0f);
                    }
                    else
                    {
                        TrainPos.to = new Vector3(Train.transform.position.x + (leftList[0].distance - 0.25f), Train.transform.position.y, 0f);
                    }
                }
                else
                {
                    if (CurrentPlayer.atkCount != 4)
                    {
                        TrainPos.to = new Vector3(Train.transform.position.x + (leftList[0].distance - 2f), Train.transform.position.y, 0f);

                    }
                    else
                    {
                        TrainPos.to = new Vector3(Train.transform.position.x + (leftList[0].distance - 1f), Train.transform.position.y, 0f);
                    }
                }



                BG1Pos.to = new Vector3(Bg1.transform.position.x + (leftList[0].distance - 0.3f), Bg1.transform.position.y, 0f);

                BG2Pos.to = new Vector3(Bg2.transform.position.x + (leftList[0].distance - 0.5f), Bg2.transform.position.y, 0f);

                BG3Pos.to = new Vector3(Bg3.transform.position.x + (leftList[0].distance - 0.7f), Bg3.transform.position.y, 0f);

                if (!leftList[0].isShield)
                {
                   leftList[0].HP--;
                    CurrentPlayer.isMissHit = false;
                }
                else
                {
                    CurrentPlayer.Stun = true;
                    CurrentPlayer.isMissHit = true;
                    ControlMissHit();
                    CurrentPlayer.timeNext = Time.time;
                }              
            }
            else
            {
                CurrentPlayer.Stun = true;
                CurrentPlayer.isMissHit = true;
                ControlMissHit();
                CurrentPlayer.timeNext = Time.time;

                TrainPos.to = new Vector3(Train.transform.position.x + (baseDistance - 0.25f), Train.transform.position.y, 0f);

                BG1Pos.to = new Vector3(Bg1.transform.position.x + (baseDistance / 3), Bg1.transform.position.y, 0f);

                BG2Pos.to = new Vector3(Bg2.transform.position.x + (baseDistance / 5), Bg2.transform.position.y, 0f);

                BG3Pos.to = new Vector3(Bg3.transform.position.x + (baseDistance / 10), Bg3.transform.position.y, 0f);
            }                     
        }
        else
        {
            CurrentPlayer.Stun = true;
            CurrentPlayer.isMissHit = true;
            if (MissionManager.missionmanager.BattleBoss)
            {
                if (rightList.Count > 0)
                {
                    rightList[0].CheckPlayerDie();
                }
                else
                if (leftList.Count > 0)
                {
                    leftList[0].CheckPlayerDie();
                }
                return;
            }

            ControlMissHit();
            CurrentPlayer.timeNext = Time.time;
            TrainPos.to = new Vector3(Train.transform.position.x + (baseDistance - 0.25f), Train.transform.position.y, 0f);

            BG1Pos.to = new Vector3(Bg1.transform.position.x + (baseDistance / 3), Bg1.transform.position.y, 0f);

            BG2Pos.to = new Vector3(Bg2.transform.position.x + (baseDistance / 5), Bg2.transform.position.y, 0f);

            BG3Pos.to = new Vector3(Bg3.transform.position.x + (baseDistance / 10), Bg3.transform.position.y, 0f);
        }

        CurrentPlayer.Attack();
        TrainPos.ResetToBeginning();
        TrainPos.PlayForward();

        BG1Pos.ResetToBeginning();
        BG1Pos.PlayForward();

        BG2Pos.ResetToBeginning();
        BG2Pos.PlayForward();

        BG3Pos.ResetToBeginning();
        BG3Pos.PlayForward();

    }

    /// <summary>
    /// Rage ultimate. The threshold of 30 is the level at which ControlRageBar shows the full bar.
    /// </summary>
    public void Ultimate()
    {
        if (CurrentPlayer.Stun)
        {
            return;
        }

        if (CurrentPlayer.isDie)
        {
            return;
        }
        if(RageCount < 30)
        {
            return;
        }
        CurrentPlayer.UltimateAtk();

    }
   
    /// <summary>
    /// Starts all three slot fills at the same time. Each one lerps toward its own duration
    /// over that duration, so it is full when the duration ends.
    /// </summary>
    public void CoroUltimate()
    {
        StartCoroutine(CountdownUltimate(0f, TimeUltimate, TimeUltimate, Fill1));
        StartCoroutine(CountdownUltimate(0f, TimeUltimate2, TimeUltimate2, Fill2));
        StartCoroutine(CountdownUltimate(0f, TimeUltimate3, TimeUltimate3, Fill3));
    }
    /// <summary>
    /// Skill slot 1 fires only when its fill is full. It then empties the fill and restarts the
    /// countdown, which refills it over TimeUltimate seconds. Ultimate2 and Ultimate3 do the same
    /// with their own fill and duration.
    /// </summary>
    public void Ultimate1()
    {
        if (CurrentPlayer.Stun)
        {
            return;
        }

        if (CurrentPlayer.isDie)
        {
            return;
        }
        if (Fill1.GetComponent<UISprite>().fillAmount < 1)
        {
            return;
        }
        CurrentPlayer.Ultimate(1);
        Fill1.GetComponent<UISprite>().fillAmount = 0;
        StartCoroutine(CountdownUltimate(0f, TimeUltimate, TimeUltimate, Fill1));

    }
    public void Ultimate2()
    {
        if (CurrentPlayer.Stun)
        {
            return;
        }

        if (CurrentPlayer.isDie)
        {
            return;
        }

        if (Fill2.GetComponent<UISprite>().fillAmount < 1)
        {
            return;
        }
        CurrentPlayer.Ultimate(2);
        Fill2.GetComponent<UISprite>().fillAmount = 0;
        StartCoroutine(CountdownUltimate(0f, TimeUltimate2, TimeUltimate2, Fill2));
    }
    public void Ultimate3()
    {
        if (CurrentPlayer.Stun)
        {
            return;
        }

        if (CurrentPlayer.isDie)
        {
            return;
        }

        if (Fill3.GetComponent<UISprite>().fillAmount < 1)
        {
            return;
        }
        CurrentPlayer.Ultimate(3);
        Fill3.GetComponent<UISprite>().fillAmount = 0;
        StartCoroutine(CountdownUltimate(0f, TimeUltimate3, TimeUltimate3, Fill3));
    }
    /// <summary>
    /// Reuses the single PrefabCoin object: after the delay it reactivates the coin, reruns its
    /// Start, moves it and sets its value. The roll i runs from 0 to 9, so 1 in 10 coins is a super
    /// coin worth 5; the rest are worth 2.
    /// </summary>
    IEnumerator Coinspawn(float timesinh)
    {
        yield return new WaitForSeconds(timesinh);
        int i = Random.Range(0, 10);
        PrefabCoin.SetActive(true);
        PrefabCoin.GetComponent<ControlCoin>().Start();
        // Even counts place the coin on the right at x 6 to 8 and odd counts on the left, so
        // consecutive coins alternate sides.
        if (coinCount % 2 == 0)
        {
            vitrisinh = new Vector3(Random.Range(6, 9), -1.2f, 0);
        }
        else
        {
            vitrisinh = new Vector3(Random.Range(-6, -9), -1.2f, 0);
        }
        PrefabCoin.transform.position = vitrisinh;
        coinCount++;
        if (i == 1)
        {
            PrefabCoin.GetComponent<ControlCoin>().intCoin = 5;
            PrefabCoin.GetComponent<ControlCoin>().superCoin = true;
            PrefabCoin.GetComponent<ControlCoin>().ParticleSuperCoin.SetActive(true);
        }
        else
        {
            PrefabCoin.GetComponent<ControlCoin>().intCoin = 2;
            PrefabCoin.GetComponent<ControlCoin>().superCoin = false;
            PrefabCoin.GetComponent<ControlCoin>().ParticleSuperCoin.SetActive(false);
        }

    }
    /// <summary>
    /// From the second coin onward the combo label shows and the mission manager is told. The coin
    /// is then hidden, and the next one appears 0.5 seconds later.
    /// </summary>
    public void TakeCoin()
    {
        comboCoin++;
        if (comboCoin >= 2)
        {
            TxtComboCoin.text = "Combo " + comboCoin.ToString();
            TxtComboCoin.gameObject.SetActive(true);
            MissionManager.missionmanager.CollectComboCoin();
        }
        PrefabCoin.SetActive(false);

        StartCoroutine(Coinspawn(0.5f));
    }
    /// <summary>
    /// Shows the first coin after a 4-second delay.
    /// </summary>
    public void ShowCoin()
    {
        StartCoroutine(Coinspawn(4f));
    }
    /// <summary>
    /// Fills a bar in 100 steps. While less than TimeCoro seconds have passed, each step waits a
    /// hundredth of TimeCoro and lerps value from "from" toward "to" by the elapsed fraction; it
    /// then writes value / TimeCoro as fillAmount. Callers pass 0 and TimeCoro, so the fill is the
    /// elapsed fraction: with TimeCoro 5 it shows 0.5 after 2.5 seconds. Once the time is up, the
    /// remaining steps run without waiting and repeat the last value.
    /// </summary>
    IEnumerator CountdownUltimate(float from, float to, float TimeCoro, GameObject Fill)
    {
        float timeStart = Time.time;
        float value = 0;
        for (int i = 0; i < 100; i++)
        {
            if (Time.time - timeStart < TimeCoro)
            {
                yield return new WaitForSeconds(TimeCoro / 100f);
                value = Mathf.Lerp(from, to, (Time.time - timeStart) / TimeCoro);
            }
            Fill.GetComponent<UISprite>().fillAmount = value / TimeCoro;
        }
    }
    /// <summary>
    /// The VIP character (ChoosePlayer 1) uses the button instead, so the bar is left alone. Zero
    /// rage hides the bar. Width grows by 16 per rage point, so 20 gives 320 and 29 gives 464, then
    /// jumps to 500 with the particle once rage reaches 30.
    /// </summary>
    public void ControlRageBar()
    {
        if (PlayerPrefs.GetInt("ChoosePlayer") == 1)
        {
            return;
        }
        if (RageCount == 0)
        {
            RageBar.gameObject.SetActive(false);
        }
        else
        {
            RageBar.gameObject.SetActive(true);
            if (RageCount >= 30)
            {
                RageBar.width = 500;
                ParticleRageBar.SetActive(true);
            }
            else
            {
                RageBar.width = (int)( 16f * RageCount);
                ParticleRageBar.SetActive(false);
            }
        }
    }
   public void CameraFollow(float from, float to, float time)
    {
        StartCoroutine(CoroCameraFollow(from, to, time));
    }
    /// <summary>
    /// Same 100-step pattern as CountdownUltimate, but writes the lerped value straight to the
    /// camera's orthographic size, so from and to are zoom sizes. The size is first written after
    /// the first wait.
    /// </summary>
    IEnumerator CoroCameraFollow(float from, float to, float time)
    {
        float timeStart = Time.time;
        float value = 0;
        for (int i = 0; i < 100; i++)
        {
            if (Time.time - timeStart < time)
            {
                yield return new WaitForSeconds(time / 100f);
                value = Mathf.Lerp(from, to, (Time.time - timeStart) / time);
            }
            Camera.orthographicSize = value;
        }
    }
    /// <summary>
    /// Freezes the enemies in rightList and leftList by disabling their AI scripts and animations.
    /// </summary>
    public void ControlEndgame()
    {
        foreach (AIControl ai in rightList)
        {
            ai.enabled = false;
            ai.anim.enabled = false;
        }
        foreach (AIControl ai in leftList)
        {
            ai.enabled = false;
            ai.anim.enabled = false;
        }
    }
    /// <summary>
    /// Called on misses. Missions with id 6 that have not reached their target lose all progress,
    /// then every Mission re-checks its state.
    /// </summary>
    public void ControlMissHit()
    {
        foreach (Nhiemvu item in MissionManager.missionmanager.nhiemvu)
        {
            if (item.id == 6)
            {
                if (item.Soluonghientai < item.TargetValue)
                {
                    item.Soluonghientai = 0;
                }
            }
        }
        foreach (Mission item in MissionManager.missionmanager.mission)
        {
            item.CheckMission();
        }

    }
    /// <summary>
    /// Spawns the hit particle at the given position and plays Impact1, Impact2 or Impact3 at
    /// random (x is 1 to 3). The particle is destroyed after time seconds.
    /// </summary>
    public void CreatParticle(Vector3 transform, float time, Vector3 Localscale)
    {
        int x = Random.Range(1, 4);
        GameObject Particleclone =  Instantiate(Particle, transform, Quaternion.identity);
        Particleclone.transform.GetComponent<Animator>().Play("Impact" + x.ToString());
        Destroy(Particleclone.gameObject, time);

        Particleclone.transform.localScale = Localscale;
    }
}
