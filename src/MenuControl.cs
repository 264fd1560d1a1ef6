using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuControl : MonoBehaviour {

	public static MenuControl menucontrol;

	[Header("Panel")]
	public GameObject[] PanelinMenu;
	public GameObject[] PanelInShop;
	public GameObject PanelMenu;
	public GameObject PanelHome;
	public GameObject PanelIngame;
	public GameObject PanelShop;
	public GameObject PanelSettingIngame;
	public GameObject PanelGameOver;
	public GameObject BgMenu;
	public GameObject PanelTraThuong;
	public GameObject PanelLuckySpin;
	public GameObject PanelDieukien;
	public GameObject PanelVipAcess;

	[Header("In Menu")]
	public GameObject NutSound;
	public GameObject NutMusic;
	public bool soundOn;
	public bool musicOn;
	public int idLanguage;
	public GameObject Country;
	public Collider BienShop;
	public GameObject[] DenNhapnhay;
	public GameObject DenVip; 
	public int EnemyKilledCount;
	public GameObject MissionIngameTop;
	public int TimeIngame;
	public TweenAlpha BgRain;
	public GameObject EffectRain;
	public GameObject BtnCoinMenu;

	[Header("UIGrid")]
	public GameObject GridWeapon;
	public GameObject GridHelmet;
	public UIGrid GridPack;
	public GameObject[] GridNutdoWeapon;
	public GameObject[] GridNutdoHelmet;
	public GameObject NutWeapon;
	public GameObject NutHat;
	public GameObject ButtonUnlockRandom;
	public GameObject ButtonWatchVideo;
	public GameObject OpenGift;
	public UIScrollView ScrollWeapon;
	public UIScrollView ScrollHat;

	[Header("UISprite")]
	public UISprite[] GachduoiShop;
	public UI2DSprite CurrentSL;

	[Header("Label Menu")]
	public TextMesh textShop;
	public UILabel LabelSoluong;
	public UILabel LabelPriceUnlock;
	public UILabel LabelWeaponName;

	[Header("Label Ingame")]
	public UILabel Point;
	public UILabel ScoreHighest;
	public UILabel ScoreCoinCollect;
	public UILabel ScoreEnemyKilled;
	public UILabel ScoreSurvivalTime;
	public UILabel LabelTrathuong;
	public UILabel lblTimeingame;
	public int[] CoinReward;
	PlayerControl Player;
	public AddCoin x2Coin;
	public GameObject BtnFB;
	public GameObject BtnInsta;
	public GameObject BtnBuyVip;
	public GameObject BtnBackChar;
	public GameObject BtnNextChar;
	public GameObject KhungVip;
	public GameObject KhungName;

	int RewardCoin;
	// The balance when the run started; at game over the panel shows what the run earned.
	public int CoinStartRun;
	GameObject CenterWeapon;
	GameObject CenterHat;
	public List<WeaponChoose> weapon = new List<WeaponChoose>();
	public List<HelmetChoose> helmet = new List<HelmetChoose>();
	public List<WeaponChoose> WeaponMission = new List<WeaponChoose>();
	public List<WeaponChoose> WeaponShop = new List<WeaponChoose>();
	public List<HelmetChoose> HelmetShop = new List<HelmetChoose>();
	public List<WeaponChoose> WeaponRiu = new List<WeaponChoose>();
	public string URLTermOfUse = "http://studio.example/terms-of-service/";
	public string URLPrivacyPolicy = "http://studio.example/privacy-policy/";

	public List<WeaponChoose> ballItems = new List<WeaponChoose>();
	public List<HelmetChoose> HatItems = new List<HelmetChoose>();

	void Awake () {
		menucontrol = this;
		idLanguage = PlayerPrefs.GetInt ("Language");
		Time.timeScale = 1;
	}

	// Use this for initialization
	void Start () {
		MissionManager.missionmanager.CheckMissionComplete ();
		Country.transform.GetChild (idLanguage).gameObject.SetActive (true);
		ControlVideo.controlVideo.ShowBanner (false);
		ScoreHighest.text = PlayerPrefs.GetInt ("highestpoint").ToString ();
		StartCoroutine (ChangeWeather ());
		StartCoroutine (MuacotEverynight ());
		textShop.GetComponent<MeshRenderer> ().sortingLayerName = "Text";
		Player = GameObject.FindGameObjectWithTag ("Player").GetComponent<PlayerControl> ();
		if (PlayerPrefs.GetInt ("fb") ==1) {
			BtnFB.SetActive (false);
		}else{
			BtnFB.SetActive (true);
		}
		if (PlayerPrefs.GetInt ("insta") ==1) {
			BtnInsta.SetActive (false);
		}else{
			BtnInsta.SetActive (true);
		}
		if (PlayerPrefs.GetInt ("buyVip") == 1) {
			BtnBuyVip.SetActive (false);
			BtnBackChar.SetActive (true);
			BtnNextChar.SetActive (true);
		} else {
			BtnBuyVip.SetActive (true);
			BtnBackChar.SetActive (false);
			BtnNextChar.SetActive (false);
		}
	}

	IEnumerator ChangeWeather(){
		// The weather cycle repeats forever: 60 to 79 s dry, then 20 to 29 s of rain. The int
		// overload of Random.Range excludes its maximum.
		yield return new WaitForSeconds (Random.Range (60, 80));
		BgRain.PlayForward ();
		EffectRain.SetActive (true);
		yield return new WaitForSeconds (Random.Range (20, 30));
		BgRain.PlayReverse ();
		EffectRain.SetActive (false);
		StartCoroutine (ChangeWeather ());
	}

	void Update () {
		// Keys A (clear the saved data) and F (reload) are for the editor only, not a player's keyboard.
#if UNITY_EDITOR
		if (Input.GetKeyDown (KeyCode.A)) {
			PlayerPrefs.DeleteAll ();
		}
		if (Input.GetKeyDown (KeyCode.F)) {
			Replay ();
		}
#endif
	}

	void Tritra(){
		PanelShop.SetActive (false);
	}

	public void Replay(){
		Application.LoadLevel ("GamePlay");
		Sound.sound.ClickButton ();
		ControlVideo.controlVideo.ShowIcon (true);
	}

	public void BtnHome(){
		Application.LoadLevel ("GamePlay");
		Sound.sound.ClickButton ();
		ControlVideo.controlVideo.ShowIcon (true);
	}

	/// <summary>
	/// Each tick starts a new copy of this coroutine. The clock stops for good on the first tick
	/// after the player dies.
	/// </summary>
	IEnumerator Timeingame(){
		yield return new WaitForSeconds (1);
		if (!Player.isDie) {
			TimeIngame++;
			lblTimeingame.text = TimeIngame.ToString ();
			StartCoroutine (Timeingame ());
		}
	}

	public void GameStart(){
		CoinStartRun = CoinManager.coinmanger.Coin;
		ControlX2Coin ();
		GameControl.isStart = true;
		PanelHome.SetActive (false);
		BgMenu.SetActive (false);
		BienShop.enabled = false;
		PanelIngame.GetComponent<TweenAlpha> ().ResetToBeginning ();
		PanelIngame.GetComponent<TweenAlpha> ().PlayForward ();
		MissionIngameTop.GetComponent<TweenAlpha> ().ResetToBeginning ();
		MissionIngameTop.GetComponent<TweenAlpha> ().PlayForward ();
		if (!MissionManager.missionmanager.BattleBoss) {
			GameControl.gamecontrol.ShowCoin ();
			RightWave.rightwave.EnemySpawn ();
			LeftWave.leftWave.EnemySpawn ();
		} else {
			RightWave.rightwave.BossSpawn ();
		}
		StartCoroutine (Timeingame ());
		BtnCoinMenu.GetComponent<Collider> ().enabled = false;
		GameControl.gamecontrol.CoroUltimate ();
		ControlVideo.controlVideo.ShowIcon (false);
	}

	void ControlX2Coin(){
		// x2Coin sets this round's multiplier from the charges left, then one charge is spent while
		// any remain; the shop shows the new count when the scene reloads.
		x2Coin.ControlSL ();
		if (Int.SLx2Coin > 0) {
			Int.SLx2Coin--;
		}
	}

	/// <summary>
	/// Every 1 s one random light is lit, and the VIP light flashes for 0.5 s of that time.
	/// DenNhapnhay must not be empty.
	/// </summary>
	IEnumerator MuacotEverynight(){
		yield return new WaitForSeconds (0.3f);
		int rd = Random.Range (0, DenNhapnhay.Length);
		foreach (GameObject den in DenNhapnhay) {
			den.SetActive (false);
		}
		DenNhapnhay [rd].SetActive (true);
		yield return new WaitForSeconds (0.2f);
		DenVip.SetActive (true);
		yield return new WaitForSeconds (0.5f);
		DenVip.SetActive (false);
		StartCoroutine (MuacotEverynight ());
	}

	public void BtnMenu(){
		PanelMenu.GetComponent<TweenAlpha> ().ResetToBeginning ();
		PanelMenu.GetComponent<TweenAlpha> ().PlayForward ();
		PanelHome.SetActive (false);
		BtnSetting ();
	}

	public void BtnFaceBook(){
		Sound.sound.ClickButton();
		GameServices.instance.Social.OpenFacebookPage();
		// The reward is granted as soon as the page is opened; the saved flag hides the button for
		// good so it can only be claimed once.
		CoinManager.coinmanger.AddCoinForPrice (200, 0.2f);
		BtnFB.SetActive (false);
		PlayerPrefs.SetInt ("fb", 1);
	}

	public void BtnInstaGram(){
		Sound.sound.ClickButton();
		GameServices.instance.Social.OpenInstaPage();
		CoinManager.coinmanger.AddCoinForPrice (200, 0.2f);
		BtnInsta.SetActive (false);
		PlayerPrefs.SetInt ("insta", 1);
	}

	public void BtnBack(){
		PanelMenu.GetComponent<TweenAlpha> ().ResetToBeginning ();
		PanelMenu.GetComponent<TweenAlpha> ().PlayReverse ();
		PanelHome.SetActive (true);
		Sound.sound.ClickButton ();
	}

	public void BtnGoal(){
		// The selected panel is reactivated inside the loop, so it stays on even after it is
		// reached in the array and switched off.
		foreach(GameObject panels in PanelinMenu){
			panels.SetActive (false);
			PanelinMenu [0].SetActive (true);
			PanelinMenu [0].GetComponent<TweenAlpha> ().ResetToBeginning ();
			PanelinMenu [0].GetComponent<TweenAlpha> ().PlayForward ();
		}
		MissionManager.missionmanager.CheckMissionComplete ();
	}

	public void BtnSetting(){
		Sound.sound.ClickButton ();
		foreach(GameObject panels in PanelinMenu){
			panels.SetActive (false);
			PanelinMenu [1].SetActive (true);
			PanelinMenu [1].GetComponent<TweenAlpha> ().ResetToBeginning ();
			PanelinMenu [1].GetComponent<TweenAlpha> ().PlayForward ();
		}
	}

	public void BtnStats(){
		foreach(GameObject panels in PanelinMenu){
			panels.SetActive (false);
			PanelinMenu [2].SetActive (true);
			PanelinMenu [2].GetComponent<TweenAlpha> ().ResetToBeginning ();
			PanelinMenu [2].GetComponent<TweenAlpha> ().PlayForward ();
		}
	}

	public void BtnCoin(){
		BtnShop ();
		BtnPurchase ();
	}

	public void BtnShop(){
		PanelShop.transform.localScale = Vector3.one;
		PanelHome.SetActive (false);
		BtnWeapon ();
	}

	public void BtnBackShop(){
		PanelShop.transform.localScale = Vector3.zero;
		PanelHome.SetActive (true);
		Sound.sound.ClickButton ();
	}

	public void BtnSpecialSkill(){
		PanelInShop [0].SetActive (false);
		PanelInShop [2].SetActive (false);
		PanelInShop [1].SetActive (true);
		PanelInShop [1].GetComponent<TweenAlpha> ().ResetToBeginning ();
		PanelInShop [1].GetComponent<TweenAlpha> ().PlayForward ();
		foreach(UISprite sprite in GachduoiShop){
			sprite.gameObject.SetActive (false);
			GachduoiShop [0].gameObject.SetActive (true);
		}
	}

	public void BtnWeapon(){
		PanelInShop [0].SetActive (false);
		PanelInShop [1].SetActive (false);
		PanelInShop [2].SetActive (true);
		PanelInShop [2].GetComponent<TweenAlpha> ().ResetToBeginning ();
		PanelInShop [2].GetComponent<TweenAlpha> ().PlayForward ();
		ChangeWeapon ();
		foreach(UISprite sprite in GachduoiShop){
			sprite.gameObject.SetActive (false);
			GachduoiShop [1].gameObject.SetActive (true);
		}
		Sound.sound.ClickButton ();
		if (PlayerPrefs.GetInt ("ChoosePlayer") == 1) {
			ChangeCharacter (false, false, false, true);
		} else {
			if (GachduoiShop [1].gameObject.activeSelf) {
				ChangeCharacter (true, false, true, false);
			} else if (GachduoiShop [2].gameObject.activeSelf) {
				ChangeCharacter (false, true, true, false);
			}
			for (int i = 0; i < WeaponShop.Count; i++) {
				if (PlayerPrefs.GetInt ("chooseWeapon") == WeaponShop [i].ID) {
					WeaponShop [i].bla ();
				}
			}
		}
	}

	public void BtnHat(){
		PanelInShop [0].SetActive (false);
		PanelInShop [1].SetActive (false);
		PanelInShop [2].SetActive (true);
		PanelInShop [2].GetComponent<TweenAlpha> ().ResetToBeginning ();
		PanelInShop [2].GetComponent<TweenAlpha> ().PlayForward ();
		ChangeHelmet ();
		foreach(UISprite sprite in GachduoiShop){
			sprite.gameObject.SetActive (false);
			GachduoiShop [2].gameObject.SetActive (true);
		}
		Sound.sound.ClickButton ();
		if (PlayerPrefs.GetInt ("ChoosePlayer") == 1) {
			ChangeCharacter (false, false, false, true);
		} else {
			if (GachduoiShop [1].gameObject.activeSelf) {
				ChangeCharacter (true, false, true, false);
			} else if (GachduoiShop [2].gameObject.activeSelf) {
				ChangeCharacter (false, true, true, false);
			}
			for (int i = 0; i < HelmetShop.Count; i++) {
				if (PlayerPrefs.GetInt ("chooseHelmet") == HelmetShop [i].ID) {
					HelmetShop [i].bla ();
				}
			}
		}
	}

	public void BtnVipAccess(){
		PanelVipAcess.SetActive (true);
		PanelVipAcess.GetComponent<TweenScale> ().ResetToBeginning ();
		PanelVipAcess.GetComponent<TweenScale> ().PlayForward ();
		Sound.sound.ClickButton ();
	}

	public void BtnBackVipAcess(){
		PanelVipAcess.SetActive (false);
		Sound.sound.ClickButton ();
	}

	public void ActiveVIP(){
		BtnBuyVip.SetActive (false);
		PlayerPrefs.SetInt ("buyVip", 1);
		PlayerPrefs.SetInt ("ChoosePlayer", 1);
		GameControl.gamecontrol.ControlCurrentChar ();
		GameControl.gamecontrol.ControlUltimateBar ();
		ChangeCharacter (false, false, false, true);
		GameControl.gamecontrol.BtnUltimateVIP.SetActive (true);
		GameControl.gamecontrol.UltimateBar.SetActive (false);
	}

	public void DeactiveVIP(){
		BtnBuyVip.SetActive (true);
		BtnBackChar.SetActive (false);
		BtnNextChar.SetActive (false);
		PlayerPrefs.SetInt ("buyVip", 0);
		PlayerPrefs.SetInt ("ChoosePlayer", 0);
		GameControl.gamecontrol.ControlCurrentChar ();
		GameControl.gamecontrol.ControlUltimateBar ();
		ChangeCharacter (true, false, true, false);
	}

	public void Termofuse(){
		Application.OpenURL (URLTermOfUse);
	}

	public void Policy(){
		Application.OpenURL (URLPrivacyPolicy);
	}

	public void BtnPurchaseVip(){
		GameServices.instance.InappPurchase.BuyProduct ("vip_bundle_599", null);
		Sound.sound.ClickButton ();
	}

	public void ChangeCharacter(bool boolweapon, bool boolhat, bool boolbutton, bool khungvip){
		GridWeapon.SetActive (boolweapon);
		GridHelmet.SetActive (boolhat);
		ButtonUnlockRandom.SetActive (boolbutton);
		ButtonWatchVideo.SetActive (boolbutton);
		KhungName.SetActive (boolbutton);
		NutWeapon.SetActive (boolweapon);
		NutHat.SetActive (boolhat);
		// The character arrows are only turned on here, never off, so for non-VIP players they
		// stay as set in Start or DeactiveVIP.
		if (PlayerPrefs.GetInt ("buyVip") == 1) {
			BtnBackChar.SetActive (true);
			BtnNextChar.SetActive (true);
		}
		KhungVip.SetActive (khungvip);
	}

	public void BtnChooseChar(){
		if (GameControl.gamecontrol.PlayerInShop [0].gameObject.activeSelf) {
			PlayerPrefs.SetInt ("ChoosePlayer", 1);
			GameControl.gamecontrol.ControlCurrentChar ();
			ChangeCharacter (false, false, false, true);
			GameControl.gamecontrol.ControlUltimateBar ();
		} else {
			PlayerPrefs.SetInt ("ChoosePlayer", 0);
			GameControl.gamecontrol.ControlUltimateBar ();
			GameControl.gamecontrol.ControlCurrentChar ();
			if (GachduoiShop [1].gameObject.activeSelf) {
				ChangeCharacter (true, false, true, false);
			} else if (GachduoiShop [2].gameObject.activeSelf) {
				ChangeCharacter (false, true, true, false);
			}
		}
		Sound.sound.ClickButton ();
	}



	public void BtnPurchase(){
		PanelInShop [1].SetActive (false);
		PanelInShop [2].SetActive (false);
		PanelInShop [0].SetActive (true);
		PanelInShop [0].GetComponent<TweenAlpha> ().ResetToBeginning ();
		PanelInShop [0].GetComponent<TweenAlpha> ().PlayForward ();
		foreach(UISprite sprite in GachduoiShop){
			sprite.gameObject.SetActive (false);
			GachduoiShop [3].gameObject.SetActive (true);
		}
		Sound.sound.ClickButton ();
	}

	public void BtnWatchVideo(){
		Sound.sound.ClickButton();
		UnityEngine.Events.UnityEvent e = new UnityEngine.Events.UnityEvent ();
		e.AddListener (DoneWatchVideo);
		GameServices.instance.Advertisement.ShowRewardedADS (e);
	}

	public void DoneWatchVideo(){
		CoinManager.coinmanger.AddCoinForPrice (100, 0.2f);
	}

	public void BtnInfo(){
		PanelDieukien.SetActive (true);
		Sound.sound.ClickButton ();
	}

	public void BtnBackDieukien(){
		PanelDieukien.SetActive (false);
		Sound.sound.ClickButton ();
	}

	public void ChangeWeapon(){
		GridHelmet.SetActive (false);
		GridWeapon.SetActive (true);
		StartCoroutine (ControlNutDo ());
	}

	public void ChangeHelmet(){
		GridHelmet.SetActive (true);
		GridWeapon.SetActive (false);
		StartCoroutine (ControlNutDo ());
	}

	public void BtnUnlockRandom(){
		if (GridWeapon.activeSelf) {
			// The button is refused when the price is above the balance. Example: price 500 with
			// 499 coins plays the no-money sound and returns.
			if (GridWeapon.transform.GetChild (0).GetComponent<UICenterOnChild> ().centeredObject.GetComponent<PriceUnlock> ().Price > PlayerPrefs.GetInt ("Coin")) {
				Sound.sound.Hettien ();
				return;
			}
			// The prize index is drawn before the animation, so the spin never decides what is
			// unlocked; it only shows shuffled entries before the drawn item is granted at the
			// end.
			int id = UnityEngine.Random.Range (0, ballItems.Count);
			StartCoroutine (showUnlockEffect (id));

			CoinManager.coinmanger.ReduceCoin (GridWeapon.transform.GetChild (0).GetComponent<UICenterOnChild> ().centeredObject.GetComponent<PriceUnlock> ().Price);
		} else {
			if (GridHelmet.transform.GetChild (0).GetComponent<UICenterOnChild> ().centeredObject.GetComponent<PriceUnlock> ().Price > PlayerPrefs.GetInt ("Coin")) {
				Sound.sound.Hettien ();
				return;
			}
			int id = UnityEngine.Random.Range (0, HatItems.Count);
			StartCoroutine(ShowRandomHats(id));
			CoinManager.coinmanger.ReduceCoin (GridHelmet.transform.GetChild (0).GetComponent<UICenterOnChild> ().centeredObject.GetComponent<PriceUnlock> ().Price);
		}
		// Both buttons stay without colliders until enableColliderBtnUnlockRandom runs half a
		// second after the spin ends, which stops a second purchase while ballItems or HatItems is
		// in use.
		ButtonUnlockRandom.GetComponent<Collider> ().enabled = false;
		ButtonWatchVideo.GetComponent<Collider> ().enabled = false;
	}

	IEnumerator ShowRandomHats(int id){
		ScrollHat.enabled = false;

		List<int> hatitemids = new List<int>();
		for (int i = 0; i < HatItems.Count; i++) {
			hatitemids.Add(i);
		}

		float waitTime = 0.12f;

		// Each of the three rounds is a shuffle that swaps position n with any index in the whole
		// list.
		int n = hatitemids.Count;
		while (n > 1) { 
			n--;  
			int k = Random.Range(0, hatitemids.Count);
			int value = hatitemids[k];
			hatitemids[k] = hatitemids[n];
			hatitemids[n] = value;  
		}

		// Each step highlights one entry and restores the one before it; with 0.12 s per step,
		// three rounds over 5 items take about 1.8 s.
		for (int i = 0; i < hatitemids.Count; i++) {
			HatItems[hatitemids[i]].Ting(false, true);
			if(i>0)
			{
				HatItems[hatitemids[i-1]].Ting(true, false);
			}
			yield return new WaitForSeconds (waitTime);
			Sound.sound.SpinRandom ();
		}

		// This restores the last highlighted entry, since the loop only restores the one before
		// the current step.
		HatItems[hatitemids[hatitemids.Count-1]].Ting(true, false);

		n = hatitemids.Count;
		while (n > 1) { 
			n--;  
			int k = Random.Range(0, hatitemids.Count);
			int value = hatitemids[k];
			hatitemids[k] = hatitemids[n];
			hatitemids[n] = value;  
		}

		for (int i = 0; i < hatitemids.Count; i++) {
			HatItems[hatitemids[i]].Ting(false, true);
			if(i>0)
			{
				HatItems[hatitemids[i-1]].Ting(true, false);
			}
			yield return new WaitForSeconds (waitTime);
			Sound.sound.SpinRandom ();
		}

		HatItems[hatitemids[hatitemids.Count-1]].Ting(true, false);

		n = hatitemids.Count;
		while (n > 1) { 
			n--;  
			int k = Random.Range(0, hatitemids.Count);
			int value = hatitemids[k];
			hatitemids[k] = hatitemids[n];
			hatitemids[n] = value;  
		}

		for (int i = 0; i < hatitemids.Count; i++) {
			HatItems[hatitemids[i]].Ting(false, true);
			if(i>0)
			{
				HatItems[hatitemids[i-1]].Ting(true, false);
			}
			yield return new WaitForSeconds (waitTime);
			Sound.sound.SpinRandom ();
		}

		HatItems[hatitemids[hatitemids.Count-1]].Ting(true, false);

		// This restores the last element of the list itself, which may differ from the last entry
		// in shuffled order.
		HatItems[HatItems.Count-1].Ting(true, false);
		// The unlock is granted only when the coroutine completes. If the shop object is disabled
		// mid-spin the coins are already spent and nothing is unlocked.
		HatItems[id].Unlocked = true;
		HatItems[id].CheckUnlock ();
		HatItems[id].ChooseItem();
		Invoke ("enableColliderBtnUnlockRandom", 0.5f);
	}

	IEnumerator showUnlockEffect(int id){

		ScrollWeapon.enabled = false;

		List<int> ballitemids = new List<int>();
		for (int i = 0; i < ballItems.Count; i++) {
			ballitemids.Add(i);
		}

		float waitTime = 0.12f;

		// This mirrors ShowRandomHats for the weapon list; see the notes there on the shuffle and
		// timing.
		int n = ballitemids.Count;
		while (n > 1) { 
			n--;  
			int k = Random.Range(0, ballitemids.Count);
			int value = ballitemids[k];
			ballitemids[k] = ballitemids[n];
			ballitemids[n] = value;  
		}

		for (int i = 0; i < ballitemids.Count; i++) {
			ballItems[ballitemids[i]].Ting(false, true);
			if(i>0)
			{
				ballItems[ballitemids[i-1]].Ting(true, false);
			}
			yield return new WaitForSeconds (waitTime);
			Sound.sound.SpinRandom ();
		}

		ballItems[ballitemids[ballitemids.Count-1]].Ting(true, false);

		n = ballitemids.Count;
		while (n > 1) { 
			n--;  
			int k = Random.Range(0, ballitemids.Count);
			int value = ballitemids[k];
			ballitemids[k] = ballitemids[n];
			ballitemids[n] = value;  
		}

		for (int i = 0; i < ballitemids.Count; i++) {
			ballItems[ballitemids[i]].Ting(false, true);
			if(i>0)
			{
				ballItems[ballitemids[i-1]].Ting(true, false);
			}
			yield return new WaitForSeconds (waitTime);
			Sound.sound.SpinRandom ();
		}

		ballItems[ballitemids[ballitemids.Count-1]].Ting(true, false);

		n = ballitemids.Count;
		while (n > 1) { 
			n--;  
			int k = Random.Range(0, ballitemids.Count);
			int value = ballitemids[k];
			ballitemids[k] = ballitemids[n];
			ballitemids[n] = value;  
		}

		for (int i = 0; i < ballitemids.Count; i++) {
			ballItems[ballitemids[i]].Ting(false, true);
			if(i>0)
			{
				ballItems[ballitemids[i-1]].Ting(true, false);
			}
			yield return new WaitForSeconds (waitTime);
			Sound.sound.SpinRandom ();
		}

		ballItems[ballitemids[ballitemids.Count-1]].Ting(true, false);

		ballItems[ballItems.Count-1].Ting(true, false);
		ballItems[id].Unlocked = true;
		ballItems[id].CheckUnlock ();
		ballItems[id].ChooseItem();
		Invoke ("enableColliderBtnUnlockRandom", 0.5f);
	}

	void enableColliderBtnUnlockRandom(){
		ButtonUnlockRandom.GetComponent<Collider> ().enabled = true;
		ButtonWatchVideo.GetComponent<Collider> ().enabled = true;
		ScrollWeapon.enabled = true;
		ScrollHat.enabled = true;
	}

	public void BtnSettingIngame(){
		PanelSettingIngame.GetComponent<TweenAlpha> ().ResetToBeginning ();
		PanelSettingIngame.GetComponent<TweenAlpha> ().PlayForward ();
		// Pausing sets timeScale to 0, which also halts the WaitForSeconds coroutines above until
		// BtnResume sets it back to 1.
		Time.timeScale = 0;
		Sound.sound.ClickButton ();
	}

	public void BtnResume(){
		PanelSettingIngame.GetComponent<TweenAlpha> ().ResetToBeginning ();
		PanelSettingIngame.GetComponent<TweenAlpha> ().PlayReverse ();
		Time.timeScale = 1;
		Sound.sound.ClickButton ();
	}

	public void DoneOpenGift(){
		OpenGift.SetActive (false);
		// The index is kept in RewardCoin so BtnClaimTrathuong pays the same amount shown in the
		// label.
		RewardCoin = Random.Range (0, CoinReward.Length);
		LabelTrathuong.text = MultiLanguage.multiLanguage.Yougain.text + " " + CoinReward [RewardCoin].ToString () + " " + MultiLanguage.multiLanguage.Coins;
		LuckySpinUI.IDtrathuong = 1;
		PanelTraThuong.SetActive (true);
		PanelTraThuong.GetComponent<TweenScale> ().ResetToBeginning ();
		PanelTraThuong.GetComponent<TweenScale> ().PlayForward ();
	}

	public void BtnOpenGift(){
		Sound.sound.ClickButton();
		UnityEngine.Events.UnityEvent e = new UnityEngine.Events.UnityEvent ();
		e.AddListener (DoneOpenGift);
		GameServices.instance.Advertisement.ShowRewardedADS (e);
	}

	public void BtnClaimTrathuong(){
		// IDtrathuong says what the panel shows: 1 a gift's coins, 5 the boss's 400, 2 an item
		// that is already granted.
		if (LuckySpinUI.IDtrathuong == 1) {
			CoinManager.coinmanger.AddCoinForPrice (CoinReward[RewardCoin], 1);
		} else if (LuckySpinUI.IDtrathuong == 5) {
			CoinManager.coinmanger.AddCoinForPrice (400, 1);
		}
		PanelTraThuong.SetActive (false);
		Sound.sound.ClickButton ();
	}

	public void BtnSoundOn(){
		soundOn = true;
		NutSound.transform.GetChild (0).gameObject.SetActive (true);
		NutSound.transform.GetChild (1).gameObject.SetActive (false);
		Sound.SoundOff = false;
		PlayerPrefs.SetInt ("sound", 0);
	}

	public void BtnSoundOff(){
		soundOn = false;
		NutSound.transform.GetChild (0).gameObject.SetActive (false);
		NutSound.transform.GetChild (1).gameObject.SetActive (true);
		Sound.SoundOff = true;
		PlayerPrefs.SetInt ("sound", 1);
	}

	public void BtnMusicOn(){
		musicOn = true;
		NutMusic.transform.GetChild (0).gameObject.SetActive (true);
		NutMusic.transform.GetChild (1).gameObject.SetActive (false);
		Music.MusicOff = false;
		PlayerPrefs.SetInt ("music", 0);
	}

	public void BtnMusicOff(){
		musicOn = false;
		NutMusic.transform.GetChild (0).gameObject.SetActive (false);
		NutMusic.transform.GetChild (1).gameObject.SetActive (true);
		Music.MusicOff = true;
		PlayerPrefs.SetInt ("music", 1);
	}

	public void BtnNext(){
		// Only two languages, 0 and 1, are cycled here. A stored value outside that range is still
		// written back unchanged, but the country flags are only switched when the value is at
		// most 1.
		if (idLanguage <= 1) {
			idLanguage++;
			if (idLanguage > 1) {
				idLanguage = 0;
			}
			foreach (Transform country in Country.transform) {
				if (country.name == idLanguage.ToString ()) {
					country.gameObject.SetActive (true);
				} else {
					country.gameObject.SetActive (false);
				}
			}
		}
		PlayerPrefs.SetInt ("Language", idLanguage);
		PlayerPrefs.Save ();
		MultiLanguage.multiLanguage.ChangeLanguage ();
		MissionManager.missionmanager.ChangeLanguage ();
		MissionManager.missionmanager.CheckLevelMission ();
		Sound.sound.ClickButton ();
	}

	public void BtnPrevious(){
		// The flags are matched by child name, not by index, so each child under Country must be
		// named "0" or "1". Start, by contrast, picks the flag by child index.
		if (idLanguage >= 0) {
			idLanguage--;
			if (idLanguage < 0) {
				idLanguage = 1;
			}
			foreach (Transform country in Country.transform) {
				if (country.name == idLanguage.ToString ()) {
					country.gameObject.SetActive (true);
				} else {
					country.gameObject.SetActive (false);
				}
			}	
		}
		PlayerPrefs.SetInt ("Language", idLanguage);
		PlayerPrefs.Save ();
		MultiLanguage.multiLanguage.ChangeLanguage ();
		MissionManager.missionmanager.ChangeLanguage ();
		MissionManager.missionmanager.CheckLevelMission ();
		Sound.sound.ClickButton ();
	}

	/// <summary>
	/// Unlocks are stored as a dash-joined id list, for example "0-3-5". The default "0" makes id 0
	/// always count as unlocked, and a non-numeric entry makes int.Parse throw.
	/// </summary>
	public List<int> PrefabWeaponUnlocks{
		get{
			List<int> list = new List<int> ();
			string[] str = PlayerPrefs.GetString ("weaponunlock", "0").Split (new char[]{ '-' });
			foreach (string s in str) {
				list.Add (int.Parse (s));
			}
			return list;
		}
		set{
			string[] str = new string[value.Count];
			for (int i = 0; i < str.Length; i++) {
				str [i] = value [i] + string.Empty;
			}
			PlayerPrefs.SetString ("weaponunlock", string.Join ("-", str));
		}
	}

	public void AddPrefabWeaponUnlocks(int prefabID){
		// Each check and update reads and parses PlayerPrefs again; the result is a new list, so
		// the list must be assigned back to persist it.
		if (!PrefabWeaponUnlocks.Contains (prefabID)) {
			List<int> list = PrefabWeaponUnlocks;
			list.Add (prefabID);
			PrefabWeaponUnlocks = list;
			// unlock mission weapon
			MissionManager.missionmanager.UnlockItem(1);
		}
	}

	public List<int> PrefabHelmetUnlocks{
		get{
			List<int> list = new List<int> ();
			string[] str = PlayerPrefs.GetString ("helmetunlock", "0").Split (new char[]{ '-' });
			foreach (string s in str) {
				list.Add (int.Parse (s));
			}
			return list;
		}
		set{
			string[] str = new string[value.Count];
			for (int i = 0; i < str.Length; i++) {
				str [i] = value [i] + string.Empty;
			}
			PlayerPrefs.SetString ("helmetunlock", string.Join ("-", str));
		}
	}

	public void AddPrefabHelmetUnlocks(int prefabID){
		if (!PrefabHelmetUnlocks.Contains (prefabID)) {
			List<int> list = PrefabHelmetUnlocks;
			list.Add (prefabID);
			PrefabHelmetUnlocks = list;
			// unlock mission helmet
			MissionManager.missionmanager.UnlockItem(2);
		}
	}

	public static string ChangeSlot{
		// The default "1:1" is used until a value is saved under "changeSlot".
		get{ return PlayerPrefs.GetString ("changeSlot", "1:1"); }
		set{ PlayerPrefs.SetString ("changeSlot", value); }
	}

	public static int ChangeSlotHelmet{
		get{ return PlayerPrefs.GetInt ("changeHelmet"); }
		set{ PlayerPrefs.SetInt ("changeHelmet", value); }
	}

	public void GridWeaponCenterOnchild(Transform t){
		GridWeapon.transform.GetChild (0).GetComponent<UICenterOnChild> ().CenterOn (t);
	}

	/// <summary>
	/// This polls every 0.1 s while the weapon/hat page is open, because the centered grid item
	/// changes as the player scrolls and the price, name and buttons must follow it. It stops
	/// rescheduling once PanelInShop[2] is inactive.
	/// </summary>
	IEnumerator ControlNutDo(){
		yield return new WaitForSeconds (0.1f);
		// The shop is hidden by scale zero rather than deactivation, so scale is the open check
		// here.
		if (PanelShop.transform.localScale == Vector3.one) {
			if (GridWeapon.activeSelf) {
				NutWeapon.SetActive (true);
				NutHat.SetActive (false);
				CenterWeapon = GridWeapon.transform.GetChild (0).GetComponent<UICenterOnChild> ().centeredObject;
				foreach (GameObject nut in GridNutdoWeapon) {
					nut.SetActive (false);
					if (nut.name == CenterWeapon.name) {
						nut.SetActive (true);
						switch (nut.name) {
						case "1":
							LabelWeaponName.text = MultiLanguage.multiLanguage.Shield;
							break;
						case "2":
							LabelWeaponName.text = MultiLanguage.multiLanguage.LongAxe;
							break;
						case "3":
							LabelWeaponName.text = MultiLanguage.multiLanguage.LongBlade;
							break;
						case "4":
							LabelWeaponName.text = MultiLanguage.multiLanguage.Knife;
							break;
						case "5":
							LabelWeaponName.text = MultiLanguage.multiLanguage.Axe;
							break;
						case "6":
							LabelWeaponName.text = MultiLanguage.multiLanguage.LongStick;
							break;
						}
					}
				}
				LabelPriceUnlock.text = CenterWeapon.GetComponent<PriceUnlock> ().Price.ToString ();
				// The random pool is rebuilt from the centered group's children that are still
				// locked; when none are left, the unlock buttons are hidden.
				ballItems.Clear ();
				for (int i = 0; i < CenterWeapon.transform.childCount; i++) {
					if (!ballItems.Contains (CenterWeapon.transform.GetChild (i).GetComponent<WeaponChoose> ()) &&
					   !CenterWeapon.transform.GetChild (i).GetComponent<WeaponChoose> ().Unlocked) {
						ballItems.Add (CenterWeapon.transform.GetChild (i).GetComponent<WeaponChoose> ());
					}
				}
				if (CenterWeapon.GetComponent<PriceUnlock> ().Price > 0 && ballItems.Count > 0) {
					ButtonUnlockRandom.SetActive (true);
					ButtonWatchVideo.SetActive (true);
				} else {
					ButtonUnlockRandom.SetActive (false);
					ButtonWatchVideo.SetActive (false);
				}
			} else if (GridHelmet.activeSelf) {
				NutWeapon.SetActive (false);
				NutHat.SetActive (true);
				LabelWeaponName.text = MultiLanguage.multiLanguage.Hat;
				CenterHat = GridHelmet.transform.GetChild (0).GetComponent<UICenterOnChild> ().centeredObject;
				foreach (GameObject nut in GridNutdoHelmet) {
					nut.SetActive (false);
					if (nut.name == CenterHat.name) {
						nut.SetActive (true);
					}
				}
				LabelPriceUnlock.text = CenterHat.GetComponent<PriceUnlock> ().Price.ToString ();
				HatItems.Clear ();
				// This early activation is overridden a few lines below when no locked hats
				// remain.
				if (CenterHat.GetComponent<PriceUnlock> ().Price > 0) {
					ButtonUnlockRandom.SetActive (true);
				}
				for (int i = 0; i < CenterHat.transform.childCount; i++) {
					if (!HatItems.Contains (CenterHat.transform.GetChild (i).GetComponent<HelmetChoose> ()) && 
						!CenterHat.transform.GetChild(i).GetComponent<HelmetChoose>().Unlocked) {
						HatItems.Add (CenterHat.transform.GetChild (i).GetComponent<HelmetChoose> ());
					}
				}
				if (CenterHat.GetComponent<PriceUnlock> ().Price > 0 && HatItems.Count > 0) {
					ButtonUnlockRandom.SetActive (true);
					ButtonWatchVideo.SetActive (true);
				} else {
					ButtonUnlockRandom.SetActive (false);
					ButtonWatchVideo.SetActive (false);
				}
			}
		}
		if (PanelInShop [2].activeSelf) {
			StartCoroutine (ControlNutDo ());
		}
	}

}
