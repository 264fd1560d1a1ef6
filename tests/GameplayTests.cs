// Play as a player does (DESIGN.md jobs 1-11 and 24), then the rules under it, through the example's commands.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameplayTests
{
    /// <summary>
    /// G and Me go through Play on every read, so after each Play.Start they reach the newly loaded
    /// game and its current player, not the previous run's.
    /// </summary>
    static GameControl G => Play.Game;
    static PlayerControl Me => Play.Game.CurrentPlayer;
    /// <summary>
    /// Fill reads a skill slot's UISprite fillAmount; the tests treat 1 as ready and 0 as just
    /// used, as Job05 shows.
    /// </summary>
    static float Fill(GameObject slot) => slot.GetComponent<UISprite>().fillAmount;
    static int Kills => Play.Menu.EnemyKilledCount;

    /// <summary>
    /// Play.Start runs the returned action after clearing PlayerPrefs and before building the host,
    /// so the game loads as if these ints had been saved; Prefs(("Soluong", 2)) in Job09 thus
    /// starts a run with xCoin 2.
    /// </summary>
    static Action Prefs(params (string key, int value)[] prefs)
    {
        return () => { foreach (var p in prefs) PlayerPrefs.SetInt(p.key, p.value); };
    }

    /// <summary>
    /// A boss level is a level number plus BattleBoss set to 1; Job03 and the miss rules rely on
    /// such a run having an empty left side.
    /// </summary>
    static Action Boss(int level) => Prefs(("LevelMission", level), ("BattleBoss", 1));

    // Lets time pass in 0.1 s steps until cond holds.
    static void Until(Func<bool> cond, float max = 15)
    {
        // The condition is checked before each step, so nothing runs if it already holds;
        // otherwise about max/0.1 steps are allowed (150 for the default 15 s) before the
        // assertion fails. Each step goes through Play.Run, so an engine error during the wait
        // also fails the test.
        for (float t = 0; !cond(); t += 0.1f)
        {
            Assert.True(t < max, "waited " + max + " s in vain");
            Play.Run("wait 0.1");
        }
    }

    /// <summary>
    /// Only the front enemy of a side counts, and only when it is hittable and under 3 units away;
    /// the Count check comes first so an empty side gives false instead of an index error.
    /// </summary>
    static bool Near(List<AIControl> side) => side.Count > 0 && side[0].isCanGetHit && side[0].distance < 3;

    // Waits until the front enemy of a side (or of either) is within reach, then taps there.
    static List<string> Strike(string side = null)
    {
        string at = null;
        // at is assigned inside the condition: side "right" rules out the left branch and "left"
        // the right one, while null tries right before left; the player must also not be stunned,
        // since a stunned tap is ignored.
        Until(() => !Me.Stun && (at = side != "left" && Near(G.rightList) ? "right" : side != "right" && Near(G.leftList) ? "left" : null) != null);
        return Play.Run("tap " + at);
    }

    // Plays on, striking whatever comes within reach, until cond holds.
    static void Fight(Func<bool> cond, float max = 30)
    {
        // cond is checked before striking so no extra tap lands once the goal is met. Strike waits
        // in its own Until, and that time is not counted in t, so the real play time can exceed
        // max.
        Until(() => { if (!cond() && !Me.Stun && (Near(G.rightList) || Near(G.leftList))) Strike(); return cond(); }, max);
    }

    // Moves the train by dashes until the coin in play passes the player.
    static List<string> PickCoin()
    {
        List<string> shown = new List<string>();
        GameObject coin = G.PrefabCoin;
        // Each dash goes toward the coin's side of the player (x above 0 means right) and is
        // followed by 0.3 s; four dashes are allowed before the assertion that the coin was picked
        // up.
        for (int i = 0; i < 4 && coin.activeSelf; i++)
            shown.AddRange(Play.Run(coin.transform.position.x > 0 ? "swipe right" : "swipe left", "wait 0.3"));
        Assert.False(coin.activeSelf);
        return shown;
    }

    // Waits until the boss can be hit, then taps its side.
    static void HitBoss(AIControl boss)
    {
        // RightSide picks which side to tap; waiting for both conditions keeps each tap from being
        // a stunned or out-of-reach miss, which on a boss level can end the run.
        Until(() => boss.isCanGetHit && !Me.Stun);
        Play.Run(boss.RightSide ? "tap right" : "tap left");
    }

    [Fact]
    public void Job01_GameStart_HidesHome_EnemiesBothSides_CoinAfter4s_ClockAndSkillFills()
    {
        Play.Start();
        // With TimeUltimate2 at 15, four seconds fill slot 2 to 4/15, about 0.27, inside the 0.25
        // to 0.3 checked at the end.
        G.TimeUltimate2 = 15;
        List<string> shown = Play.Run("MenuControl GameStart");
        Assert.Contains("PanelHome closed", shown);
        Assert.Contains("PanelIngame opened", shown);
        // The opening enemies stand 12 to 16 units out, one on each side.
        Assert.InRange(G.rightList.Single().transform.position.x, 12, 16);
        Assert.InRange(G.leftList.Single().transform.position.x, -16, -12);
        // The coin is hidden at start and shown by the 4 s mark.
        Assert.False(G.PrefabCoin.activeSelf);
        shown = Play.Run("wait 4");
        Assert.Contains("Time: 4", shown);
        Assert.True(G.PrefabCoin.activeSelf);
        Assert.All(new[] { G.Fill1, G.Fill3 }, s => Assert.InRange(Fill(s), 0.1f, 0.2f));
        Assert.InRange(Fill(G.Fill2), 0.25f, 0.3f);
    }

    [Fact]
    public void Job02_TapStrikesFrontEnemy_ScoreCoinKillsHighestRage_TrainScrolls()
    {
        Play.Start();
        Play.Run("MenuControl GameStart");
        AIControl right = G.rightList[0];
        // Striking the right enemy yields 100 points, one kill, one coin and one rage, removes
        // that enemy from its list, and scrolls the train and background to negative x.
        List<string> shown = Strike("right");
        Assert.Contains("Score: 100", shown);
        Assert.Contains("EnemyKilled: 1", shown);
        Assert.DoesNotContain(right, G.rightList);
        Assert.Equal(1, CoinManager.coinmanger.Coin);
        Assert.Equal(1, G.RageCount);
        Assert.True(G.Train.transform.position.x < -1 && G.Bg1.transform.position.x < -1);
        float train = G.Train.transform.position.x;
        shown = Strike("left");
        Assert.Contains("Score: 200", shown);
        // The strike to the left moves the train more than one unit back toward positive x.
        Assert.True(G.Train.transform.position.x > train + 1);
        Assert.Equal(1, Me.dir);
        // The best score is both saved under highestpoint and shown on the home label.
        Assert.Equal(200, PlayerPrefs.GetInt("highestpoint"));
        Assert.Equal("200", Play.Menu.ScoreHighest.text);
    }

    [Fact]
    public void Job03_SwipeDashKillsOnOverlap_TowardEmptySideStuns()
    {
        Play.Start();
        Play.Run("MenuControl GameStart");
        // Waiting until the right enemy is within 5 units puts it inside the dash's reach, so the
        // swipe kills it; the train lands at -5.95, checked to two decimals.
        Until(() => G.rightList[0].distance < 5);
        List<string> shown = Play.Run("swipe right", "wait 0.3");
        Assert.Contains("Score: 100", shown);
        Assert.Equal(-5.95f, G.Train.transform.position.x, 2);
        Assert.False(Me.Stun);
        // Restarting on a boss level leaves the left side empty, so a dash that way finds no one
        // and stuns.
        Play.Start(Boss(5)); // a boss level has no waves: the left side stays empty
        Play.Run("MenuControl GameStart", "swipe left");
        Assert.True(Me.Stun);
    }

    [Fact]
    public void Job04_RageUltimateAt30_KeyD_RageStopsAt30_AndVipButton()
    {
        Play.Start();
        Play.Run("MenuControl GameStart");
        // At 29 rage one kill reaches the cap of 30; the first key D, pressed at 29, must kill
        // nothing.
        G.RageCount = 29;
        Until(() => G.rightBoomlist.Count > 0);
        Play.Run("key D");
        Assert.Equal(0, Kills);
        Strike();
        Assert.Equal(30, G.RageCount);
        // At 30 the rage bar is 500 wide with its particle shown; a further kill leaves the count
        // at 30.
        Assert.Equal(500, G.RageBar.width);
        Assert.True(G.ParticleRageBar.activeSelf);
        Strike();
        Assert.Equal(30, G.RageCount);
        Until(() => G.rightBoomlist.Count + G.leftBoomlist.Count > 0);
        // The boom-list entries are counted just before the ultimate, so the expected kills are
        // the two struck enemies plus every entry; 3 entries give 5 kills.
        int boom = G.rightBoomlist.Count + G.leftBoomlist.Count;
        Play.Run("key D");
        Assert.Equal(2 + boom, Kills);
        // Using the ultimate empties rage and hides the bar and its particle.
        Assert.Equal(0, G.RageCount);
        Assert.False(G.RageBar.gameObject.activeSelf);
        Assert.False(G.ParticleRageBar.activeInHierarchy);

        // Loading with buyVip and ChoosePlayer both 1 selects the VIP character, whose own
        // ultimate button replaces the ultimate bar.
        Play.Start(Prefs(("buyVip", 1), ("ChoosePlayer", 1)));
        Assert.True(Me.PlayerVip && G.BtnUltimateVIP.activeSelf && !G.UltimateBar.activeSelf);
        Play.Run("MenuControl GameStart");
        G.RageCount = 30;
        Until(() => G.rightBoomlist.Count > 0);
        Play.Run("GameControl Ultimate");
        Assert.True(Kills > 0);
        // For the VIP character each ultimate kill pays two coins, so 3 kills leave 6 coins.
        Assert.Equal(2 * Kills, CoinManager.coinmanger.Coin);
        Assert.Equal(0, G.RageCount);
        Assert.False(G.RageBar.gameObject.activeSelf);
    }

    [Fact]
    public void Job05_SkillSlots_QuickActionImmortalBonus_ThenRefillFromEmpty()
    {
        Play.Start();
        Play.Run("MenuControl GameStart");
        // Fighting for up to 40 s fills slot 3; Fight strikes on the way so the run does not end
        // by contact.
        Fight(() => Fill(G.Fill3) >= 1, 40);
        Assert.Contains("BonusPoint: x2", Play.Run("GameControl Ultimate3"));
        Assert.Equal(0, Fill(G.Fill3));
        Play.Run("GameControl Ultimate2");
        Assert.Equal(0, Fill(G.Fill2));
        Play.Run("GameControl Ultimate1");
        Assert.True(Me.immortal && Me.TimeUltimate);
        GameObject[] slots = { G.Fill1, G.Fill2, G.Fill3 };
        // Six 0.02 s steps, 0.12 s in all, check that every used slot starts refilling from empty
        // rather than jumping back up.
        for (int i = 0; i < 6; i++)
        {
            Play.Run("wait 0.02");
            Assert.All(slots, s => Assert.True(Fill(s) < 0.1f, s.name + " shows " + Fill(s) + " right after use"));
        }
        // 7.5 units is beyond Near's 3, so the kill below comes from the quick action's reach; the
        // tap adds 200 points under the x2 bonus (100 per kill otherwise) and leaves the train
        // where it was.
        Until(() => G.rightList[0].distance < 7.5f);
        int points = G.Pointingame, kills = Kills;
        float train = G.Train.transform.position.x;
        Play.Run("tap right", "wait 0.5");
        Assert.Equal(kills + 1, Kills);
        Assert.Equal(points + 200, G.Pointingame);
        Assert.Equal(train, G.Train.transform.position.x, 2);
        // Within 4 s an enemy reaches the player; while immortal, that contact must not end the
        // run.
        Until(() => G.rightList[0].distance < 0.3f || G.leftList[0].distance < 0.3f, 4);
        Play.Run("wait 0.2");
        Assert.False(Me.isDie);
        // Five more seconds end the bonus: it returns to 1, its label hides, and slot 1 has
        // refilled to between 0.15 and 0.9.
        Play.Run("wait 5");
        Assert.Equal(1, G.bonusPoint);
        Assert.False(G.LabelBonusPoint.gameObject.activeSelf);
        Assert.InRange(Fill(G.Fill1), 0.15f, 0.9f);
    }

    [Fact]
    public void Job06_ContactKills_GameOverPanel_RunsCoins_EnemiesFrozen_ClockStops_ReplayAndHomeReload()
    {
        // Starting at 500 coins lets the coins earned in the run be read as the balance above 500.
        Play.Start(Prefs(("Coin", 500)));
        Play.Run("MenuControl GameStart");
        Strike();
        // After one strike the player stands idle for 6 s, so an enemy reaches and kills them.
        List<string> shown = Play.Run("wait 6");
        Assert.Contains("PanelGameOver opened", shown);
        Assert.True(CoinManager.coinmanger.Coin > 500);
        Assert.Contains("CoinCollect: " + (CoinManager.coinmanger.Coin - 500), shown);
        Assert.True(Me.isDie);
        Assert.False(GameControl.isStart);
        Assert.Equal(Play.Menu.lblTimeingame.text, Play.Menu.ScoreSurvivalTime.text);
        // Every enemy left on either side must be disabled, and two more seconds must neither move
        // them nor print a clock line.
        List<AIControl> enemies = G.rightList.Concat(G.leftList).ToList();
        Assert.NotEmpty(enemies);
        Assert.All(enemies, e => Assert.False(e.enabled));
        float[] at = enemies.Select(e => e.transform.position.x).ToArray();
        shown = Play.Run("wait 2");
        Assert.DoesNotContain(shown, l => l.StartsWith("Time:"));
        Assert.Equal(at, enemies.Select(e => e.transform.position.x).ToArray());

        // Replay goes back to the home panel with the enemy lists emptied and the player alive
        // again.
        shown = Play.Run("MenuControl Replay");
        Assert.Contains("PanelHome opened", shown);
        Assert.Contains("PanelGameOver closed", shown);
        Assert.Empty(G.rightList);
        Assert.False(Me.isDie);
        Play.Run("MenuControl GameStart");
        // A running game can also be left through the in-game settings panel's home button.
        shown = Play.Run("MenuControl BtnSettingIngame", "MenuControl BtnHome");
        Assert.Contains("PanelHome opened", shown);
        Assert.Contains("PanelIngame closed", shown);
    }

    [Fact]
    public void Job07_EnemyTypes_TricksterSwitches_MeatballHpText_KnockBackChain_ShieldStunsHeavyBreaks()
    {
        Play.Start();
        // Setting the right count to 10 before start makes the first right spawn a trickster, the
        // count-10 case of the wave rule below.
        RightWave.rightwave.AIRightCount = 10;
        Play.Run("MenuControl GameStart");
        AIControl trickster = G.rightList[0];
        Assert.Equal(AIControl.Type.Trikster, trickster.AIType);
        // A struck trickster is not killed: it moves to the left list and to negative x.
        Strike("right");
        Assert.Contains(trickster, G.leftList);
        Assert.DoesNotContain(trickster, G.rightList);
        Assert.True(trickster.transform.position.x < 0);

        Play.Start();
        // Count 11 gives a meatball, whose HP label starts at its HP.
        RightWave.rightwave.AIRightCount = 11;
        Play.Run("MenuControl GameStart");
        AIControl meatball = G.rightList[0];
        float hp = meatball.HP;
        Assert.Equal(hp.ToString(), meatball.HPtext.text);
        Until(() => meatball.isCanGetHit && G.rightList.Count > 1);
        AIControl behind = G.rightList[1];
        // The enemy behind is placed one unit outside the meatball so the knock-back can be seen
        // pushing it further out while the meatball stays standing.
        behind.transform.position = meatball.transform.position + new Vector3(1, 0, 0);
        Assert.Contains("HP: " + (hp - 1), Play.Run("tap right"));
        Assert.True(behind.Falling && !meatball.Falling);
        Assert.True(behind.transform.position.x > meatball.transform.position.x + 1);

        Play.Start();
        // Count 30 gives the shield enemy: a tap stuns the player and leaves it at 1 HP, while a
        // dash after the stun kills it for 300 points.
        RightWave.rightwave.AIRightCount = 30;
        Play.Run("MenuControl GameStart");
        AIControl shield = G.rightList[0];
        Until(() => shield.isCanGetHit);
        Play.Run("tap right");
        Assert.True(Me.Stun);
        Assert.Equal(1, shield.HP);
        Play.Run("wait 1");
        Assert.Contains("Score: 300", Play.Run("swipe right", "wait 0.3"));
    }

    [Fact]
    public void Job08_Waves_TypeByCount_PosRangeGrows_EachEnemyCallsTheNext()
    {
        Play.Start();
        RightWave.rightwave.AIRightCount = 4;
        LeftWave.leftWave.AILeftCount = 10;
        Play.Run("MenuControl GameStart");
        // These are the spawn position ranges after each side's first spawn at counts 4 and 10;
        // the larger bound is Posmin, so InRange takes them the other way round.
        Assert.Equal((6.5f, 4.5f), (RightWave.rightwave.Posmin, RightWave.rightwave.Posmax));
        Assert.Equal((6f, 4f), (LeftWave.leftWave.Posmin, LeftWave.leftWave.Posmax));
        AIControl first = G.rightList[0], trickster = G.leftList[0];
        Assert.Equal(AIControl.Type.Trikster, trickster.AIType);
        Assert.InRange(first.Posrandom, 4.5f, 6.5f);
        // The second spawn on each side only appears after the first has reached its chosen
        // distance, which is what Spawned and distance <= Posrandom check.
        Until(() => G.rightList.Count == 2 && G.leftList.Count == 2);
        Assert.True(first.Spawned && first.distance <= first.Posrandom);
        Assert.True(trickster.Spawned && trickster.distance <= trickster.Posrandom);
        Assert.Equal(AIControl.Type.Meatball, G.leftList[1].AIType);
        // Each spawn raises its side's count by one: 4 becomes 6 and 10 becomes 12 after two
        // spawns each.
        Assert.Equal((6, 12), (RightWave.rightwave.AIRightCount, LeftWave.leftWave.AILeftCount));
    }

    [Fact]
    public void Job09_CoinsInPlay_PickupTimesXCoin_ComboLabelAndMission_HideAfter4s()
    {
        Play.Start(Prefs(("Soluong", 2)));
        Play.Run("MenuControl GameStart");
        Assert.Equal(2, G.xCoin);
        Play.Run("wait 4");
        // The coin's value is read once it is out at 4 s.
        int value = G.PrefabCoin.GetComponent<ControlCoin>().intCoin;
        PickCoin();
        // Each kill pays one coin, so subtracting Kills leaves the pickup alone; a coin worth 5
        // under xCoin 2 adds 10.
        Assert.Equal(2 * value, CoinManager.coinmanger.Coin - Kills);
        Play.Run("wait 0.5");
        // A second pickup soon after the first shows Combo 2 and moves the combo-coin task to 1/2.
        Assert.Contains("ComboCoin: Combo 2", PickCoin());
        Assert.Equal("1/2", MissionManager.missionmanager.mission[1].LabelProgress.text);
        Play.Run("wait 0.5");
        Assert.True(G.PrefabCoin.activeSelf);
        Me.immortal = true; // the player only waits now, and the coin is left lying
        // Left lying for 4 s, the coin disappears, the combo label hides and the combo count drops
        // to 0.
        Play.Run("wait 4");
        Assert.False(G.PrefabCoin.activeSelf);
        Assert.False(G.TxtComboCoin.gameObject.activeSelf);
        Assert.Equal(0, G.comboCoin);
    }

    [Fact]
    public void Job10_BossLevel_PatternMovesPerHit_RewardPanel400_LevelAdvancesAfterReload()
    {
        Play.Start(Boss(5));
        Play.Run("MenuControl GameStart");
        AIControl boss = G.rightList.Single();
        Assert.Equal(AIControl.Type.Boss, boss.AIType);
        Assert.Empty(G.leftList);
        // Each entry reads hit:side, 0 for right and 1 for left: after hits 1 to 4 the boss must
        // be on the right, after hits 5 to 7 on the left.
        string[] pattern = "1:0,2:0,3:0,4:0,5:1,6:1,7:1".Split(',');
        for (int hit = 1; hit <= 8; hit++)
        {
            HitBoss(boss);
            // HP falls from 8 by one per hit, so the eighth hit kills the boss and no side is
            // checked for it.
            Assert.Equal(8 - hit, boss.HP);
            if (hit < 8)
                Assert.Equal(pattern[hit - 1].EndsWith("1") ? G.leftList : G.rightList, new List<AIControl> { boss });
        }
        // Half a second after the kill the reward panel offers 400 coins and the BattleBoss pref
        // is already cleared; the coins are only added when the claim button is pressed.
        List<string> shown = Play.Run("wait 0.5");
        Assert.Contains("PanelTraThuong opened", shown);
        Assert.Contains("Reward: You gain 400 Coins", shown);
        Assert.Equal(0, PlayerPrefs.GetInt("BattleBoss"));
        int coins = CoinManager.coinmanger.Coin;
        Assert.Contains("PanelTraThuong closed", Play.Run("MenuControl BtnClaimTrathuong"));
        Assert.Equal(coins + 400, CoinManager.coinmanger.Coin);
        // Leaving to home reloads the save, which has moved from level 5 to 6 with the boss flag
        // off.
        Play.Run("MenuControl BtnSettingIngame", "MenuControl BtnHome");
        Assert.Equal(6, MissionManager.missionmanager.LevelMission);
        Assert.False(MissionManager.missionmanager.BattleBoss);
    }

    [Fact]
    public void Job11_Missions_ProgressRowsAndLanguage()
    {
        Play.Start();
        Play.Run("MenuControl GameStart");
        // One kill shows as 1/15 on the first task; BtnSetting then BtnNext switches the language,
        // so the same rows come back translated.
        Strike();
        Play.Run("MenuControl BtnSettingIngame", "MenuControl BtnHome", "MenuControl BtnMenu");
        List<string> shown = Play.Run("MenuControl BtnGoal");
        Assert.Contains("Level: LEVEL 1", shown);
        Assert.Contains("Task1: Kill 15 enemies", shown);
        Assert.Contains("Progress1: 1/15", shown);
        Assert.Contains("Task2: Collect 2 combo coins", shown);
        Assert.Contains("Task3: Survive 35 seconds in one run", shown);
        shown = Play.Run("MenuControl BtnSetting", "MenuControl BtnNext", "MenuControl BtnGoal");
        Assert.Contains("Level: CẤP ĐỘ 1", shown);
        Assert.Contains("Task1: Hạ 15 kẻ địch", shown);
    }

    [Fact]
    public void Job24_Ambient_RainLightsFps_BackgroundLoop_Blood_HitParticle()
    {
        Play.Start();
        // One frame print must report about 16.7 ms, that is 1000 ms / 60 fps.
        Assert.Contains(Play.Run("wait 1"), l => l.StartsWith("screen: 16.") && l.EndsWith(" ms (60 fps)"));
        // Exactly one blinking light is on, while the VIP light turns on and then off again within
        // 1 s each.
        Assert.Single(Play.Menu.DenNhapnhay, d => d.activeSelf);
        Until(() => Play.Menu.DenVip.activeSelf, 1);
        Until(() => !Play.Menu.DenVip.activeSelf, 1);
        // About 80 s after start the rain effect is on with BgRain at 1, and 30 s later it is off.
        Play.Run("wait 79");
        Assert.True(Play.Menu.EffectRain.activeSelf);
        Assert.Equal(1, Play.Menu.BgRain.value);
        Play.Run("wait 30");
        Assert.False(Play.Menu.EffectRain.activeSelf);

        Play.Start();
        // Key X shows exactly one blood sprite with visible alpha.
        Play.Run("key X");
        Assert.Single(G.Blood, b => b.activeSelf && b.GetComponent<TweenAlpha>().value > 0);
        Play.Run("MenuControl GameStart");
        Strike();
        // The strike leaves one hit particle clone playing Impact1, Impact2 or Impact3.
        Animator particle = UnityEngine.Object.FindObjectsOfType<Animator>().Single(a => a.name == "Particle(Clone)");
        Assert.Matches("^Impact[123]$", particle.playing);
        Transform tile = G.Bg1.transform.GetChild(0);
        // Up to eight dashes to the right move the background until its first tile wraps from
        // negative x to 40; by then the hit particle has been destroyed.
        for (int i = 0; i < 8 && tile.localPosition.x < 0; i++)
            Play.Run("swipe right", "wait 0.3");
        Assert.Equal(40, tile.localPosition.x, 2);
        Assert.True(particle == null);
    }

    [Fact]
    public void Rule_WaveTypeMix_AtItsBounds_BothSides()
    {
        Play.Start();
        Play.Run("MenuControl GameStart");
        // (spawn count, roll or -1 for none, prefab index)
        var cases = new[]
        {
            (9, -1, 0), (10, -1, 1), (11, -1, 2), (12, 70, 0), (12, 71, 1), (29, 84, 1), (29, 85, 2), (30, -1, 3),
            (31, 50, 0), (31, 51, 1), (49, 69, 1), (31, 70, 2), (49, 89, 2), (49, 90, 3), (50, -1, 4),
            (51, 35, 0), (51, 36, 1), (80, 54, 1), (80, 55, 2), (51, 74, 2), (51, 75, 3), (80, 94, 3), (80, 95, 4)
        };
        // Roll -1 queues nothing, so the seeded source answers and only the count decides;
        // otherwise the roll is the first answer. By the table, at counts 12 to 29 a roll up to 70
        // gives prefab 0, 71 to 84 prefab 1 and 85 or more prefab 2, while counts 10, 11, 30 and
        // 50 give prefabs 1, 2, 3 and 4 whatever is drawn.
        foreach (var (count, roll, type) in cases)
        {
            string at = "spawn " + count + " roll " + roll + ": ";
            // Each side gets a fresh Rolls so both spawns see the same roll.
            EngineHost.Random = roll < 0 ? new Rolls() : new Rolls(roll);
            LeftWave.leftWave.AILeftCount = count;
            LeftWave.leftWave.EnemySpawn();
            // The newest enemy in the list is the one just spawned; clone names are the prefab
            // name plus (Clone).
            Assert.True(G.leftList.Last().name == LeftWave.leftWave.AI[type].name + "(Clone)", at + "left got " + G.leftList.Last().name);
            EngineHost.Random = roll < 0 ? new Rolls() : new Rolls(roll);
            RightWave.rightwave.AIRightCount = count;
            RightWave.rightwave.EnemySpawn();
            Assert.True(G.rightList.Last().name == RightWave.rightwave.AI[type].name + "(Clone)", at + "right got " + G.rightList.Last().name);
        }
        Assert.Equal(0, EngineHost.Errors);
    }

    [Fact]
    public void Rule_Missions_ProgressAndMissReset_LevelUpWhenAllDone_BossLevels5To45()
    {
        // Level 11: kill 65, kill 27 without a miss, unlock a weapon.
        Play.Start(Prefs(("LevelMission", 11), ("Nhiemvu1", 5)));
        MissionManager m = MissionManager.missionmanager;
        // Level 11's tasks have ids 1, 6 and 7.
        Assert.Equal(new[] { 1, 6, 7 }, m.nhiemvu.Select(n => n.id));
        // The tap right after start hits no one, and that miss keeps the no-miss task at 0; the
        // kill after it counts 1 on both tasks and shows 1/27.
        Play.Run("MenuControl GameStart", "tap right");
        Assert.Equal(0, m.nhiemvu[1].Soluonghientai);
        Strike();
        Assert.Equal((1, 1), (m.nhiemvu[0].Soluonghientai, m.nhiemvu[1].Soluonghientai));
        Assert.Equal("1/27", m.mission[1].LabelProgress.text);

        Play.Start();
        m = MissionManager.missionmanager;
        // With only two of the three tasks done, opening Goals does not level up.
        m.nhiemvu[0].Soluonghientai = m.nhiemvu[0].TargetValue;
        m.nhiemvu[1].Soluonghientai = m.nhiemvu[1].TargetValue;
        Play.Run("MenuControl BtnMenu", "MenuControl BtnGoal");
        Assert.Equal(1, m.LevelMission);
        // Each pass finishes every task and opens Goals to advance one level; on a boss level
        // Goals does not advance until the boss flag is cleared, which here is done by hand.
        for (int level = 1; level < 50; level++)
        {
            Assert.Equal(level, m.LevelMission);
            if (m.BattleBoss)
            {
                Play.Run("MenuControl BtnGoal");
                Assert.Equal(level, m.LevelMission);
                m.BattleBoss = false;
            }
            foreach (Nhiemvu task in m.nhiemvu)
                task.Soluonghientai = task.TargetValue;
            Play.Run("MenuControl BtnGoal");
            // Entering levels 5, 10 and so on up to 45 sets the boss flag: from level 4, (4+1)%5
            // is 0; from level 49, 50 is a multiple of 5 but 49 is not below 45, so level 50 has
            // no boss.
            Assert.True(((level + 1) % 5 == 0 && level < 45) == m.BattleBoss, "entering level " + (level + 1));
        }
        Assert.Equal(50, m.LevelMission);
    }

    [Fact]
    public void Rule_TapMissPaths_OutOfRangeStuns_StunnedTapIgnored_BossMissOnEmptySideKills()
    {
        Play.Start();
        // The first tap finds nothing in reach: it stuns, counts as a miss and shifts the train to
        // -0.75.
        Play.Run("MenuControl GameStart", "tap right");
        Assert.True(Me.Stun && Me.isMissHit);
        Assert.Equal(-0.75f, G.Train.transform.position.x, 2);
        // Taps while stunned are ignored, so the train stays put; after 1 s the stun is over, and
        // a miss to the left stuns again and brings the train back to 0.
        Play.Run("tap left", "tap right");
        Assert.Equal(-0.75f, G.Train.transform.position.x, 2);
        Play.Run("wait 1");
        Assert.False(Me.Stun);
        Play.Run("tap left");
        Assert.True(Me.Stun);
        Assert.Equal(0, G.Train.transform.position.x, 2);
        Assert.Equal(0, Kills);

        Play.Start(Boss(5));
        // On a boss level a tap toward the empty left side ends the run at once.
        Assert.Contains("PanelGameOver opened", Play.Run("MenuControl GameStart", "tap left"));
        // At level 15 the second hit sends the boss left.
        Play.Start(Boss(15));
        Play.Run("MenuControl GameStart");
        // Two hits at level 15 move the boss to the left, so the right side is empty and a tap
        // there ends the run.
        HitBoss(G.rightList[0]);
        HitBoss(G.rightList[0]);
        Assert.Empty(G.rightList);
        Assert.Contains("PanelGameOver opened", Play.Run("tap right"));
    }

    [Fact]
    public void Rule_ShieldEnemy_FourthHitKillsThePlayer()
    {
        Play.Start();
        RightWave.rightwave.AIRightCount = 30;
        Play.Run("MenuControl GameStart");
        AIControl shield = G.rightList[0];
        for (int hit = 1; hit <= 4; hit++)
        {
            // Waiting for the previous tap's stun to end makes each of the four taps count; the
            // first three leave the player alive and the shield at 1 HP, and the fourth opens the
            // game-over panel.
            Until(() => shield.isCanGetHit && !Me.Stun);
            Assert.False(Me.isDie);
            Assert.Equal(hit == 4, Play.Run("tap right").Contains("PanelGameOver opened"));
            Assert.Equal(1, shield.HP);
        }
        Assert.True(Me.isDie);
    }
}
