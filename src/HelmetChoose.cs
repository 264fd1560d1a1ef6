/*
 * Drives one helmet card in the shop. Start registers the card in MenuControl's HelmetShop and
 * treats it as unlocked when IDHelmet is 42 or its ID is in PrefabHelmetUnlocks. It re-equips the
 * card when the ID matches the saved "chooseHelmet", and otherwise adds a locked card to the
 * helmet pool that DataManager draws rewards from. Choosing saves the choice, flips the Equip and
 * NotEquip icons on every registered card, and puts IDHelmet on both players.
 */
using UnityEngine;

public class HelmetChoose : MonoBehaviour {
    public int ID;
    public int IDHelmet;
    public int UnlockPrice;
    public bool Unlocked;
    public GameObject Lock;
    public GameObject Unlock;
    public GameObject Equip;
    public GameObject NotEquip;
    public UILabel TextPriceCoin;
    public UILabel TextVideoWatch;
    void Awake()
    {
    }
    // Use this for initialization
    void Start () {
        MenuControl.menucontrol.HelmetShop.Add(this);
        if (IDHelmet == 42)
            Unlocked = true;
        if (MenuControl.menucontrol.PrefabHelmetUnlocks.Contains(ID))
            Unlocked = true;
        CheckUnlock();
        if (ID == PlayerPrefs.GetInt("chooseHelmet"))
            Choosing();
        if(!Unlocked)
            MenuControl.menucontrol.helmet.Add(this);
    }
    public void CheckUnlock()
    {
        if(Unlocked)
        {
            Lock.SetActive(false);
            Unlock.SetActive(true);

            // Unlocking is persisted by adding the ID to PrefabHelmetUnlocks once. DataManager
            // calls this again after setting Unlocked.
            if(!MenuControl.menucontrol.PrefabHelmetUnlocks.Contains(ID))
            {
                MenuControl.menucontrol.AddPrefabHelmetUnlocks(ID);
            }
        }
        else
        {
            Lock.SetActive(true);
            Unlock.SetActive(false);
        }
    }
    public void ChooseItem()
    {
        // Locked cards ignore the tap and play no sound.
        if (!Unlocked)
            return;
        Choosing();
        Sound.sound.ClickChonvukhi();
    }
    void Choosing() {
        if (Unlocked)
        {
            PlayerPrefs.SetInt("chooseHelmet", ID);
            foreach (HelmetChoose a in MenuControl.menucontrol.HelmetShop)
            {
                // Only the card whose ID matches gets the Equip icon; every other registered card
                // shows NotEquip.
                if (ID == a.GetComponent<HelmetChoose>().ID)
                {
                    a.Equip.SetActive(true);
                    a.NotEquip.SetActive(false);
                }
                else
                {
                    a.Equip.SetActive(false);
                    a.NotEquip.SetActive(true);
                }
            }
            // Index 0 of both player lists receives the helmet, keeping the shop preview and the
            // in-game player in step. The static ChangeSlotHelmet holds the same IDHelmet.
            GameControl.gamecontrol.PlayerInShop[0].GetComponent<PlayerControl>().ChangeSlotHelmet(IDHelmet);
            GameControl.gamecontrol.Player[0].GetComponent<PlayerControl>().ChangeSlotHelmet(IDHelmet);
            MenuControl.ChangeSlotHelmet = IDHelmet;
        }
    }
    public void bla()
    {
        MenuControl.menucontrol.GridHelmet.transform.GetChild(0).GetComponent<UICenterOnChild>().CenterOn(transform.parent);
    }
    public void Ting(bool bla, bool blo)
    {
        Lock.SetActive(bla);
        Unlock.SetActive(blo);
        NotEquip.SetActive(false);
        Equip.SetActive(true);
    }
}
