/*
 * Static properties that read and write two PlayerPrefs integers directly: a kill count, and the
 * uses AddCoin counts for its x2 coin offer, stored under "Soluong". Both read 0 when unset.
 */
using UnityEngine;

public class Int : MonoBehaviour {
    public static int EnemyKilledCount
    {
        get
        {
            return PlayerPrefs.GetInt("EnemyKilledCount");
        }
        set
        {
            PlayerPrefs.SetInt("EnemyKilledCount", value);
        }
    }
    public static int SLx2Coin
    {
        get
        {
            return PlayerPrefs.GetInt("Soluong");
        }
        set
        {
            PlayerPrefs.SetInt("Soluong", value);
        }
    }
}
