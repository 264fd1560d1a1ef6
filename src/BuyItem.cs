/*
 * Runs an upgrade or unlock button in the shop. Its level is kept in PlayerPrefs under "lvupgrade"
 * plus ID, and its unlocks are kept under separate flag keys. Start turns the inspector Price into
 * the current level's price, shows the next price on lblPrice, and sets the level bar and icons.
 * Buyitem checks the balance, advances the level or unlock for this ID, and has CoinManager deduct
 * Price.
 */
using UnityEngine;

public class BuyItem : MonoBehaviour {
    public int Price;
    public UISprite Nutlv;
    public int LvUpgrade;
    public UILabel lblPrice;
    public int ID;
    public GameObject Icon;
    public GameObject IconUnlock;
    // Use this for initialization
    void Start () {
        LvUpgrade = PlayerPrefs.GetInt("lvupgrade" + ID);
        // Price becomes the inspector base plus 250 per saved level; a base of 1000 at level 2
        // gives 1500. From here on Price holds the current level's price, not the base.
        Price += LvUpgrade * 250;
        // The label always shows one step ahead, Price + 250, which is the figure Buyitem checks
        // against the balance.
        lblPrice.text = (Price + 250).ToString();
        if (Nutlv != null)
        {
            if (LvUpgrade > 0)
            {
                Nutlv.gameObject.SetActive(true);
                // The bar grows 51 units per level, so the cap of 5 levels in Buyitem gives a
                // width of 255.
                Nutlv.width = LvUpgrade * 51;
            }
            else
            {
                Nutlv.gameObject.SetActive(false);
            }
        }
        // Only IDs 2 and 5 have unlock icons; for other IDs, Icon and IconUnlock are left as they
        // are.
        switch (ID)
        {
            case 2:
                if(PlayerPrefs.GetInt("unlockquickatk")==1)
                {
                    Icon.SetActive(false);
                    IconUnlock.SetActive(true);
                }
                else
                {
                    Icon.SetActive(true);
                    IconUnlock.SetActive(false);
                }
                break;
            case 5:
                if (PlayerPrefs.GetInt("unlockBattleHorn") == 1)
                {
                    Icon.SetActive(false);
                    IconUnlock.SetActive(true);
                }
                else
                {
                    Icon.SetActive(true);
                    IconUnlock.SetActive(false);
                }
                break;
        }
    }
	/// <summary>
	/// Levels stop at 5, and nothing happens while coins are short of the shown price (Price +
	/// 250). The first buy of ID 2 or 5
	/// unlocks it and later buys add levels; ID 4 unlocks once and hides this button. Coins are
	/// deducted after the switch, using Price as it stands by then.
	/// </summary>
	public void Buyitem()
    {
        if (LvUpgrade >= 5)
            return;
        if (Price + 250 > CoinManager.coinmanger.Coin)
            return;
        switch(ID)
        {
            case 1:
                LvUpgrade++;
                // Raising Price before the deduction makes the charge equal the label that was
                // just checked. For a base of 1000 at level 2, the check uses 1750, then Price
                // becomes 1750 and 1750 is deducted.
                Price += 250;
                lblPrice.text = (Price + 250).ToString();
                Nutlv.gameObject.SetActive(true);
                Nutlv.width = LvUpgrade * 51;
                PlayerPrefs.SetInt("lvupgrade" + ID, LvUpgrade);
                break;
            case 2:
                // The first buy only sets the unlock flag and leaves Price unchanged, so the
                // deduction below uses Price without the extra 250 shown on the label.
                if (PlayerPrefs.GetInt("unlockquickatk") != 1)
                {
                    PlayerPrefs.SetInt("unlockquickatk", 1);
                    Icon.SetActive(false);
                    IconUnlock.SetActive(true);
                }
                else
                {
                    LvUpgrade++;
                    Price += 250;
                    lblPrice.text = (Price + 250).ToString();
                    Nutlv.gameObject.SetActive(true);
                    Nutlv.width = LvUpgrade * 51;
                    PlayerPrefs.SetInt("lvupgrade" + ID, LvUpgrade);
                }
                break;
            case 4:
                if (PlayerPrefs.GetInt("unlockpowerstack") == 1)
                    return;
                PlayerPrefs.SetInt("unlockpowerstack", 1);
                gameObject.SetActive(false);
                break;
            case 5:
                if(PlayerPrefs.GetInt("unlockBattleHorn")!=1)
                {
                    PlayerPrefs.SetInt("unlockBattleHorn", 1);
                    Icon.SetActive(false);
                    IconUnlock.SetActive(true);
                }
                else
                {
                    if (PlayerPrefs.GetInt("unlockBattleHorn") != 1)
                        return;
                    LvUpgrade++;
                    Price += 250;
                    lblPrice.text = (Price + 250).ToString();
                    Nutlv.gameObject.SetActive(true);
                    Nutlv.width = LvUpgrade * 51;
                    PlayerPrefs.SetInt("lvupgrade" + ID, LvUpgrade);
                }
                break;
        }
        // IDs with no case in the switch still reach this deduction.
        CoinManager.coinmanger.ReduceCoin(Price);
    }
}
