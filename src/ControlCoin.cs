/*
 * Lets a coin object live four seconds after Start, then resets GameControl's coin combo, hides
 * its combo label, calls ShowCoin and deactivates itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ControlCoin : MonoBehaviour {
    public bool superCoin;
    public int intCoin;
    public GameObject ParticleSuperCoin;
	// Use this for initialization
	public void Start () {
        StartCoroutine(HideCoin());
    }
	void Update () {
		
	}

    IEnumerator HideCoin()
    {
        yield return new WaitForSeconds(4);
        GameControl.gamecontrol.comboCoin = 0;
        GameControl.gamecontrol.TxtComboCoin.gameObject.SetActive(false);
        GameControl.gamecontrol.ShowCoin();
        gameObject.SetActive(false);
    }
}
