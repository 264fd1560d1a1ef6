/*
 * Drives one shop button whose IDcoin picks the product. Addcoin asks GameServices' in-app
 * purchase to buy a product id and passes this component along. ProcessDonePurchase is the step
 * that applies a completed purchase. Case 0 hides the button once PremiumPack is stored as 1, and
 * case 1 adds ten uses to Int.SLx2Coin. Any purchase that is not a repeat of case 0 then credits
 * CoinManager with the pack at CoinPacks[IDcoin].
 */
using UnityEngine;

public class AddCoin : MonoBehaviour {
    public int IDcoin;
    public UILabel LabelSL;

	// Use this for initialization
	void Start () {
        switch (IDcoin)
        {
            case 0:
                if (PlayerPrefs.GetInt("PremiumPack") == 1)
                {
                    gameObject.SetActive(false);
                    // Hiding a grid child changes the pack layout, so Reposition runs after
                    // SetActive(false) to close the gap.
                    MenuControl.menucontrol.GridPack.Reposition();
                }
                else
                    gameObject.SetActive(true);
                break;
            case 1:
                ControlSL();
                break;
        }
    }
	
	// Update is called once per frame
	void Update () {
		
	}
    public void ControlSL()
    {
        // xCoin is 2 while any uses remain and 1 otherwise; SLx2Coin 3, for example, shows "x3"
        // and sets xCoin to 2.
        LabelSL.text = "x" + Int.SLx2Coin;
        if (Int.SLx2Coin > 0)
            GameControl.gamecontrol.xCoin = 2;
        else
            GameControl.gamecontrol.xCoin = 1;
    }
    public void Addcoin()
    {

        switch (IDcoin)
        {
            case 0:
                GameServices.instance.InappPurchase.BuyProduct("game_remove_ads", this);
                break;
            case 1:
                GameServices.instance.InappPurchase.BuyProduct("game_x2_coin_10_times", this);
                break;
            // ID 2 starts no purchase.
            case 2:
                break;
			case 3:
			GameServices.instance.InappPurchase.BuyProduct("gamecoin_099_700", this);
			break;
			case 4:
			GameServices.instance.InappPurchase.BuyProduct("gamecoin_299_2400", this);
			break;
			case 5:
			GameServices.instance.InappPurchase.BuyProduct("gamecoin_499_3600", this);
			break;
			case 6:
			GameServices.instance.InappPurchase.BuyProduct("gamecoin_999_8500", this);
			break;
			case 7:
			GameServices.instance.InappPurchase.BuyProduct("gamecoin_1999_16000", this);
			break;
        }
    }
	public void ProcessDonePurchase(){
		switch(IDcoin){
		case 0:
			// A repeat of the premium purchase returns before any coins are credited. The first
			// one breaks out and reaches AddCoin.
			if (PlayerPrefs.GetInt("PremiumPack") != 1)
			{
				PlayerPrefs.SetInt("PremiumPack", 1);
				gameObject.SetActive(false);
				MenuControl.menucontrol.GridPack.Reposition();
				break;
			}
			return;
		case 1:
			Int.SLx2Coin += 10;
			ControlSL();
			break;
		}

		// Every ID except a repeated case 0 reaches this line, so CoinPacks needs an entry at each
		// IDcoin, including 0 and 1.
		CoinManager.coinmanger.AddCoin(IDcoin);
	}
}
