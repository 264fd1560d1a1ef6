// Stand-in for the studio's services wrapper: in-app purchases, rewarded video ads and social pages.
using UnityEngine;
using UnityEngine.Events;

public class GameServices
{
    static GameServices current;

    public readonly Billing InappPurchase = new Billing();
    public readonly Ads Advertisement = new Ads();
    public readonly SocialPages Social = new SocialPages();

    public static GameServices instance
    {
        get
        {
            if (current == null)
            {
                current = new GameServices();
            }
            return current;
        }
    }

    public class Billing
    {
        // No store is reachable here, so purchases do not complete unless a test sets this.
        public bool Paid;

        public void BuyProduct(string productId, AddCoin buyer)
        {
            if (!Paid)
            {
                Debug.Log("Store: purchase of " + productId + " did not complete (unpaid)");
                return;
            }
            Debug.Log("Store: purchase of " + productId + " completed");
            if (productId == "vip_bundle_599")
            {
                MenuControl.menucontrol.ActiveVIP();
            }
            else if (buyer != null)
            {
                buyer.ProcessDonePurchase();
            }
        }
    }

    public class Ads
    {
        public void ShowRewardedADS(UnityEvent done)
        {
            Debug.Log("Ads: rewarded video watched");
            if (done != null)
            {
                done.Invoke();
            }
        }
    }

    public class SocialPages
    {
        public void OpenFacebookPage()
        {
            Application.OpenURL("http://studio.example/facebook");
        }

        public void OpenInstaPage()
        {
            Application.OpenURL("http://studio.example/instagram");
        }
    }
}
