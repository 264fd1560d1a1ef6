/*
 * Drives the menu around a run through the Play host: each test resets the save with Play.Start,
 * optionally seeding PlayerPrefs first, presses buttons by name with Play.Run or Expect, then
 * checks the balance, the saved prefs and which objects are shown. Random draws are steered by
 * swapping EngineHost.Random for Rolls, which answers from a queue, or Draws, which counts draws
 * over a given range. Paid turns the store's Paid flag on only for the purchase it wraps. Stamp
 * and StartOnDay fake a daily-bonus history relative to today, and Relaunch rebuilds the host over
 * the same prefs to check what was kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using Xunit;

/// <summary>The menu around the run: daily bonus, shop, store, rewards, settings and navigation.</summary>
public class ShopTests
{
    /// <summary>
    /// M and Coins read the singletons on every access, so they follow each Play.Start and
    /// Relaunch.
    /// </summary>
    static MenuControl M
    {
        get { return MenuControl.menucontrol; }
    }

    static int Coins
    {
        get { return CoinManager.coinmanger.Coin; }
    }

    // "d:m:yyyy:count" for the date daysAgo days before today, as DataManager stamps a claim.
    static string Stamp(int daysAgo, int count)
    {
        DateTime d = DateTime.Now.Date.AddDays(-daysAgo);
        return d.Day + ":" + d.Month + ":" + d.Year + ":" + count;
    }

    // A player who claimed days 1..claimed, the last one yesterday; rolls force the next draws.
    static void StartOnDay(int claimed, params int[] rolls)
    {
        // today holds the last claimed day, the stamp dates that claim yesterday so the panel
        // opens, and daily lists 0 through claimed; claimed 2 gives "0-1-2".
        Play.Start(() =>
        {
            PlayerPrefs.SetInt("today", claimed);
            PlayerPrefs.SetString("DailyBonus", Stamp(1, claimed));
            PlayerPrefs.SetString("daily", string.Join("-", Enumerable.Range(0, claimed + 1)));
        });
        // Rolls is set after loading, so it steers the draws of later commands, such as the item a
        // milestone claim grants, and not those made while loading.
        EngineHost.Random = new Rolls(rolls);
    }

    static void Expect(string command, params string[] lines)
    {
        // Each expected line only has to appear somewhere in the output, in any order; Play.Run
        // already fails on engine errors and refused buttons.
        List<string> seen = Play.Run(command);
        foreach (string line in lines)
            Assert.Contains(line, seen);
    }

    static WeaponChoose Weapon(int id)
    {
        // Find gives null when no shop item has the id.
        return M.WeaponShop.Find(w => w.ID == id);
    }

    static HelmetChoose Helmet(int id)
    {
        return M.HelmetShop.Find(h => h.ID == id);
    }

    static int[] UnlockedWeapons()
    {
        // The ids are sorted so the checks don't depend on the shop's order.
        return M.WeaponShop.Where(w => w.Unlocked).Select(w => w.ID).OrderBy(i => i).ToArray();
    }

    static int[] UnlockedHelmets()
    {
        return M.HelmetShop.Where(h => h.Unlocked).Select(h => h.ID).OrderBy(i => i).ToArray();
    }

    static void Paid(Action purchase)
    {
        // The flag is reset in finally, so a throwing purchase can't leave later commands paid.
        GameServices.instance.InappPurchase.Paid = true;
        try
        {
            purchase();
        }
        finally
        {
            GameServices.instance.InappPurchase.Paid = false;
        }
    }

    /// <summary>Counts the Random.Range(int) draws with the given exclusive maximum.</summary>
    class Draws : System.Random
    {
        /// <summary>
        /// Draws with any other maximum still run but aren't counted, and every answer comes from
        /// the seeded base, so the game plays as usual.
        /// </summary>
        readonly int max;
        public int Count;

        public Draws(int max) : base(1)
        {
            this.max = max;
        }

        public override int Next(int min, int max)
        {
            // The parameter shadows the field, hence this.max.
            if (max == this.max)
                Count++;
            return base.Next(min, max);
        }
    }

    // Job 12
    [Fact]
    public void DailyBonusOpensOnANewDayAndClaimsCoinsOrDoubleThroughTheAd()
    {
        // A fresh install opens the daily panel at day 1; claiming pays 100 and marks tile 0, and
        // the panel closes within a second.
        Play.Start();
        DataManager data = DataManager.Data;
        Assert.True(data.PanelDailyBonus.activeSelf);
        Assert.Equal("TODAY", data.listDailyItem[0].LabelDay.text);
        Play.Run("DataManager ClaimDaily");
        Assert.Equal(100, Coins);
        Assert.True(data.listDailyItem[0].TabClaimed.activeSelf);
        Expect("wait 1", "PanelDailyBonus closed");

        // One day claimed yesterday makes tile 1 today; the doubled claim goes through a rewarded
        // ad and leaves 300 coins in memory and in the save, with today moved to 2.
        StartOnDay(1);
        Assert.Equal("TODAY", DataManager.Data.listDailyItem[1].LabelDay.text);
        Expect("DataManager ClaimDailyX2", "Ads: rewarded video watched");
        Assert.Equal(300, Coins);
        Assert.Equal(300, PlayerPrefs.GetInt("Coin"));
        Assert.Equal(2, PlayerPrefs.GetInt("today"));
    }

    // Job 13
    [Fact]
    public void WorkshopUpgradeRaisesTheLevelForTheShownPrice()
    {
        Play.Start(() => PlayerPrefs.SetInt("Coin", 1000));
        Play.Run("MenuControl BtnShop", "MenuControl BtnSpecialSkill");
        BuyItem upgrade = GameObject.Find("Upgrade1").GetComponent<BuyItem>();
        // The shown price is the amount charged: 1000 - 750 leaves 250, level 1 is saved and the
        // level bar grows to 51 wide.
        Assert.Equal("750", upgrade.lblPrice.text);
        Expect("Upgrade1 Buyitem", "Price: 1000");
        Assert.Equal(250, Coins);
        Assert.Equal(250, PlayerPrefs.GetInt("Coin"));
        Assert.Equal(1, PlayerPrefs.GetInt("lvupgrade1"));
        Assert.Equal(51, upgrade.Nutlv.width);
    }

    // Job 14
    [Fact]
    public void UnlockedHelmetIsChosenAndWornWhileALockedOneIsIgnored()
    {
        // helmetunlock "0-2" unlocks helmets 0 and 2; choosing locked helmet 3 leaves the saved
        // choice at 0.
        Play.Start(() => PlayerPrefs.SetString("helmetunlock", "0-2"));
        Play.Run("MenuControl BtnShop");
        Expect("MenuControl BtnHat", "WeaponName: Hat", "PriceUnlock: 400");
        Expect("Helmet5 bla", "PriceUnlock: 800");
        Play.Run("Helmet3 ChooseItem");
        Assert.Equal(0, PlayerPrefs.GetInt("chooseHelmet"));
        Play.Run("Helmet2 ChooseItem");
        Assert.Equal(2, PlayerPrefs.GetInt("chooseHelmet"));
        Assert.True(Helmet(2).Equip.activeSelf);
        Assert.False(Helmet(0).Equip.activeSelf);
        // Helmet 2 maps to slot 52 and attachment helmet_52; the milestone test shows helmet 3 as
        // helmet_53.
        Assert.Equal(52, MenuControl.ChangeSlotHelmet);
        Assert.Equal("helmet_52", Play.Game.Player[0].GetComponent<SkeletonAnimation>().skeleton.GetAttachment("helmet"));
    }

    // Job 15
    [Fact]
    public void WeaponNameFollowsTheCentredGroupAndAnUnlockedWeaponIsEquipped()
    {
        // Centring a weapon with bla shows its group's name and unlock price.
        Play.Start(() => PlayerPrefs.SetString("weaponunlock", "0-7"));
        Expect("MenuControl BtnShop", "WeaponName: Shield", "PriceUnlock: 0");
        Expect("Weapon7 bla", "WeaponName: Long Blade", "PriceUnlock: 1000");
        Expect("Weapon16 bla", "WeaponName: Long Stick", "PriceUnlock: 1750");
        Play.Run("Weapon7 ChooseItem");
        Assert.Equal(7, PlayerPrefs.GetInt("chooseWeapon"));
        // ChangeSlot reads 3:7 for weapon 7, and the player's IDtype takes the 3.
        Assert.Equal("3:7", MenuControl.ChangeSlot);
        Assert.Equal(3, Play.Game.Player[0].IDtype);
        Assert.True(Weapon(7).Equip.activeSelf);
        Assert.False(Weapon(0).Equip.activeSelf);
    }

    // Job 16
    [Fact]
    public void RandomUnlockChargesTheGroupPriceSpinsAndGrantsTheDrawnWeapon()
    {
        Play.Start(() => PlayerPrefs.SetInt("Coin", 1000));
        Play.Run("MenuControl BtnShop");
        // Weapon 4's group costs 750 and shows the random-unlock button.
        Expect("Weapon4 bla", "PriceUnlock: 750");
        Assert.True(M.ButtonUnlockRandom.activeSelf);
        // Roll 1 makes the spin land on weapon 4; the fee is charged when the spin starts and the
        // unlock follows 2 s later.
        EngineHost.Random = new Rolls(1);
        Play.Run("MenuControl BtnUnlockRandom");
        Assert.Equal(250, Coins);
        Play.Run("wait 2");
        Assert.Equal(new[] { 0, 4 }, UnlockedWeapons());
        Assert.Equal("0-4", PlayerPrefs.GetString("weaponunlock"));
        Assert.Equal(4, PlayerPrefs.GetInt("chooseWeapon"));
        Assert.True(Weapon(4).Equip.activeSelf);
    }

    // Job 17
    [Fact]
    public void WatchingTheVideoPaysOneHundred()
    {
        Play.Start();
        Play.Run("MenuControl BtnShop", "Weapon4 bla");
        // The video button pays 100, both to the counter and to the save.
        Assert.True(M.ButtonWatchVideo.activeSelf);
        Expect("MenuControl BtnWatchVideo", "Ads: rewarded video watched");
        Assert.Equal(100, Coins);
        Assert.Equal(100, PlayerPrefs.GetInt("Coin"));
    }

    // Job 18
    [Fact]
    public void GiftOpensTheRewardPanelAndTheClaimPaysIt()
    {
        Play.Start();
        // Roll 2 makes the gift a 150-coin reward; the panel shows it and the gift button hides,
        // but coins only change on the claim.
        EngineHost.Random = new Rolls(2);
        Expect("MenuControl BtnOpenGift", "Ads: rewarded video watched", "PanelTraThuong opened", "Reward: You gain 150 Coins");
        Assert.False(M.OpenGift.activeSelf);
        Assert.Equal(0, Coins);
        Expect("MenuControl BtnClaimTrathuong", "PanelTraThuong closed");
        Assert.Equal(150, Coins);
    }

    // Job 19, unpaid
    [Fact]
    public void UnpaidPurchasesGrantNothing()
    {
        Play.Start();
        Expect("MenuControl BtnCoin", "PanelPurchase opened");
        // Without Paid every pack fails and prints that it did not complete: no coins, no
        // double-coin uses, the remove-ads pack stays, and the VIP purchase changes neither the
        // pref nor the player.
        Expect("Pack16000 Addcoin", "Store: purchase of gamecoin_1999_16000 did not complete (unpaid)");
        Play.Run("PackX2Coin Addcoin", "PackRemoveAds Addcoin", "MenuControl BtnPurchaseVip");
        Assert.Equal(0, Coins);
        Assert.Equal(0, Int.SLx2Coin);
        Assert.Equal(1, Play.Game.xCoin);
        Assert.NotNull(GameObject.Find("PackRemoveAds"));
        Assert.Equal(0, PlayerPrefs.GetInt("buyVip"));
        Assert.Same(Play.Game.Player[0], Play.Game.CurrentPlayer);
    }

    // Job 19, paid
    [Fact]
    public void PaidPacksAddCoinsDoubleCoinUsesAndRemoveAds()
    {
        Play.Start();
        Play.Run("MenuControl BtnCoin");
        List<string> seen = null;
        // All three packs are bought inside one Paid call.
        Paid(() => seen = Play.Run("Pack700 Addcoin", "PackX2Coin Addcoin", "PackRemoveAds Addcoin"));
        Assert.Contains("Store: purchase of gamecoin_099_700 completed", seen);
        // The double-coin pack gives ten uses and sets xCoin to 2 at once; the remove-ads object
        // is destroyed and PremiumPack saved as 1.
        Assert.Contains("Amount: x10", seen);
        Assert.Equal(700, Coins);
        Assert.Equal(700, PlayerPrefs.GetInt("Coin"));
        Assert.Equal(2, Play.Game.xCoin);
        Assert.Null(GameObject.Find("PackRemoveAds"));
        Assert.Equal(1, PlayerPrefs.GetInt("PremiumPack"));
        // Starting a run spends one of the ten uses, leaving 9 at xCoin 2.
        Play.Run("MenuControl BtnBackShop", "MenuControl GameStart");
        Assert.Equal(9, Int.SLx2Coin);
        Assert.Equal(2, Play.Game.xCoin);
    }

    // Rule: the run that spends the last double-coin use plays at x2, the next at x1.
    [Fact]
    public void TheLastDoubleCoinUsePlaysAtX2()
    {
        // A single saved use is spent by this run, which still plays at x2; after relaunch the
        // label shows x0 and the next run is at x1.
        Play.Start(() => PlayerPrefs.SetInt("Soluong", 1));
        Play.Run("MenuControl GameStart");
        Assert.Equal(2, Play.Game.xCoin);
        Assert.Equal(0, Int.SLx2Coin);
        Play.Relaunch();
        Assert.Equal("x0", M.x2Coin.LabelSL.text);
        Play.Run("MenuControl GameStart");
        Assert.Equal(1, Play.Game.xCoin);
    }

    // Job 20
    [Fact]
    public void VipPurchaseSwitchesCharactersUntilDeactivated()
    {
        Play.Start();
        GameControl game = Play.Game;
        Play.Run("MenuControl BtnShop");
        // A paid VIP purchase saves buyVip, switches to Player[1], sets bonusPlayerVip to 2, swaps
        // the ultimate bar for the VIP button and hides the buy button.
        Paid(() => Expect("MenuControl BtnPurchaseVip", "Store: purchase of vip_bundle_599 completed"));
        Assert.Equal(1, PlayerPrefs.GetInt("buyVip"));
        Assert.Same(game.Player[1], game.CurrentPlayer);
        Assert.True(game.PlayerInShop[1].gameObject.activeSelf);
        Assert.Equal(2, game.bonusPlayerVip);
        Assert.True(game.BtnUltimateVIP.activeSelf);
        Assert.False(game.UltimateBar.activeSelf);
        Assert.False(M.BtnBuyVip.activeSelf);

        // BtnChooseChar toggles between the two characters; the standard one brings back the
        // ultimate bar and the weapon grid, and the choice is saved as ChoosePlayer.
        Play.Run("MenuControl BtnChooseChar");
        Assert.Same(game.Player[0], game.CurrentPlayer);
        Assert.True(game.UltimateBar.activeSelf);
        Assert.True(M.GridWeapon.activeSelf);
        Play.Run("MenuControl BtnChooseChar");
        Assert.Same(game.Player[1], game.CurrentPlayer);
        Assert.Equal(1, PlayerPrefs.GetInt("ChoosePlayer"));

        // As the store's wrapper would: no button calls it.
        MenuControl.menucontrol.DeactiveVIP();
        // Deactivation undoes the purchase: standard character, buy button back, character arrows
        // hidden, ultimate bar back and bonus back to 1.
        Assert.Equal(0, PlayerPrefs.GetInt("buyVip"));
        Assert.Same(game.Player[0], game.CurrentPlayer);
        Assert.True(M.BtnBuyVip.activeSelf);
        Assert.False(M.BtnNextChar.activeSelf || M.BtnBackChar.activeSelf);
        Assert.True(game.UltimateBar.activeSelf && !game.BtnUltimateVIP.activeSelf);
        Assert.Equal(1, game.bonusPlayerVip);
    }

    // Job 21: sound and music
    [Fact]
    public void SoundAndMusicSwitchesAreObeyedAndKept()
    {
        Play.Start();
        Play.Run("MenuControl BtnMenu", "MenuControl BtnSoundOff", "MenuControl BtnMusicOff");
        Assert.False(Music.music.Audio.isPlaying);
        // Clearing the clip before pressing a button shows that no button sound is set while sound
        // is off.
        Sound.sound.Audio.clip = null;
        Play.Run("MenuControl BtnSetting");
        Assert.Null(Sound.sound.Audio.clip);

        // The off state survives a relaunch: the second child of each switch stays shown and the
        // music stays silent.
        Play.Relaunch();
        Assert.True(Sound.SoundOff);
        Assert.True(M.NutSound.transform.GetChild(1).gameObject.activeSelf);
        Assert.True(M.NutMusic.transform.GetChild(1).gameObject.activeSelf);
        Assert.False(Music.music.Audio.isPlaying);

        // Turning both on sets the button clip on the next press, starts the music and saves sound
        // as 0.
        Play.Run("MenuControl BtnMenu", "MenuControl BtnSoundOn", "MenuControl BtnMusicOn", "MenuControl BtnSetting");
        Assert.Same(Sound.sound.ClipButton, Sound.sound.Audio.clip);
        Assert.True(Music.music.Audio.isPlaying);
        Assert.Equal(0, PlayerPrefs.GetInt("sound"));
    }

    // Job 21: language
    [Fact]
    public void LanguageSwitchTranslatesNamesMissionsAndLevel()
    {
        Play.Start();
        // BtnNext in the menu switches to language 1 and shows the second flag; BtnPrevious later
        // switches back to 0 and restores the English labels.
        Play.Run("MenuControl BtnMenu", "MenuControl BtnNext");
        Assert.Equal(1, PlayerPrefs.GetInt("Language"));
        Assert.True(M.Country.transform.GetChild(1).gameObject.activeSelf);
        Assert.False(M.Country.transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal("Bạn nhận được", MultiLanguage.multiLanguage.Yougain.text);
        Expect("MenuControl BtnGoal", "Level: CẤP ĐỘ 1", "Task1: Hạ 15 kẻ địch");
        Play.Run("MenuControl BtnBack");
        Expect("MenuControl BtnShop", "WeaponName: Khiên");

        Play.Run("MenuControl BtnBackShop", "MenuControl BtnMenu", "MenuControl BtnPrevious");
        Assert.Equal(0, PlayerPrefs.GetInt("Language"));
        Assert.Equal("LEVEL 1", MissionManager.missionmanager.LabelLevel.text);
        Assert.Equal("Kill 15 enemies", MissionManager.missionmanager.mission[0].LabelText.text);
        Assert.Equal("You gain", MultiLanguage.multiLanguage.Yougain.text);
    }

    // Job 21: pause and resume
    [Fact]
    public void PauseStopsTheRunUntilResume()
    {
        Play.Start();
        Play.Run("MenuControl GameStart");
        Expect("wait 1", "Time: 1");
        // Opening the in-game settings sets timeScale to 0, so two seconds pass without the clock
        // printing; after resume, one second brings the clock from 1 to 2.
        List<string> seen = Play.Run("MenuControl BtnSettingIngame", "wait 2");
        Assert.Contains("PanelSettingIngame opened", seen);
        Assert.DoesNotContain("Time: 2", seen);
        Assert.Equal(0f, Time.timeScale);
        seen = Play.Run("MenuControl BtnResume", "wait 1");
        Assert.Contains("PanelSettingIngame closed", seen);
        Assert.Contains("Time: 2", seen);
        Assert.Equal(1f, Time.timeScale);
    }

    // Job 21: terms, privacy, reset
    [Fact]
    public void TermsAndPrivacyOpenTheirPagesAndResetDataClearsTheSave()
    {
        // A claim stamped today keeps the daily panel closed at launch.
        Play.Start(() =>
        {
            PlayerPrefs.SetInt("Coin", 900);
            PlayerPrefs.SetInt("today", 1);
            PlayerPrefs.SetString("DailyBonus", Stamp(0, 1));
        });
        Assert.False(DataManager.Data.PanelDailyBonus.activeSelf);
        Play.Run("MenuControl BtnMenu");
        Assert.DoesNotContain("PanelMenu closed", Play.Run("key A", "key F")); // editor keys only
        Assert.Equal(900, PlayerPrefs.GetInt("Coin"));
        // The two link buttons print the page each one opens.
        Expect("MenuControl Termofuse", "OpenURL http://studio.example/terms-of-service/");
        Expect("MenuControl Policy", "OpenURL http://studio.example/privacy-policy/");
        // Resetting data prints a zero balance and deletes the saved Coin key, so GetInt falls
        // back to -1, and the daily panel opens again at day 1.
        Expect("GameControl ResetData", "Coins: 0");
        Assert.Equal(0, Coins);
        Assert.Equal(-1, PlayerPrefs.GetInt("Coin", -1));
        Assert.True(DataManager.Data.PanelDailyBonus.activeSelf);
        Assert.Equal("TODAY", DataManager.Data.listDailyItem[0].LabelDay.text);
    }

    // Job 22
    [Fact]
    public void MenuAndShopButtonsOpenTheirPanels()
    {
        Play.Start();
        // Each press prints which panels opened and closed; only the lines named here are
        // required.
        Expect("MenuControl BtnMenu", "PanelMenu opened", "PanelSetting opened", "PanelHome closed");
        Expect("MenuControl BtnGoal", "PanelGoal opened", "PanelSetting closed");
        Expect("MenuControl BtnStats", "PanelStats opened", "PanelGoal closed");
        Expect("MenuControl BtnBack", "PanelHome opened", "PanelMenu closed");
        Expect("MenuControl BtnShop", "PanelShop opened", "PanelItems opened", "PanelHome closed");
        Expect("MenuControl BtnSpecialSkill", "PanelWorkshop opened", "PanelItems closed");
        Expect("MenuControl BtnPurchase", "PanelPurchase opened", "PanelWorkshop closed");
        Expect("MenuControl BtnHat", "PanelItems opened", "PanelPurchase closed");
        Assert.True(M.GridHelmet.activeSelf);
        Expect("MenuControl BtnWeapon", "WeaponName: Shield");
        Assert.True(M.GridWeapon.activeSelf);
        Assert.False(M.GridHelmet.activeSelf);
        Expect("MenuControl BtnBackShop", "PanelShop closed", "PanelHome opened");
        Expect("MenuControl BtnCoin", "PanelShop opened", "PanelPurchase opened");
        Expect("MenuControl BtnVipAccess", "PanelVipAcess opened");
        Expect("MenuControl BtnBackVipAcess", "PanelVipAcess closed");
        Expect("MenuControl BtnInfo", "PanelDieukien opened");
        Expect("MenuControl BtnBackDieukien", "PanelDieukien closed");
    }

    // Job 23
    [Fact]
    public void FacebookAndInstagramPayTwoHundredOnce()
    {
        Play.Start();
        // Each social button pays 200 once and removes itself: 400 in total, and after relaunch
        // both stay hidden and the balance is kept.
        Expect("MenuControl BtnFaceBook", "OpenURL http://studio.example/facebook");
        Expect("MenuControl BtnInstaGram", "OpenURL http://studio.example/instagram");
        Assert.Equal(400, Coins);
        Assert.Null(GameObject.Find("BtnFB"));
        Assert.Null(GameObject.Find("BtnInsta"));
        Play.Relaunch();
        Assert.False(M.BtnFB.activeSelf);
        Assert.False(M.BtnInsta.activeSelf);
        Assert.Equal(400, Coins);
    }

    // Rule: a hidden button can't be pressed.
    [Fact]
    public void AHiddenButtonIsRefused()
    {
        Play.Start();
        Play.Run("MenuControl BtnFaceBook", "MenuControl BtnShop");
        // Play.Host.Run is called directly because Play.Run fails on a refused button; a second
        // social press and the VIP-only character button are both refused.
        Assert.Equal(new[] { "MenuControl BtnFaceBook: no such button shown" }, Play.Host.Run("MenuControl BtnFaceBook"));
        Assert.Equal(new[] { "MenuControl BtnChooseChar: no such button shown" }, Play.Host.Run("MenuControl BtnChooseChar"));
        // Once the counter settles, the balance holds only the first press's 200, and the
        // character choice is unchanged.
        Play.Run("wait 1");
        Assert.Equal(200, Coins);
        Assert.Equal(0, PlayerPrefs.GetInt("ChoosePlayer"));
        Assert.Same(Play.Game.Player[0], Play.Game.CurrentPlayer);
    }

    // Rule: a spin disables the item's scroll view, so a drag is refused and the group paid for unlocks.
    [Fact]
    public void ADragDuringASpinIsRefused()
    {
        // 1150 coins pay exactly the weapon group's 750 plus the helmet group's 400.
        Play.Start(() => PlayerPrefs.SetInt("Coin", 1150));
        Play.Run("MenuControl BtnShop", "Weapon4 bla", "MenuControl BtnUnlockRandom");
        // While a spin runs, centring another item is refused.
        Assert.Equal(new[] { "Weapon16 bla: no such button shown" }, Play.Host.Run("Weapon16 bla"));
        Play.Run("wait 2", "MenuControl BtnHat", "MenuControl BtnUnlockRandom");
        Assert.Equal(new[] { "Helmet5 bla: no such button shown" }, Play.Host.Run("Helmet5 bla"));
        Play.Run("wait 2");
        Assert.Equal(0, Coins);
        // Each spin unlocks one item of the group paid for: weapons 3 to 5, helmets 1 to 3.
        Assert.InRange(UnlockedWeapons()[1], 3, 5);
        Assert.InRange(UnlockedHelmets()[1], 1, 3);
    }

    // Rules: claimed days, reset after day 10, the date check.
    [Fact]
    public void DailyCycleKeepsClaimedDaysResetsAfterDayTenAndShowsOncePerDate()
    {
        Play.Start(() =>
        {
            // A claim stamped today means no panel at launch.
            PlayerPrefs.SetInt("today", 2);
            PlayerPrefs.SetString("daily", "0-1-2");
            PlayerPrefs.SetString("DailyBonus", Stamp(0, 2));
        });
        Assert.False(DataManager.Data.PanelDailyBonus.activeSelf);

        // With two days claimed, tile 1 reads CLAIMED, tile 2 TODAY and tile 3 DAY 4; the claim
        // pays 200, appends 3 to the list and stamps today with count 3.
        StartOnDay(2);
        DailyBonus[] tiles = DataManager.Data.listDailyItem;
        Assert.True(DataManager.Data.PanelDailyBonus.activeSelf);
        Assert.Equal("CLAIMED", tiles[1].LabelDay.text);
        Assert.Equal("TODAY", tiles[2].LabelDay.text);
        Assert.Equal("DAY 4", tiles[3].LabelDay.text);
        Play.Run("DataManager ClaimDaily");
        Assert.Equal(200, Coins);
        Assert.Equal("0-1-2-3", PlayerPrefs.GetString("daily"));
        Assert.Equal(Stamp(0, 3), PlayerPrefs.GetString("DailyBonus"));

        // Claiming day 10 resets the cycle: today 0, the daily key deleted, and a stamp of today
        // with count 0.
        StartOnDay(9);
        Play.Run("DataManager ClaimDaily");
        Assert.Equal(0, PlayerPrefs.GetInt("today"));
        Assert.Equal("none", PlayerPrefs.GetString("daily", "none"));
        Assert.Equal(Stamp(0, 0), PlayerPrefs.GetString("DailyBonus"));
        // Restamping yesterday makes the relaunch a new day, so the panel opens at tile 0 with
        // tile 9 no longer claimed.
        PlayerPrefs.SetString("DailyBonus", Stamp(1, 0));
        Play.Relaunch();
        Assert.True(DataManager.Data.PanelDailyBonus.activeSelf);
        Assert.Equal("TODAY", DataManager.Data.listDailyItem[0].LabelDay.text);
        Assert.False(DataManager.Data.listDailyItem[9].TabClaimed.activeSelf);
    }

    // Rule (mended fault 1): days 4, 7 and 10 unlock and equip the drawn item, x2 too.
    [Fact]
    public void MilestoneDaysUnlockAndEquipTheDrawnItem()
    {
        // The roll indexes the locked list, which on a fresh save holds ids from 1 up, so roll r
        // gives id r+1: roll 2 gives helmet 3 on day 4, roll 4 weapon 5 on day 7 and roll 16
        // weapon 17 on day 10.
        StartOnDay(3, 2);
        Play.Run("DataManager ClaimDaily");
        // The drawn helmet is unlocked, chosen, equipped, added to the unlocked prefabs and
        // removed from the locked list; the reward panel shows its icon and no coins are paid.
        Assert.True(Helmet(3).Unlocked);
        Assert.Equal(3, PlayerPrefs.GetInt("chooseHelmet"));
        Assert.True(Helmet(3).Equip.activeSelf);
        Assert.Contains(3, M.PrefabHelmetUnlocks);
        Assert.DoesNotContain(Helmet(3), M.helmet);
        Assert.True(M.PanelTraThuong.activeSelf);
        Assert.Equal("helmet_53", LuckySpinUI.luckyspin.sprIcon.spriteName);
        Assert.Equal(0, Coins);

        StartOnDay(6, 4);
        // The doubled claim also grants the item: weapon 5 is chosen with slot 2:5.
        Play.Run("DataManager ClaimDailyX2");
        Assert.True(Weapon(5).Unlocked);
        Assert.Equal(5, PlayerPrefs.GetInt("chooseWeapon"));
        Assert.Equal("2:5", MenuControl.ChangeSlot);
        Assert.DoesNotContain(Weapon(5), M.WeaponRiu);

        StartOnDay(9, 16);
        Play.Run("DataManager ClaimDaily");
        Assert.Equal(new[] { 0, 17 }, UnlockedWeapons());
        Assert.Equal(17, PlayerPrefs.GetInt("chooseWeapon"));
        Assert.Equal("weapon_17", LuckySpinUI.luckyspin.sprIcon.spriteName);
    }

    // Rules (mended fault 8): level 5 is the top, the shown price is the check, ids 2, 4, 5 unlock first.
    [Fact]
    public void BuyItemStopsAtLevelFiveNeverGoesNegativeAndUnlocksFirst()
    {
        // 700 coins are below the 750 shown, so the purchase is refused and nothing changes.
        Play.Start(() => PlayerPrefs.SetInt("Coin", 700));
        Play.Run("MenuControl BtnShop", "MenuControl BtnSpecialSkill", "Upgrade1 Buyitem");
        Assert.Equal(700, Coins);
        Assert.Equal(0, PlayerPrefs.GetInt("lvupgrade1"));

        Play.Start(() =>
        {
            PlayerPrefs.SetInt("Coin", 5000);
            PlayerPrefs.SetInt("lvupgrade1", 5);
        });
        // At level 5 a further purchase is refused even with 5000 coins.
        Play.Run("MenuControl BtnShop", "MenuControl BtnSpecialSkill", "Upgrade1 Buyitem");
        Assert.Equal(5000, Coins);
        BuyItem quick = GameObject.Find("Upgrade2").GetComponent<BuyItem>();
        // For upgrade 2 the first purchase only unlocks it (level stays 0, unlock icon shown) and
        // the second raises it to 1; upgrades 4 and 5 unlock on their first purchase, and upgrade
        // 4's object is removed.
        Play.Run("Upgrade2 Buyitem");
        Assert.Equal(1, PlayerPrefs.GetInt("unlockquickatk"));
        Assert.Equal(0, PlayerPrefs.GetInt("lvupgrade2"));
        Assert.True(quick.IconUnlock.activeSelf);
        Assert.False(quick.Icon.activeSelf);
        Play.Run("Upgrade2 Buyitem", "Upgrade4 Buyitem", "Upgrade5 Buyitem");
        Assert.Equal(1, PlayerPrefs.GetInt("lvupgrade2"));
        Assert.Equal(1, PlayerPrefs.GetInt("unlockpowerstack"));
        Assert.Null(GameObject.Find("Upgrade4"));
        Assert.Equal(1, PlayerPrefs.GetInt("unlockBattleHorn"));
        Assert.Equal(0, PlayerPrefs.GetInt("lvupgrade5"));
        // The charges in order are 500 to unlock and 750 to level upgrade 2, then 500 each for
        // upgrades 4 and 5, 2750 in all.
        Assert.Equal(5000 - 500 - 750 - 500 - 500, Coins);
    }

    // Rule: the saved unlock lists.
    [Fact]
    public void SavedUnlockListsReadBackAndDefaultToTheFirstItem()
    {
        Play.Start(() =>
        {
            // "0-3-5" unlocks three items on each list, leaving 15 of 17 weapons and 5 of 7
            // helmets locked; choosing locked weapon 4 keeps the saved choice at 5.
            PlayerPrefs.SetString("weaponunlock", "0-3-5");
            PlayerPrefs.SetString("helmetunlock", "0-3-5");
        });
        Assert.Equal(new[] { 0, 3, 5 }, UnlockedWeapons());
        Assert.Equal(new[] { 0, 3, 5 }, UnlockedHelmets());
        Assert.Equal(15, M.WeaponRiu.Count);
        Assert.Equal(5, M.helmet.Count);
        Play.Run("MenuControl BtnShop", "Weapon5 ChooseItem", "Weapon4 ChooseItem");
        Assert.Equal(5, PlayerPrefs.GetInt("chooseWeapon"));

        // Without saved lists only item 0 is unlocked.
        Play.Start();
        Assert.Equal(new[] { 0 }, UnlockedWeapons());
        Assert.Equal(new[] { 0 }, UnlockedHelmets());
        Assert.Equal(17, M.WeaponRiu.Count);
        Assert.Equal(7, M.helmet.Count);
    }

    // Rule (mended fault 2): the claim pays what the panel shows and closes it.
    [Fact]
    public void RewardClaimPaysWhatThePanelShowsAndCloses()
    {
        // Roll 0 on day 4 draws the first locked helmet and sets reward id 2; claiming that panel
        // pays no coins and closes it.
        StartOnDay(3, 0);
        Play.Run("DataManager ClaimDaily");
        Assert.Equal(2, LuckySpinUI.IDtrathuong);
        Play.Run("MenuControl BtnClaimTrathuong");
        Assert.Equal(0, Coins);
        Assert.False(M.PanelTraThuong.activeSelf);

        Play.Start();
        // Reward id 5, set by hand with the panel shown, pays 400 on claim.
        LuckySpinUI.IDtrathuong = 5;
        M.PanelTraThuong.SetActive(true);
        Play.Run("MenuControl BtnClaimTrathuong");
        Assert.Equal(400, Coins);
        Assert.False(M.PanelTraThuong.activeSelf);
    }

    // Rule: a coin change stops the count still running, so overlapping changes end on the balance.
    [Fact]
    public void OverlappingCoinChangesEndTheCounterOnTheBalance()
    {
        Play.Start();
        // The second change starts 0.05 s into the first one's 0.2 s count; both the counter and
        // the save end at 5 + 1 = 6.
        CoinManager.coinmanger.AddCoinForPrice(5, 0.2f);
        Play.Host.Wait(0.05f);
        CoinManager.coinmanger.AddCoinForPrice(1, 0.1f);
        Play.Host.Wait(1f);
        Assert.Equal(6, PlayerPrefs.GetInt("Coin"));
        Assert.Equal("6", CoinManager.coinmanger.txtCoinInGameplay.text);
    }

    // Rule (mended fault 7): a balance equal to the price buys; less is refused.
    [Fact]
    public void RandomUnlockBuysWithABalanceEqualToThePrice()
    {
        Play.Start(() => PlayerPrefs.SetInt("Coin", 750));
        // 750 coins, exactly the weapon group's price, buy it and leave 0.
        Play.Run("MenuControl BtnShop", "Weapon4 bla", "MenuControl BtnUnlockRandom", "wait 2");
        Assert.Equal(0, Coins);
        Assert.Equal(2, UnlockedWeapons().Length);
        // The helmet spin with 0 coins is refused, unlocks nothing and leaves ClipHettien as the
        // sound clip.
        Play.Run("MenuControl BtnHat", "MenuControl BtnUnlockRandom", "wait 2");
        Assert.Equal(0, Coins);
        Assert.Equal(new[] { 0 }, UnlockedHelmets());
        Assert.Same(Sound.sound.ClipHettien, Sound.sound.Audio.clip);

        // 400 coins, exactly the helmet price, buy one helmet.
        Play.Start(() => PlayerPrefs.SetInt("Coin", 400));
        Play.Run("MenuControl BtnShop", "MenuControl BtnHat", "MenuControl BtnUnlockRandom", "wait 2");
        Assert.Equal(0, Coins);
        Assert.Equal(2, UnlockedHelmets().Length);
    }

    // Rule (mended fault 6): each of the three spin rounds reshuffles, weapons and helmets.
    [Fact]
    public void RandomUnlockSpinReshufflesEveryRound()
    {
        Play.Start(() =>
        {
            PlayerPrefs.SetInt("Coin", 5000);
            // Weapons 0 and 3 and helmets 0 and 1 are unlocked, so each group has two locked
            // items.
            PlayerPrefs.SetString("weaponunlock", "0-3");
            PlayerPrefs.SetString("helmetunlock", "0-1");
        });
        Play.Run("MenuControl BtnShop", "Weapon4 bla");
        // Draws(2) counts only draws over two items, so other Random.Range calls during the spin
        // don't change the count.
        Draws draws = new Draws(2);
        EngineHost.Random = draws;
        Play.Run("MenuControl BtnUnlockRandom", "wait 2");
        // Two locked items: the prize, then one swap in each of three rounds.
        Assert.Equal(4, draws.Count);
        Play.Run("MenuControl BtnHat");
        draws.Count = 0;
        Play.Run("MenuControl BtnUnlockRandom", "wait 2");
        Assert.Equal(4, draws.Count);
        // The helmet spin also draws four times and unlocks a third helmet.
        Assert.Equal(3, UnlockedHelmets().Length);
    }
}
