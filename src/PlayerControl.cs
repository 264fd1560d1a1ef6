using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

/// <summary>
/// The fighter on the train. GameControl checks the input and scrolls the train; this class plays
/// the strikes, lands the hit GameControl prepared, runs the dash, the ultimates and the death, and
/// wears the chosen helmet and weapon. The shop models carry it too, for the looks only.
/// </summary>
public class PlayerControl : MonoBehaviour
{
    public SkeletonAnimation anim;
    // Child trigger tagged "Weapon"; AIControl.OnTriggerStay2D takes the dash damage through it.
    public Collider2D Weapon;
    public bool PlayerVip;

    [Header("State")]
    // dir 0 faces right, 1 faces left.
    public int dir;
    public bool Stun;
    public bool isDie;
    public bool HeavyAtk;
    public bool UseUltimate;
    public bool isCantHit;
    public bool isMissHit;
    public bool TimeUltimate;
    public bool immortal;
    public float timeNext;
    public int IDtype = 1;
    // The number of the next strike in the chain, 1 to 3 (VIP 1 to 4).
    public int atkCount = 1;

    [Header("Time")]
    public float TimeStun = 1f;
    public float TimeHeavy = 0.3f;
    public float TimeUseUltimate = 1.5f;
    public float TimeImmortal = 5f;
    public float TimeBonusPoint = 5f;
    public float ZoomUltimate = 1f;

    [Header("Skin")]
    public string SlotWeapon = "weapon";
    public string SlotHelmet = "helmet";

