/*
 * Holds the coin balance for the scene through the static coinmanger set in Awake, and saves every
 * change to PlayerPrefs "Coin". Each of the three changers updates Coin, restarts the demdiem
 * count from CoinBanDau to the new total, and then moves CoinBanDau up to that total.
 */
using System.Collections;
using UnityEngine;


public class CoinManager : MonoBehaviour {
    public static CoinManager coinmanger;
    public int Coin;
    public int CoinBanDau;
    public int[] CoinPacks;
    public int[] CoinWorkShop;
    public UILabel txtCoinInGameplay;
	// Use this for initialization
	void Awake () {
        coinmanger = this;
        Coin = PlayerPrefs.GetInt("Coin");
        CoinBanDau = Coin;
        txtCoinInGameplay.text = Coin.ToString();
    }
    void Start () {

    }
	// Update is called once per frame
	void Update () {
		
	}
    public void AddCoin(int id)
    {
        Coin += CoinPacks[id];
        PlayerPrefs.SetInt("Coin", Coin);
        // Stopping the running count first keeps two animations from writing the label at once.
        // The new count starts from CoinBanDau, the last total, not from the figure shown
        // mid-count.
        StopAllCoroutines();
        StartCoroutine(demdiem(CoinBanDau, Coin, 1f));
        CoinBanDau = Coin;
    }
    public void AddCoinForPrice(int intcoin, float duration)
    {
        Coin += intcoin;
        PlayerPrefs.SetInt("Coin", Coin);
        StopAllCoroutines();
        StartCoroutine(demdiem(CoinBanDau, Coin, duration));
        CoinBanDau = Coin;
    }
    public void ReduceCoin(int Price)
    {
        Coin -= Price;
        PlayerPrefs.SetInt("Coin", Coin);
        StopAllCoroutines();
        StartCoroutine(demdiem(CoinBanDau, Coin, 1f));
        CoinBanDau = Coin;
    }
    IEnumerator demdiem(int from, int to, float time)
    {
        float timeStart = Time.time;
        // The value is recomputed only while the duration has not passed, and later iterations
        // rewrite the last value. The loop therefore makes at most 100 waits of time/100 seconds.
        int value = 0;
        for (int i = 0; i < 100; i++)
        {
            if (Time.time - timeStart < time)
            {
                yield return new WaitForSeconds(time / 100);
                value = (int)Mathf.Lerp(from, to, (Time.time - timeStart) / time);
            }
            txtCoinInGameplay.text = value.ToString();
        }
        
    }
}
