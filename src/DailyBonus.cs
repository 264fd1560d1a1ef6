/*
 * Sets up one day's tile in the daily bonus panel. Start marks the tile claimed when DataManager's
 * saved list holds idDaily. Otherwise it labels the tile "DAY n", unless it is the next day to
 * claim, which is left for DataManager.
 */
using UnityEngine;

public class DailyBonus : MonoBehaviour {
    public int idDaily;
    public UILabel LabelDay;
    public GameObject TabClaimed;
    public UILabel LabelReward;
    // Use this for initialization
    void Start () {
        if(DataManager.Data.ClaimDailyBonus.Contains(idDaily))
        {
            Claimed(idDaily);
            LabelDay.text = "CLAIMED";
        }
        else if(idDaily != DataManager._today+1)
            LabelDay.text = "DAY " + idDaily;

    }
	
	// Update is called once per frame
	void Update () {
		
	}
    /// <summary>
    /// The id argument is not read; only TabClaimed is shown.
    /// </summary>
    public void Claimed(int id)
    {
        TabClaimed.SetActive(true);
    }
}
