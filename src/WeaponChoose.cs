using UnityEngine;

/// <summary>
/// One weapon in the shop grid, the weapon counterpart of HelmetChoose. IDtype is its group (1 to
/// 6, the weapon name MenuControl shows), ID the weapon itself.
/// </summary>
public class WeaponChoose : MonoBehaviour {
    public int ID;
    public int IDtype;
    public bool Unlocked;
    public GameObject Lock;
    public GameObject Unlock;
    public GameObject Equip;
    public GameObject NotEquip;
    // Use this for initialization
    void Start () {
        MenuControl.menucontrol.WeaponShop.Add(this);
        // Unlocks persist in PrefabWeaponUnlocks, keyed by ID; its default "0" opens ID 0.
        if (MenuControl.menucontrol.PrefabWeaponUnlocks.Contains(ID))
            Unlocked = true;
        CheckUnlock();
        if (ID == PlayerPrefs.GetInt("chooseWeapon"))
            Choosing();
        // Only locked weapons join WeaponRiu, the pool DataManager draws login rewards from.
        if (!Unlocked)
            MenuControl.menucontrol.WeaponRiu.Add(this);
    }
    public void CheckUnlock()
    {
        if (Unlocked)
        {
            Lock.SetActive(false);
            Unlock.SetActive(true);
            if (!MenuControl.menucontrol.PrefabWeaponUnlocks.Contains(ID))
            {
                MenuControl.menucontrol.AddPrefabWeaponUnlocks(ID);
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
        // Locked weapons ignore the tap.
        if (!Unlocked)
            return;
        Choosing();
        Sound.sound.ClickChonvukhi();
    }
    /// <summary>
    /// Saves the choice, marks only the weapon with this ID as equipped across WeaponShop, and
    /// puts it in the hands of both the shop and the gameplay player.
    /// </summary>
    void Choosing() {
        if (Unlocked)
        {
            PlayerPrefs.SetInt("chooseWeapon", ID);
            foreach (WeaponChoose a in MenuControl.menucontrol.WeaponShop)
            {
                if (ID == a.ID)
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
            MenuControl.ChangeSlot = IDtype + ":" + ID;
            GameControl.gamecontrol.PlayerInShop[0].ChangeSlot(IDtype, ID);
            GameControl.gamecontrol.Player[0].ChangeSlot(IDtype, ID);
        }
    }
    public void bla()
    {
        MenuControl.menucontrol.GridWeaponCenterOnchild(transform.parent);
    }
    public void Ting(bool bla, bool blo)
    {
        Lock.SetActive(bla);
        Unlock.SetActive(blo);
        NotEquip.SetActive(false);
        Equip.SetActive(true);
    }
}
