using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Mission levels. A level has three tasks made by a rule on its number, with targets that grow
/// with it; every fifth level up to 45 is a boss fight instead. The level, the boss flag and the
/// progress of each task are kept in PlayerPrefs.
/// Task ids: 1 kill N, 2 score N points, 3 combo coins, 4 kills with the ultimate, 5 survive N s in
/// one run, 6 kill N without a miss, 7 unlock a weapon, 8 unlock a helmet.
/// </summary>
public class MissionManager : MonoBehaviour
{
    public static MissionManager missionmanager;
    public List<Nhiemvu> nhiemvu = new List<Nhiemvu>();
    public Mission[] mission;
    public UILabel LabelLevel;

    public int LevelMission
    {
        // Levels start at 1.
        get { return PlayerPrefs.GetInt("LevelMission", 1); }
        set { PlayerPrefs.SetInt("LevelMission", value); }
    }
    public bool BattleBoss
    {
        // AIControl writes 0 here when the boss dies.
        get { return PlayerPrefs.GetInt("BattleBoss") == 1; }
        set
        {
            if (value)
            {
                PlayerPrefs.SetInt("BattleBoss", 1);
            }
            else
            {
                PlayerPrefs.SetInt("BattleBoss", 0);
            }
        }
    }
    private void Awake()
    {
        missionmanager = this;
        CreateMission();
    }
    /// <summary>
    /// AIControl has a boss pattern for levels 5, 10 ... 45 only.
    /// </summary>
    public static bool IsBossLevel(int level)
    {
        return level % 5 == 0 && level <= 45;
    }
    void CreateMission()
    {
        nhiemvu.Clear();
        int lv = LevelMission;
        if (IsBossLevel(lv))
        {
            return;
        }
        // Slot 0 alternates kills and score, slot 1 turns through combo coins, kills without a
        // miss and ultimate kills, slot 2 is survival except every fourth level (3, 7, 11 ...),
        // which asks for an unlock, weapon and helmet in turn. The three ids never clash.
        int[] skill = { 4, 3, 6 };
        int[] ids = { 2, skill[lv % 3], 5 };
        if (lv % 2 == 1)
        {
            ids[0] = 1;
        }
        if (lv % 4 == 3)
        {
            if (lv / 4 % 2 == 0)
            {
                ids[2] = 7;
            }
            else
            {
                ids[2] = 8;
            }
        }
        for (int slot = 0; slot < ids.Length; slot++)
        {
            nhiemvu.Add(new Nhiemvu(slot, ids[slot], Target(ids[slot], lv)));
        }
    }
    static int Target(int id, int lv)
    {
        switch (id)
        {
            case 1:
                return 10 + 5 * lv;
            case 2:
                return 1000 * (lv + 1);
            case 3:
                return 2 + lv / 2;
            case 4:
                return 3 + lv / 2;
            case 5:
                return 30 + 5 * lv;
            case 6:
                return 5 + 2 * lv;
            default:
                return 1;
        }
    }
    /// <summary>
    /// Menu start and BtnGoal. A level whose tasks are all done, or a boss level whose boss is
    /// beaten, moves on to the next level; the rows and the level label are refreshed.
    /// </summary>
    public void CheckMissionComplete()
    {
        if (IsBossLevel(LevelMission))
        {
            if (!BattleBoss)
            {
                NextLevel();
            }
        }
        else
        {
            bool done = true;
            foreach (Nhiemvu task in nhiemvu)
            {
                if (!task.Done && !NothingToUnlock(task.id))
                {
                    done = false;
                }
            }
            if (done)
            {
                NextLevel();
            }
        }
        ChangeLanguage();
        CheckLevelMission();
    }
    bool NothingToUnlock(int id)
    {
        // With every weapon (or helmet) in the shop already open, an unlock task counts as done.
        if (id == 7)
        {
            foreach (WeaponChoose weapon in MenuControl.menucontrol.WeaponShop)
            {
                if (!weapon.Unlocked)
                {
                    return false;
                }
            }
            return MenuControl.menucontrol.WeaponShop.Count > 0;
        }
        if (id == 8)
        {
            foreach (HelmetChoose helmet in MenuControl.menucontrol.HelmetShop)
            {
                if (!helmet.Unlocked)
                {
                    return false;
                }
            }
            return MenuControl.menucontrol.HelmetShop.Count > 0;
        }
        return false;
    }
    void NextLevel()
    {
        LevelMission++;
        CreateMission();
        foreach (Nhiemvu task in nhiemvu)
        {
            task.Soluonghientai = 0;
        }
        BattleBoss = IsBossLevel(LevelMission);
    }
    void AddProgress(int id, int value)
    {
        foreach (Nhiemvu task in nhiemvu)
        {
            if (task.id == id && !task.Done)
            {
                task.Soluonghientai += value;
                if (task.Soluonghientai > task.TargetValue)
                {
                    task.Soluonghientai = task.TargetValue;
                }
            }
        }
    }
    void RefreshRows()
    {
        foreach (Mission row in mission)
        {
            row.CheckMission();
        }
    }
    /// <summary>
    /// AIControl.Die: every kill counts for ids 1 and 6 whatever the enemy, weapon or side, and for
    /// id 4 when it came in the rage ultimate.
    /// </summary>
    public void KillEnemy(int ID, int IDtype, bool useUltimate, bool rightSide)
    {
        AddProgress(1, 1);
        AddProgress(6, 1);
        if (useUltimate)
        {
            AddProgress(4, 1);
        }
        RefreshRows();
    }
    /// <summary>
    /// AIControl.Die passes the points the kill earned; every point counts alike.
    /// </summary>
    public void CollectPoint(int point, bool isBoss, bool useUltimate)
    {
        AddProgress(2, point);
        RefreshRows();
    }
    public void CollectComboCoin()
    {
        AddProgress(3, 1);
        RefreshRows();
    }
    /// <summary>
    /// The run is over after time seconds; the survival task keeps the best run.
    /// </summary>
    public void PlayerDie(int ID, int time)
    {
        foreach (Nhiemvu task in nhiemvu)
        {
            if (task.id == 5 && time > task.Soluonghientai)
            {
                task.Soluonghientai = time;
                if (task.Soluonghientai > task.TargetValue)
                {
                    task.Soluonghientai = task.TargetValue;
                }
            }
        }
        RefreshRows();
    }
    /// <summary>
    /// MenuControl's unlock lists: 1 a weapon, 2 a helmet.
    /// </summary>
    public void UnlockItem(int type)
    {
        if (type == 1)
        {
            AddProgress(7, 1);
        }
        else
        {
            AddProgress(8, 1);
        }
        RefreshRows();
    }
    public void ChangeLanguage()
    {
        RefreshRows();
    }
    public void CheckLevelMission()
    {
        if (Vietnamese)
        {
            LabelLevel.text = "CẤP ĐỘ " + LevelMission;
        }
        else
        {
            LabelLevel.text = "LEVEL " + LevelMission;
        }
    }
    static bool Vietnamese
    {
        get { return PlayerPrefs.GetInt("Language") == 1; }
    }
    public string TaskText(Nhiemvu task)
    {
        string n = task.TargetValue.ToString();
        switch (task.id)
        {
            case 1:
                if (Vietnamese)
                {
                    return "Hạ " + n + " kẻ địch";
                }
                return "Kill " + n + " enemies";
            case 2:
                if (Vietnamese)
                {
                    return "Đạt " + n + " điểm";
                }
                return "Score " + n + " points";
            case 3:
                if (Vietnamese)
                {
                    return "Nhặt " + n + " xu combo";
                }
                return "Collect " + n + " combo coins";
            case 4:
                if (Vietnamese)
                {
                    return "Hạ " + n + " kẻ địch bằng tuyệt chiêu";
                }
                return "Kill " + n + " enemies with the ultimate";
            case 5:
                if (Vietnamese)
                {
                    return "Sống sót " + n + " giây trong một lượt";
                }
                return "Survive " + n + " seconds in one run";
            case 6:
                if (Vietnamese)
                {
                    return "Hạ " + n + " kẻ địch không đánh trượt";
                }
                return "Kill " + n + " enemies without a miss";
            case 7:
                if (Vietnamese)
                {
                    return "Mở khóa một vũ khí";
                }
                return "Unlock a weapon";
            default:
                if (Vietnamese)
                {
                    return "Mở khóa một chiếc mũ";
                }
                return "Unlock a helmet";
        }
    }
    public string BossText()
    {
        if (Vietnamese)
        {
            return "Đánh bại trùm";
        }
        return "Defeat the boss";
    }
}