    void Awake()
    {
        anim = GetComponent<SkeletonAnimation>();
    }
    void Start()
    {
        // The VIP character has its own look; the shop choices dress the normal one.
        if (!PlayerVip)
        {
            ChangeSlotHelmet(MenuControl.ChangeSlotHelmet);
            // Saved as "IDtype:IDweapon".
            string[] slot = MenuControl.ChangeSlot.Split(':');
            ChangeSlot(int.Parse(slot[0]), int.Parse(slot[1]));
        }
        SetWeapon(false);
        anim.AnimationState.SetAnimation(0, "idle", true);
    }
    void Update()
    {
        // A stun ends TimeStun after the miss that set timeNext.
        if (Stun && !isDie && Time.time > timeNext + TimeStun)
        {
            Stun = false;
            anim.AnimationState.SetAnimation(0, "idle", true);
        }
    }
    /// <summary>
    /// Called by ClickRight/ClickLeft after they took the HP. The front enemy of the tapped side
    /// gets the blow (a shielded one too: its fourth blow turns on the player), then the strike
    /// plays and the chain moves on.
    /// </summary>
    public void Attack()
    {
        GameControl gc = GameControl.gamecontrol;
        if (gc.clickRight)
        {
            gc.clickRight = false;
            if (gc.rightList.Count > 0)
            {
                gc.rightList[0].Hit(new Vector3(1f, 0.5f, 0f), 600f, 300f);
            }
        }
        if (gc.clickLeft)
        {
            gc.clickLeft = false;
            if (gc.leftList.Count > 0)
            {
                gc.leftList[0].Hit(new Vector3(-1f, 0.5f, 0f), 600f, 300f);
            }
        }
        // A shield's fourth blow may have killed the player; the death pose stays.
        if (isDie)
        {
            return;
        }
        if (Stun)
        {
            // A miss or a shield breaks the chain; Update brings back idle when the stun ends.
            atkCount = 1;
            anim.AnimationState.SetAnimation(0, "stun", true);
            return;
        }
        if (PlayerVip)
        {
            anim.AnimationState.SetAnimation(0, "attack" + atkCount, false);
        }
        else
        {
            anim.AnimationState.SetAnimation(0, "attack" + IDtype + "_" + atkCount, false);
        }
        anim.AnimationState.AddAnimation(0, "idle", true, 0.3f);
        atkCount++;
        int chain = 3;
        if (PlayerVip)
        {
            chain = 4;
        }
        if (atkCount > chain)
        {
            atkCount = 1;
        }
    }
    public void HeavyAttack()
    {
        HeavyAtk = true;
        isCantHit = true;
        StartCoroutine(CoroHeavyAttack());
    }
    IEnumerator CoroHeavyAttack()
    {
        anim.AnimationState.SetAnimation(0, "heavy_attack", false);
        // dir is read after the wind-up, because DragLeft sets it only after calling HeavyAttack.
        yield return new WaitForSeconds(0.1f);
        SetWeapon(true);
        if (dir == 0)
        {
            GameControl.gamecontrol.MoveHeavy(6.2f, TimeHeavy);
        }
        else
        {
            GameControl.gamecontrol.MoveHeavy(-6.2f, TimeHeavy);
        }
        yield return new WaitForSeconds(TimeHeavy);
        SetWeapon(UseUltimate);
        HeavyAtk = false;
        isCantHit = false;
        if (!Stun && !isDie)
        {
            anim.AnimationState.SetAnimation(0, "idle", true);
        }
    }
    /// <summary>
    /// The rage ultimate (key D through GameControl.Ultimate, and the VIP button): every enemy
    /// within reach dies, the camera zooms in and back, and the rage bar empties.
    /// </summary>
    public void UltimateAtk()
    {
        StartCoroutine(CoroUltimateAtk());
    }
    IEnumerator CoroUltimateAtk()
    {
        GameControl gc = GameControl.gamecontrol;
        UseUltimate = true;
        SetWeapon(true);
        anim.AnimationState.SetAnimation(0, "ultimate", false);
        float size = gc.Camera.orthographicSize;
        gc.CameraFollow(size, size - ZoomUltimate, 0.2f);
        // The boom lists are copied because each death takes the enemy out of them.
        foreach (AIControl ai in new List<AIControl>(gc.rightBoomlist))
        {
            KillByUltimate(ai, 1f);
        }
        foreach (AIControl ai in new List<AIControl>(gc.leftBoomlist))
        {
            KillByUltimate(ai, -1f);
        }
        gc.RageCount = 0;
        gc.ControlRageBar();
        yield return new WaitForSeconds(TimeUseUltimate);
        gc.CameraFollow(size - ZoomUltimate, size, 0.2f);
        yield return new WaitForSeconds(0.2f);
        SetWeapon(HeavyAtk);
        UseUltimate = false;
        if (!isDie)
        {
            anim.AnimationState.SetAnimation(0, "idle", true);
        }
    }
    void KillByUltimate(AIControl ai, float side)
    {
        ai.HP = 0;
        ai.Hit(new Vector3(side, 1f, 0f), 1500f, 500f);
    }
    /// <summary>
    /// The skill slots: 1 quick action (taps fire the KiemKhi projectile in GameControl), 2 shield
    /// (nothing kills), 3 double points.
    /// </summary>
    public void Ultimate(int n)
    {
        switch (n)
        {
            case 1:
                StartCoroutine(CoroTimeUltimate());
                break;
            case 2:
                StartCoroutine(CoroImmortal());
                break;
            case 3:
                StartCoroutine(CoroBonusPoint());
                break;
        }
    }
    IEnumerator CoroTimeUltimate()
    {
        TimeUltimate = true;
        SetWeapon(false);
        yield return new WaitForSeconds(GameControl.gamecontrol.timeRateQuickAction);
        TimeUltimate = false;
        SetWeapon(HeavyAtk || UseUltimate);
    }
    IEnumerator CoroImmortal()
    {
        immortal = true;
        yield return new WaitForSeconds(TimeImmortal);
        immortal = false;
    }
    IEnumerator CoroBonusPoint()
    {
        GameControl gc = GameControl.gamecontrol;
        gc.bonusPoint = 2;
        gc.LabelBonusPoint.text = "x" + gc.bonusPoint;
        gc.LabelBonusPoint.gameObject.SetActive(true);
        yield return new WaitForSeconds(TimeBonusPoint);
        gc.bonusPoint = 1;
        gc.LabelBonusPoint.gameObject.SetActive(false);
    }
    /// <summary>
    /// An enemy reached the player (ID is its id). The shield skill, the dash and the rage
    /// ultimate save the player, and the caller then kills the enemy; otherwise the run ends.
    /// </summary>
    public void CheckDie(int ID)
    {
        if (isDie || immortal || HeavyAtk || UseUltimate)
        {
            return;
        }
        isDie = true;
        SetWeapon(false);
        anim.AnimationState.ClearTrack(0);
        anim.AnimationState.SetAnimation(0, "die", false);
        GameControl.isStart = false;
        GameControl.gamecontrol.ControlEndgame();
        MenuControl.menucontrol.ScoreSurvivalTime.text = MenuControl.menucontrol.TimeIngame.ToString();
        MenuControl.menucontrol.ScoreCoinCollect.text = (CoinManager.coinmanger.Coin - MenuControl.menucontrol.CoinStartRun).ToString();
        MenuControl.menucontrol.PanelGameOver.SetActive(true);
    }
    public void ChangeSlotHelmet(int id)
    {
        // A shop model that is still inactive has not run Awake yet.
        if (anim == null)
        {
            anim = GetComponent<SkeletonAnimation>();
        }
        anim.skeleton.SetAttachment(SlotHelmet, "helmet_" + id);
    }
    public void ChangeSlot(int idType, int idWeapon)
    {
        if (anim == null)
        {
            anim = GetComponent<SkeletonAnimation>();
        }
        IDtype = idType;
        anim.skeleton.SetAttachment(SlotWeapon, "weapon_" + idType + "_" + idWeapon);
    }
    void SetWeapon(bool on)
    {
        // The weapon trigger hurts only in the dash and the rage ultimate. It stays off in the
        // quick action, where AIControl destroys any "Weapon" object it touches.
        if (Weapon != null)
        {
            Weapon.enabled = on && !TimeUltimate;
        }
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        GameControl gc = GameControl.gamecontrol;
        // Only the player of the running game picks up; the shop models never do.
        if (gc.CurrentPlayer != this || isDie || !GameControl.isStart)
        {
            return;
        }
        ControlCoin coin = other.GetComponent<ControlCoin>();
        if (coin != null && coin.gameObject.activeSelf)
        {
            CoinManager.coinmanger.AddCoinForPrice(coin.intCoin * gc.xCoin, 0.2f);
            gc.TakeCoin();
        }
    }
}
