/*
 * Runs the ten-day daily bonus. In Start, the saved count "today" and the "DailyBonus" string
 * decide whether the panel opens. ClaimDaily, or DoneClaimX2 after a rewarded ad, advances the
 * count, records the day in the "-"-joined "daily" list and grants coins. On days 4, 7 and 10 the
 * reward is instead a random locked helmet or weapon. After day 10 the cycle resets, and the
 * stored claim date keeps the panel closed until the next calendar day.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DataManager : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so DailyBonus tiles can read Data in their Start.
    /// </summary>
    public static DataManager Data;
    public GameObject PanelDailyBonus;
    public DailyBonus[] listDailyItem;
    /// <summary>
    /// Number of days claimed in the current cycle; static so DailyBonus can compare idDaily with
    /// _today + 1.
    /// </summary>
    public static int _today;
    /// <summary>
    /// Coins for plain days, indexed by day number minus one, so day 3 pays coinDaily[2].
    /// </summary>
    public int[] coinDaily;
    public GameObject GroupDailyBonus;

    void Awake()
    {
        Data = this;
    }
    // Use this for initialization
    void Start () {
        _today = PlayerPrefs.GetInt("today");
        // Above 10 the panel logic is skipped. The claim methods reset the count to 0 after day
        // 10.
        if(_today <=10)
            DailyBonus();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    
    public static string CurrentDailyBonus
    {
        get
        {
            // The format is day:month:year:index with ':' separators. The default date of
            // 11/11/1111 lies before any current date, so a fresh install shows the panel.
            return PlayerPrefs.GetString("DailyBonus", "11:11:1111:0");
        }
        set
        {
            PlayerPrefs.SetString("DailyBonus", value);
        }
    }
    public void ShowDaily()
    {
        PanelDailyBonus.SetActive(true);
    }
    void DailyBonus()
    {
        // Each field goes through int.Parse, so a stored string without four numeric fields throws
        // here.
        int day = int.Parse(CurrentDailyBonus.Split(new char[] { ':' })[0]);
        int month = int.Parse(CurrentDailyBonus.Split(new char[] { ':' })[1]);
        int year = int.Parse(CurrentDailyBonus.Split(new char[] { ':' })[2]);
        int today = int.Parse(CurrentDailyBonus.Split(new char[] { ':' })[3]);
        // Only the calendar date is compared, with the time of day dropped, so a claim made late
        // in the evening lets the panel open again just after midnight.
        DateTime current = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        DateTime save = new DateTime(year, month, day);
        if(current > save)
        {
            ShowDaily();
            // The fourth field indexes listDailyItem to pick the tile to highlight; after three
            // claims it is 3.
            listDailyItem[today].LabelDay.text = "TODAY";
            listDailyItem[today].LabelDay.color = new Color32(246, 181, 4, 255);
        }
        else
        {
            PanelDailyBonus.SetActive(false);
        }
    }
    public void ClaimDaily()
    {
        Sound.sound.ClickButton();
        GroupDailyBonus.SetActive(false);
        // The panel closes one second later through Delay, while the rest of the claim runs at
        // once.
        Invoke("Delay", 1);
        _today = _today + 1;
        PlayerPrefs.SetInt("today",_today);
        // Marks the tile whose idDaily equals the new count and adds that id to the saved list. If
        // no tile matches, nothing is recorded.
        foreach(DailyBonus a in listDailyItem)
        {
            if (_today == a.idDaily)
            {
                a.Claimed(_today);
                AddClaimedDaily(_today);
            }
        }
        // On days 4, 7 and 10 a random entry from a pool of still-locked items is unlocked,
        // equipped, shown in the reward panel and removed from the pool. With an empty pool, 250
        // coins are paid instead.
        if(_today == 4)
        {
            if (MenuControl.menucontrol.helmet.Count > 0)
            {
                // Random.Range with int bounds excludes the maximum, so index is a valid position
                // in helmet.
                int index = UnityEngine.Random.Range(0, MenuControl.menucontrol.helmet.Count);
                MenuControl.menucontrol.helmet[index].Unlocked = true;
                MenuControl.menucontrol.helmet[index].CheckUnlock();
                MenuControl.menucontrol.helmet[index].ChooseItem();
                MenuControl.menucontrol.PanelTraThuong.SetActive(true);
                MenuControl.menucontrol.LabelTrathuong.text = null;
                // The reward icon copies the sprite of the third child of the item's Unlock
                // object.
                LuckySpinUI.luckyspin.sprIcon.spriteName = MenuControl.menucontrol.helmet[index].Unlock.transform.GetChild(2).GetComponent<UISprite>().spriteName;
                LuckySpinUI.luckyspin.sprIcon.MakePixelPerfect();
                LuckySpinUI.IDtrathuong = 2;
                MenuControl.menucontrol.helmet.Remove(MenuControl.menucontrol.helmet[index]);
            }
            else
            {
                CoinManager.coinmanger.AddCoinForPrice(250, 0.5f);
            }
        }
        else if (_today == 7)
        {
            if (MenuControl.menucontrol.WeaponRiu.Count > 0)
            {
                int index = UnityEngine.Random.Range(0, MenuControl.menucontrol.WeaponRiu.Count);
                MenuControl.menucontrol.WeaponRiu[index].Unlocked = true;
                MenuControl.menucontrol.WeaponRiu[index].CheckUnlock();
                MenuControl.menucontrol.WeaponRiu[index].ChooseItem();
                MenuControl.menucontrol.PanelTraThuong.SetActive(true);
                MenuControl.menucontrol.LabelTrathuong.text = null;
                LuckySpinUI.luckyspin.sprIcon.spriteName = MenuControl.menucontrol.WeaponRiu[index].Unlock.transform.GetChild(2).GetComponent<UISprite>().spriteName;
                LuckySpinUI.luckyspin.sprIcon.MakePixelPerfect();
                // After MakePixelPerfect, weapon icons are forced to a fixed 220x90; helmet icons
                // are not.
                LuckySpinUI.luckyspin.sprIcon.width = 220;
                LuckySpinUI.luckyspin.sprIcon.height = 90;
                LuckySpinUI.IDtrathuong = 2;
                MenuControl.menucontrol.WeaponRiu.Remove(MenuControl.menucontrol.WeaponRiu[index]);
            }
            else
            {
                CoinManager.coinmanger.AddCoinForPrice(250, 0.5f);
            }
        }
        else if (_today == 10)
        {
            if (MenuControl.menucontrol.WeaponRiu.Count > 0)
            {
                int index = UnityEngine.Random.Range(0, MenuControl.menucontrol.WeaponRiu.Count);
                MenuControl.menucontrol.WeaponRiu[index].Unlocked = true;
                MenuControl.menucontrol.WeaponRiu[index].CheckUnlock();
                MenuControl.menucontrol.WeaponRiu[index].ChooseItem();
                MenuControl.menucontrol.PanelTraThuong.SetActive(true);
                MenuControl.menucontrol.LabelTrathuong.text = null;
                LuckySpinUI.luckyspin.sprIcon.spriteName = MenuControl.menucontrol.WeaponRiu[index].Unlock.transform.GetChild(2).GetComponent<UISprite>().spriteName;
                LuckySpinUI.luckyspin.sprIcon.MakePixelPerfect();
                LuckySpinUI.luckyspin.sprIcon.width = 220;
                LuckySpinUI.luckyspin.sprIcon.height = 90;
                LuckySpinUI.IDtrathuong = 2;
                MenuControl.menucontrol.WeaponRiu.Remove(MenuControl.menucontrol.WeaponRiu[index]);
            }
            else
            {
                CoinManager.coinmanger.AddCoinForPrice(250, 0.5f);
            }
        }
        else
        {
            // Plain days pay coinDaily at the new count minus one (coinDaily[4] on day 5), counted
            // up on the label over half a second.
            CoinManager.coinmanger.AddCoinForPrice(coinDaily[_today - 1], 0.5f);
        }
        // After the tenth claim the count returns to 0 and the saved "daily" key is deleted. The
        // index stored below is then 0, so the first tile is highlighted next time.
        if(_today == 10)
        {
            _today = 0;
            PlayerPrefs.SetInt("today", _today);
            ClaimDailyBonus.Clear();
            PlayerPrefs.DeleteKey("daily");
        }
        DateTime dt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        // Stores today's date with the new count, so DailyBonus keeps the panel closed until the
        // date moves past it.
        CurrentDailyBonus = dt.Day + ":" + dt.Month + ":" + dt.Year + ":" + _today;
    }
    /// <summary>
    /// Follows the same steps as ClaimDaily, with doubled rewards and no click sound: 500 coins
    /// instead of 250 for an empty pool, and twice coinDaily on plain days.
    /// </summary>
    public void DoneClaimX2()
    {
        GroupDailyBonus.SetActive(false);
        Invoke("Delay", 1);
        _today = _today + 1;
        PlayerPrefs.SetInt("today", _today);
        foreach (DailyBonus a in listDailyItem)
        {
            if (_today == a.idDaily)
            {
                a.Claimed(_today);
                AddClaimedDaily(_today);
            }
        }
        foreach (DailyBonus a in listDailyItem)
        {
            if (_today == a.idDaily)
            {
                a.Claimed(_today);
                AddClaimedDaily(_today);
            }
        }
        if (_today == 4)
        {
            if (MenuControl.menucontrol.helmet.Count > 0)
            {
                int index = UnityEngine.Random.Range(0, MenuControl.menucontrol.helmet.Count);
                MenuControl.menucontrol.helmet[index].Unlocked = true;
                MenuControl.menucontrol.helmet[index].CheckUnlock();
                MenuControl.menucontrol.helmet[index].ChooseItem();
                MenuControl.menucontrol.PanelTraThuong.SetActive(true);
                MenuControl.menucontrol.LabelTrathuong.text = null;
                LuckySpinUI.luckyspin.sprIcon.spriteName = MenuControl.menucontrol.helmet[index].Unlock.transform.GetChild(2).GetComponent<UISprite>().spriteName;
                LuckySpinUI.luckyspin.sprIcon.MakePixelPerfect();
                LuckySpinUI.IDtrathuong = 2;
                MenuControl.menucontrol.helmet.Remove(MenuControl.menucontrol.helmet[index]);
            }
            else
            {
                CoinManager.coinmanger.AddCoinForPrice(500, 0.5f);
            }
        }
        else if (_today == 7)
        {
            if (MenuControl.menucontrol.WeaponRiu.Count > 0)
            {
                int index = UnityEngine.Random.Range(0, MenuControl.menucontrol.WeaponRiu.Count);
                Debug.Log(index);
                MenuControl.menucontrol.WeaponRiu[index].Unlocked = true;
                MenuControl.menucontrol.WeaponRiu[index].CheckUnlock();
                MenuControl.menucontrol.WeaponRiu[index].ChooseItem();
                MenuControl.menucontrol.PanelTraThuong.SetActive(true);
                MenuControl.menucontrol.LabelTrathuong.text = null;
                LuckySpinUI.luckyspin.sprIcon.spriteName = MenuControl.menucontrol.WeaponRiu[index].Unlock.transform.GetChild(2).GetComponent<UISprite>().spriteName;
                LuckySpinUI.luckyspin.sprIcon.MakePixelPerfect();
                LuckySpinUI.luckyspin.sprIcon.width = 220;
                LuckySpinUI.luckyspin.sprIcon.height = 90;
                LuckySpinUI.IDtrathuong = 2;
                MenuControl.menucontrol.WeaponRiu.Remove(MenuControl.menucontrol.WeaponRiu[index]);
            }
            else
            {
                CoinManager.coinmanger.AddCoinForPrice(500, 0.5f);
            }
        }
        else if (_today == 10)
        {
            if (MenuControl.menucontrol.WeaponRiu.Count > 0)
            {
                int index = UnityEngine.Random.Range(0, MenuControl.menucontrol.WeaponRiu.Count);
                MenuControl.menucontrol.WeaponRiu[index].Unlocked = true;
                MenuControl.menucontrol.WeaponRiu[index].CheckUnlock();
                MenuControl.menucontrol.WeaponRiu[index].ChooseItem();
                MenuControl.menucontrol.PanelTraThuong.SetActive(true);
                MenuControl.menucontrol.LabelTrathuong.text = null;
                LuckySpinUI.luckyspin.sprIcon.spriteName = MenuControl.menucontrol.WeaponRiu[index].Unlock.transform.GetChild(2).GetComponent<UISprite>().spriteName;
                LuckySpinUI.luckyspin.sprIcon.MakePixelPerfect();
                LuckySpinUI.luckyspin.sprIcon.width = 220;
                LuckySpinUI.luckyspin.sprIcon.height = 90;
                LuckySpinUI.IDtrathuong = 2;
                MenuControl.menucontrol.WeaponRiu.Remove(MenuControl.menucontrol.WeaponRiu[index]);
            }
            else
            {
                CoinManager.coinmanger.AddCoinForPrice(500, 0.5f);
            }
        }
        else
        {
            CoinManager.coinmanger.AddCoinForPrice(coinDaily[_today - 1]*2, 0.5f);
        }
        if (_today == 10)
        {
            _today = 0;
            PlayerPrefs.SetInt("today", _today);
            ClaimDailyBonus.Clear();
            PlayerPrefs.DeleteKey("daily");
        }
        DateTime dt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        CurrentDailyBonus = dt.Day + ":" + dt.Month + ":" + dt.Year + ":" + _today;
    }
    public void ClaimDailyX2()
    {
        Sound.sound.ClickButton();
        // The reward is granted only when the ad service invokes this callback.
        UnityEngine.Events.UnityEvent callback = new UnityEngine.Events.UnityEvent();
        callback.AddListener(OnDoneX2);
        GameServices.instance.Advertisement.ShowRewardedADS(callback);
    }
    void OnDoneX2()
    {
        // Looks up a DataManager in the scene rather than using this instance, then runs the
        // doubled claim on it.
        FindObjectOfType<DataManager>().DoneClaimX2();
    }
    void Delay()
    {
        PanelDailyBonus.SetActive(false);
    }
    /// <summary>
    /// The list is built fresh from PlayerPrefs on every read, so changes to the returned list are
    /// saved only when it is assigned back. With no key, the default "0" yields [0].
    /// </summary>
    public List<int> ClaimDailyBonus
    {
        get
        {
            List<int> list = new List<int>();
            string[] items = PlayerPrefs.GetString("daily", "0").Split(new char[] { '-' });
            foreach (string str in items)
            {
                // int.Parse throws if any '-'-separated part is not a number.
                list.Add(int.Parse(str));
            }
            return list;
        }
        set
        {
            string[] save = new string[value.Count];
            for (int i = 0; i < save.Length; i++)
            {
                // Each id becomes text and the parts are joined with '-', so [0, 1, 2] is saved as
                // "0-1-2".
                save[i] = value[i] + string.Empty;
            }
            PlayerPrefs.SetString("daily", string.Join("-", save));
        }
    }
    public void AddClaimedDaily(int prefabID)
    {
        // Duplicates are skipped, so a day id is stored at most once.
        if (!ClaimDailyBonus.Contains(prefabID))
        {
            List<int> list = ClaimDailyBonus;
            list.Add(prefabID);
            ClaimDailyBonus = list;
        }
    }
}
