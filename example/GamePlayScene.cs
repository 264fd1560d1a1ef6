// The GamePlay scene, as a scene file would give it to the scripts: the objects they reference,
// named and tagged as the code looks them up, with designer values, blank placeholders for the art,
// and the prefabs (enemy types, boss, hit particle, projectile).
using System;
using System.Reflection;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// Builds the GamePlay scene in code. Build creates every object and sets the fields that matter by
/// hand, then calls Fill on each script so that any public field still empty gets a blank child.
/// Buttons are linked last, once every target exists. The small helpers below share one rule: Go
/// makes each object, and a child sits at its parent's origin.
/// </summary>
public static class GamePlayScene
{
    /// <summary>
    /// World y of the in-game players' feet; Fighter puts both in-game players at this height.
    /// </summary>
    const float Ground = -2.373f;

    /// <summary>
    /// Fill runs on a script only after its hand-set fields are assigned, because Fill skips
    /// non-null fields. Calling it earlier would give those fields blank children, and the hand-set
    /// values would then overwrite them. The ButtonLinks come at the end so that every target
    /// script exists when it is linked.
    /// </summary>
    public static void Build()
    {
        // The interface lives far above the track, so its colliders never meet the game's.
        Transform ui = Go("UI Root", null).transform;
        // Go leaves a root object at the world origin, so the root is moved here. Children made by
        // Go get local position zero, so every panel under it sits at world y 1000.
        ui.position = new Vector3(0, 1000, 0);

        ControlVideo video = Go("ControlVideo", null).AddComponent<ControlVideo>();
        // ControlVideo gets no hand-set fields; Fill gives each of its empty public fields of a
        // handled type a blank child named after the field.
        Fill(video);

        // The track: train, three background layers, the players, the coin and the loop boxes.
        GameObject train = Go("Train", null);
        // Slide adds a disabled 0.15 s TweenPosition that the scripts can play to move the train.
        Slide(train);
        GameObject[] bg = new GameObject[3];
        // Three layers, each of three 20-wide solid tiles at local x -20, 0 and 20, raised by the
        // layer index. For example, layer Bg2 (i = 1), tile k = 2 sits at (20, 4, 0). Together the
        // three tiles span x -30 to 30.
        for (int i = 0; i < 3; i++)
        {
            bg[i] = Go("Bg" + (i + 1), null);
            Slide(bg[i]);
            for (int k = 0; k < 3; k++)
            {
                GameObject tile = Go("Tile" + (k + 1), bg[i].transform);
                tile.transform.localPosition = new Vector3(-20 + 20 * k, 3 + i, 0);
                Box3(tile, new Vector3(20, 2, 1), false);
                TrainSpawn loop = tile.AddComponent<TrainSpawn>();
                // 60 equals the span of a layer's three 20-wide tiles.
                loop.distance = 60;
                loop.Parent = bg[i];
            }
        }
        // Two 2 by 10 trigger boxes centred at x -42 and x 42, beyond both ends of the tiles.
        Box3(Go("BoxTrai", null), new Vector3(2, 10, 1), true).transform.position = new Vector3(-42, 3, 0);
        Box3(Go("BoxPhai", null), new Vector3(2, 10, 1), true).transform.position = new Vector3(42, 3, 0);
        Camera camera = Go("Main Camera", null).AddComponent<Camera>();
        Go("Control", null).AddComponent<Control>();
        Go("FPS", null).AddComponent<FPSDisplay>();

        Transform home = Go("PanelHome", ui, true).transform;
        Transform ingame = Go("PanelIngame", ui, true).transform;
        // The in-game panel starts at alpha 0, so Host.Shown counts it and everything under it as
        // hidden until its fade is raised.
        Fade(ingame.gameObject, 0);
        Transform shop = Go("PanelShop", ui, true).transform;
        // A zero scale hides the shop and all its children for Host.Shown while leaving them
        // active.
        shop.localScale = Vector3.zero;

        GameControl game = Go("GameControl", null).AddComponent<GameControl>();
        // Each array holds a normal and a VIP fighter. The in-game pair is made without a parent
        // and gets its tag, position and colliders. The shop pair sits under the shop and gets
        // none of these.
        game.Player = new[] { Fighter("Player", false, null), Fighter("PlayerVip", true, null) };
        game.PlayerInShop = new[] { Fighter("ShopPlayer", false, shop), Fighter("ShopPlayerVip", true, shop) };
        game.Camera = camera;
        game.Train = train;
        game.Bg1 = bg[0];
        game.Bg2 = bg[1];
        game.Bg3 = bg[2];
        game.baseDistance = 1;
        game.baseSide = 6;
        // Each skill slot fills over 30 s.
        game.TimeUltimate = 30;
        game.TimeUltimate2 = 30;
        game.TimeUltimate3 = 30;
        // The coin template is an inactive child of the train with a trigger collider; its
        // ControlCoin fields are then blanked by Fill.
        game.PrefabCoin = Go("Coin", train.transform, false);
        game.PrefabCoin.AddComponent<BoxCollider2D>().isTrigger = true;
        Fill(game.PrefabCoin.AddComponent<ControlCoin>());
        game.UltimateBar = Go("UltimateBar", ingame);
        // The three skill buttons on the bar, each filled by its own sprite.
        foreach (string slot in new[] { "Fill1", "Fill2", "Fill3" })
            typeof(GameControl).GetField(slot).SetValue(game, Go(slot, game.UltimateBar.transform));
        foreach (GameObject fill in new[] { game.Fill1, game.Fill2, game.Fill3 })
            fill.AddComponent<UISprite>().fillAmount = 0;
        game.BtnUltimateVIP = Go("BtnUltimateVIP", ingame);
        game.RageBar = Go("RageBar", ingame, false).AddComponent<UI2DSprite>();
        game.textPointingame = Label("Score", ingame, "0");
        game.TxtComboCoin = Label("ComboCoin", ingame, "");
        game.TxtComboCoin.gameObject.SetActive(false);
        game.LabelBonusPoint = Label("BonusPoint", ingame, "");
        game.LabelBonusPoint.gameObject.SetActive(false);
        game.Blood = new GameObject[2];
        game.PosBlood = new TweenPosition[2];
        game.AlphaBlood = new TweenAlpha[2];
        game.ScaleBlood = new TweenScale[2];
        // Two blood splashes, each hidden, with position, scale and alpha tweens. Fade first sets
        // alpha 0 to 1, and the next two lines turn it into a fade out from 1 to 0 starting at
        // full alpha.
        for (int i = 0; i < 2; i++)
        {
            game.Blood[i] = Go("Blood" + (i + 1), ingame, false);
            game.PosBlood[i] = Tween<TweenPosition>(game.Blood[i]);
            game.AlphaBlood[i] = Fade(game.Blood[i], 1);
            game.AlphaBlood[i].from = 1;
            game.AlphaBlood[i].to = 0;
            game.ScaleBlood[i] = Tween<TweenScale>(game.Blood[i]);
        }
        // Child of the rage bar, inactive until the scripts show it.
        game.ParticleRageBar = Go("ParticleRageBar", game.RageBar.transform, false);
        game.Particle = Prefab("Particle");
        game.Particle.AddComponent<Animator>();
        game.prefabKiemKhi = Prefab("KiemKhi");
        // The projectile template is tagged like the player's weapon child and carries a
        // Rigidbody2D and a trigger collider.
        game.prefabKiemKhi.tag = "Weapon";
        game.prefabKiemKhi.AddComponent<Rigidbody2D>();
        game.prefabKiemKhi.AddComponent<BoxCollider2D>().isTrigger = true;
        // Every GameControl field assigned above is now non-null, so Fill only blanks the fields
        // left empty.
        Fill(game);

        LeftWave left = Go("LeftWave", null).AddComponent<LeftWave>();
        RightWave right = Go("RightWave", null).AddComponent<RightWave>();
        // Both waves share the same array of five enemy templates. For example, AIShield is the
        // only one with a shield, and AIMeatball is worth 0 points. The arguments run: id, HP,
        // points, speed, shield.
        left.AI = right.AI = new[]
        {
            Enemy("AIBasic", AIControl.Type.Basic, 0, 1, 100, 2.5f, false),
            Enemy("AITrickster", AIControl.Type.Trikster, 1, 2, 200, 2.5f, false),
            Enemy("AIMeatball", AIControl.Type.Meatball, 2, 1, 0, 2f, false),
            Enemy("AIShield", AIControl.Type.Shield, 3, 1, 300, 2f, true),
            Enemy("AIRunner", AIControl.Type.Basic, 4, 1, 150, 3.5f, false)
        };
        // Only the right wave has a boss: id 5, HP 8, worth 1000 points, and slower than every
        // normal enemy.
        right.Boss = Enemy("AIBoss", AIControl.Type.Boss, 5, 8, 1000, 1.5f, false);

        MenuControl menu = Go("MenuControl", null).AddComponent<MenuControl>();
        menu.PanelHome = home.gameObject;
        menu.PanelIngame = ingame.gameObject;
        menu.PanelShop = shop.gameObject;
        menu.PanelMenu = Go("PanelMenu", ui, true);
        Fade(menu.PanelMenu, 0);
        // The menu pages are inactive; order matters, because index 0 is taken as the goal page
        // and index 1 as the settings page further down.
        menu.PanelinMenu = new[] { Go("PanelGoal", menu.PanelMenu.transform, false), Go("PanelSetting", menu.PanelMenu.transform, false), Go("PanelStats", menu.PanelMenu.transform, false) };
        // The shop pages are on at load, hidden by the shop's zero scale, so that every item in them
        // registers with MenuControl.
        menu.PanelInShop = new[] { Go("PanelPurchase", shop, true), Go("PanelWorkshop", shop, true), Go("PanelItems", shop, true) };
        // The pages get alpha 1, so they show whenever they are active and their parent panel's
        // fade is up.
        foreach (GameObject panel in menu.PanelinMenu)
            Fade(panel, 1);
        foreach (GameObject panel in menu.PanelInShop)
            Fade(panel, 1);
        menu.PanelSettingIngame = Go("PanelSettingIngame", ui, true);
        Fade(menu.PanelSettingIngame, 0);
        menu.PanelGameOver = Go("PanelGameOver", ui, false);
        menu.PanelTraThuong = Go("PanelTraThuong", ui, false);
        // A scale tween from zero, left disabled like every Tween, for the panel to grow in when
        // played.
        Tween<TweenScale>(menu.PanelTraThuong).from = Vector3.zero;
        menu.PanelVipAcess = Go("PanelVipAcess", ui, false);
        Tween<TweenScale>(menu.PanelVipAcess).from = Vector3.zero;
        menu.PanelDieukien = Go("PanelDieukien", ui, false);
        menu.PanelLuckySpin = Go("PanelLuckySpin", ui, false);
        menu.MissionIngameTop = Go("MissionIngameTop", ingame);
        Fade(menu.MissionIngameTop, 0);
        // Fade returns the TweenAlpha, so BgRain holds the fade component rather than the object.
        menu.BgRain = Fade(Go("BgRain", ui), 0);
        menu.EffectRain = Go("EffectRain", ui, false);
        menu.DenNhapnhay = new[] { Go("Light1", ui, false), Go("Light2", ui, false), Go("Light3", ui, false) };
        menu.DenVip = Go("LightVip", ui, false);
        // Index 1 of PanelinMenu is PanelSetting, by the order of the array built above.
        Transform setting = menu.PanelinMenu[1].transform;
        menu.NutSound = Go("NutSound", setting);
        menu.NutMusic = Go("NutMusic", setting);
        // Each toggle starts with its On child active and its Off child inactive.
        foreach (GameObject nut in new[] { menu.NutSound, menu.NutMusic })
        {
            Go("On", nut.transform);
            Go("Off", nut.transform, false);
        }
        menu.Country = Go("Country", setting);
        // Children named "0" and "1", both inactive.
        Go("0", menu.Country.transform, false);
        Go("1", menu.Country.transform, false);
        // BienShop holds the 1 by 1 solid collider; when its button is linked below, Button finds
        // this collider and adds no second one.
        menu.BienShop = Box3(Go("BienShop", home), Vector3.one, false);
        menu.BtnCoinMenu = Go("BtnCoinMenu", home);
        menu.BtnFB = Go("BtnFB", home);
        menu.BtnInsta = Go("BtnInsta", home);
        menu.BtnBuyVip = Go("BtnBuyVip", shop);
        menu.BtnNextChar = Go("BtnNextChar", shop);
        menu.BtnBackChar = Go("BtnBackChar", shop);
        menu.OpenGift = Go("OpenGift", home);
        // A TextMesh needs a MeshRenderer on the same object to be drawn.
        menu.textShop = Go("textShop", home).AddComponent<TextMesh>();
        menu.textShop.gameObject.AddComponent<MeshRenderer>();
        menu.Point = Label("Point", ingame, "0");
        menu.lblTimeingame = Label("Time", ingame, "0");
        menu.ScoreHighest = Label("ScoreHighest", home, "0");
        Transform over = menu.PanelGameOver.transform;
        // Survival time and coins go on the game-over panel, but the kill count goes on the
        // in-game panel.
        menu.ScoreSurvivalTime = Label("SurvivalTime", over, "0");
        menu.ScoreEnemyKilled = Label("EnemyKilled", ingame, "0");
        menu.ScoreCoinCollect = Label("CoinCollect", over, "0");
        menu.LabelTrathuong = Label("Reward", menu.PanelTraThuong.transform, "");
        menu.CoinReward = new[] { 50, 100, 150, 200 };

        // Index 2 of PanelInShop is PanelItems.
        Transform items = menu.PanelInShop[2].transform;
        menu.LabelWeaponName = Label("WeaponName", items, "");
        menu.LabelPriceUnlock = Label("PriceUnlock", items, "");
        menu.NutWeapon = Go("NutWeapon", items);
        menu.NutHat = Go("NutHat", items);
        menu.ButtonUnlockRandom = Go("ButtonUnlockRandom", items);
        menu.ButtonWatchVideo = Go("ButtonWatchVideo", items);
        menu.ScrollWeapon = Go("ScrollWeapon", items).AddComponent<UIScrollView>();
        menu.ScrollHat = Go("ScrollHat", items).AddComponent<UIScrollView>();
        menu.GachduoiShop = new UISprite[4];
        for (int i = 0; i < 4; i++)
            menu.GachduoiShop[i] = Go("Tab" + i, shop).AddComponent<UISprite>();
        menu.GridWeapon = Go("GridWeapon", items);
        menu.GridHelmet = Go("GridHelmet", items);
        string[] weaponGroups = { "1", "2", "3", "4", "5", "6" };
        string[] hatGroups = { "1", "2" };
        // Nuts gives each group an inactive child named after it, under the matching tab.
        menu.GridNutdoWeapon = Nuts(menu.NutWeapon.transform, weaponGroups);
        menu.GridNutdoHelmet = Nuts(menu.NutHat.transform, hatGroups);
        Transform weaponGrid = Grid(menu.GridWeapon.transform);
        for (int g = 0; g < weaponGroups.Length; g++)
        {
            // Group prices run 0 for the first group, then 500 + 250 × g. For example, g = 1 costs
            // 750 and g = 5 costs 1750.
            Transform group = Group(weaponGroups[g], weaponGrid, g == 0 ? 0 : 500 + 250 * g);
            for (int k = 0; k < 3; k++)
            {
                // Three weapons per group with IDs g × 3 + k, running 0 to 17, and an IDtype of g
                // + 1. Weapon 7, for example, is in group 3 with icon weapon_7.
                WeaponChoose weapon = Go("Weapon" + (g * 3 + k), group).AddComponent<WeaponChoose>();
                weapon.ID = g * 3 + k;
                weapon.IDtype = g + 1;
                ItemParts(weapon, "weapon_" + weapon.ID);
                Item(weapon, menu.ScrollWeapon);
            }
        }
        Transform hatGrid = Grid(menu.GridHelmet.transform);
        for (int g = 0; g < hatGroups.Length; g++)
        {
            // Hat groups cost 400 + 400 × g, giving 400 and 800.
            Transform group = Group(hatGroups[g], hatGrid, 400 + 400 * g);
            for (int k = 0; k < 4; k++)
            {
                HelmetChoose hat = Go("Helmet" + (g * 4 + k), group).AddComponent<HelmetChoose>();
                hat.ID = g * 4 + k;
                // Hat IDs run 0 to 7; hat 0 uses 42 and hat n uses 50 + n. For example, hat 3 gets
                // 53 and the icon helmet_53.
                hat.IDHelmet = hat.ID == 0 ? 42 : 50 + hat.ID;
                ItemParts(hat, "helmet_" + hat.IDHelmet);
                Item(hat, menu.ScrollHat);
            }
        }

        Transform purchase = menu.PanelInShop[0].transform;
        menu.GridPack = Go("GridPack", purchase).AddComponent<UIGrid>();
        string[] packs = { "PackRemoveAds", "PackX2Coin", "Pack700", "Pack2400", "Pack3600", "Pack8500", "Pack16000" };
        // Pack IDs skip 2 and index CoinPacks set further down. For example, Pack700 has ID 3, and
        // CoinPacks[3] is 700. The two non-coin packs, IDs 0 and 1, map to 0 coins.
        int[] packIds = { 0, 1, 3, 4, 5, 6, 7 };
        for (int i = 0; i < packs.Length; i++)
        {
            AddCoin pack = Go(packs[i], menu.GridPack.transform).AddComponent<AddCoin>();
            pack.IDcoin = packIds[i];
            pack.LabelSL = Label("Amount", pack.transform, "");
            Button(pack.gameObject, pack, "Addcoin");
            // The pack with ID 1, PackX2Coin, is also kept on the menu.
            if (pack.IDcoin == 1)
                menu.x2Coin = pack;
        }
        Transform workshop = menu.PanelInShop[1].transform;
        // Four workshop upgrades with IDs 1, 2, 4 and 5, each priced 500. Fill comes after the
        // hand-set label and sprite so that it leaves them as they are.
        foreach (int id in new[] { 1, 2, 4, 5 })
        {
            BuyItem upgrade = Go("Upgrade" + id, workshop).AddComponent<BuyItem>();
            upgrade.ID = id;
            upgrade.Price = 500;
            upgrade.lblPrice = Label("Price", upgrade.transform, "");
            upgrade.Nutlv = Go("Level", upgrade.transform).AddComponent<UISprite>();
            Button(upgrade.gameObject, upgrade, "Buyitem");
            Fill(upgrade);
        }
        // All the menu fields set above are kept; only the remaining empty ones are blanked.
        Fill(menu);

        MissionManager missions = Go("MissionManager", null).AddComponent<MissionManager>();
        Transform goal = menu.PanelinMenu[0].transform;
        missions.LabelLevel = Label("Level", goal, "");
        missions.mission = new Mission[3];
        // Three mission rows with indexes 0 to 2, each with its Done mark hidden.
        for (int i = 0; i < 3; i++)
        {
            Mission row = Go("Mission" + (i + 1), goal).AddComponent<Mission>();
            row.index = i;
            row.LabelText = Label("Task" + (i + 1), row.transform, "");
            row.LabelProgress = Label("Progress" + (i + 1), row.transform, "");
            row.Done = Go("Done", row.transform, false);
            missions.mission[i] = row;
        }

        DataManager data = Go("DataManager", null).AddComponent<DataManager>();
        data.PanelDailyBonus = Go("PanelDailyBonus", ui, false);
        data.GroupDailyBonus = Go("GroupDailyBonus", data.PanelDailyBonus.transform);
        // Daily coins rise by 50 a day, from 100 on day 1 to 550 on day 10.
        data.coinDaily = new[] { 100, 150, 200, 250, 300, 350, 400, 450, 500, 550 };
        data.listDailyItem = new DailyBonus[10];
        for (int i = 0; i < 10; i++)
        {
            DailyBonus day = Go("Day" + (i + 1), data.PanelDailyBonus.transform).AddComponent<DailyBonus>();
            day.idDaily = i + 1;
            day.LabelDay = Label("Day" + (i + 1), day.transform, "");
            // Days 4, 7 and 10 (i = 3, 6, 9) show "Gift"; the i > 0 test keeps day 1 at "100".
            day.LabelReward = Label("Reward", day.transform, i % 3 == 0 && i > 0 ? "Gift" : data.coinDaily[i].ToString());
            day.TabClaimed = Go("Claimed", day.transform, false);
            data.listDailyItem[i] = day;
        }

        CoinManager coins = Go("CoinManager", null).AddComponent<CoinManager>();
        coins.txtCoinInGameplay = Label("Coins", ui, "");
        coins.CoinPacks = new[] { 0, 0, 0, 700, 2400, 3600, 8500, 16000 };

        Fill(Go("Sound", null).AddComponent<Sound>());
        Music music = Go("Music", null).AddComponent<Music>();
        music.gameObject.AddComponent<AudioSource>().clip = new AudioClip("theme");
        MultiLanguage language = Go("MultiLanguage", null).AddComponent<MultiLanguage>();
        language.Yougain = Label("Yougain", menu.PanelTraThuong.transform, "");
        LuckySpinUI spin = Go("LuckySpin", menu.PanelTraThuong.transform).AddComponent<LuckySpinUI>();
        spin.sprIcon = Go("Icon", spin.transform).AddComponent<UISprite>();

        // The buttons, each on the panel where it sits and linked to the method its onClick calls.
        Buttons(home, menu, "GameStart", "BtnMenu");
        Buttons(menu.PanelMenu.transform, menu, "BtnBack", "BtnGoal", "BtnSetting", "BtnStats");
        Buttons(setting, menu, "BtnSoundOn", "BtnSoundOff", "BtnMusicOn", "BtnMusicOff", "BtnNext", "BtnPrevious", "Termofuse", "Policy");
        // ResetData sits on the settings page but calls GameControl.
        Buttons(setting, game, "ResetData");
        Buttons(shop, menu, "BtnBackShop", "BtnSpecialSkill", "BtnWeapon", "BtnHat", "BtnPurchase", "BtnVipAccess", "BtnInfo");
        Buttons(menu.PanelVipAcess.transform, menu, "BtnBackVipAcess");
        Buttons(menu.PanelDieukien.transform, menu, "BtnBackDieukien");
        Buttons(ingame, menu, "BtnSettingIngame");
        Buttons(menu.PanelSettingIngame.transform, menu, "BtnResume", "BtnHome");
        Buttons(menu.PanelGameOver.transform, menu, "Replay", "BtnHome");
        Buttons(menu.PanelTraThuong.transform, menu, "BtnClaimTrathuong");
        Buttons(data.GroupDailyBonus.transform, data, "ClaimDaily", "ClaimDailyX2");
        // The link reuses BienShop's existing collider.
        Button(menu.BienShop.gameObject, menu, "BtnShop");
        Button(menu.BtnCoinMenu, menu, "BtnCoin");
        Button(menu.BtnFB, menu, "BtnFaceBook");
        Button(menu.BtnInsta, menu, "BtnInstaGram");
        Button(menu.OpenGift, menu, "BtnOpenGift");
        Button(menu.BtnBuyVip, menu, "BtnPurchaseVip");
        // The next and back character buttons both call BtnChooseChar.
        Button(menu.BtnNextChar, menu, "BtnChooseChar");
        Button(menu.BtnBackChar, menu, "BtnChooseChar");
        Button(menu.ButtonUnlockRandom, menu, "BtnUnlockRandom");
        Button(menu.ButtonWatchVideo, menu, "BtnWatchVideo");
        Button(game.BtnUltimateVIP, game, "Ultimate");
        // The skill slots have no collider, so Button gives each a 1 by 1 box.
        Button(game.Fill1, game, "Ultimate1");
        Button(game.Fill2, game, "Ultimate2");
        Button(game.Fill3, game, "Ultimate3");
    }

    /// <summary>
    /// SetParent keeps the world position by default, so the local position is reset afterwards to
    /// put the child at its parent's origin. An object made with active false stays inactive until
    /// a script turns it on.
    /// </summary>
    static GameObject Go(string name, Transform parent, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent);
            go.transform.localPosition = Vector3.zero;
        }
        go.SetActive(active);
        return go;
    }

    static GameObject Prefab(string name)
    {
        // Builds the object with Go, without a parent, and returns what EngineHost.Prefab gives
        // back for it.
        return EngineHost.Prefab(Go(name, null));
    }

    static UILabel Label(string name, Transform parent, string text)
    {
        UILabel label = Go(name, parent).AddComponent<UILabel>();
        label.text = text;
        return label;
    }

    // Tweens in a scene wait, disabled, for the scripts to play them.
    static T Tween<T>(GameObject go) where T : UITweener, new()
    {
        T tween = go.AddComponent<T>();
        // A disabled tween keeps its value until a script enables or plays it; 0.3 s is the
        // default length, and Slide shortens it.
        tween.enabled = false;
        tween.duration = 0.3f;
        return tween;
    }

    /// <summary>
    /// Alpha always runs 0 to 1. The starting value decides visibility: 0 hides the object for
    /// Host.Shown, and 1 shows it.
    /// </summary>
    static TweenAlpha Fade(GameObject go, float value)
    {
        TweenAlpha fade = Tween<TweenAlpha>(go);
        fade.from = 0;
        fade.to = 1;
        fade.value = value;
        return fade;
    }

    static void Slide(GameObject go)
    {
        Tween<TweenPosition>(go).duration = 0.15f;
    }

    static Collider Box3(GameObject go, Vector3 size, bool trigger)
    {
        // Returned as the base Collider, so it can be stored in a field of that type.
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// Every 2D box made here is a trigger.
    /// </summary>
    static BoxCollider2D Box2(GameObject go, Vector2 size)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = size;
        box.isTrigger = true;
        return box;
    }

    // A button as NGUI's: a box collider, and its onClick's target and method.
    static ButtonLink Button(GameObject button, MonoBehaviour target, string method)
    {
        // A collider already on the object is reused. This is why one object can carry several
        // links, as Item does, with a single box.
        if (button.GetComponent<Collider>() == null)
            Box3(button, Vector3.one, false);
        ButtonLink link = button.AddComponent<ButtonLink>();
        link.target = target;
        link.method = method;
        return link;
    }

    static void Buttons(Transform panel, MonoBehaviour target, params string[] methods)
    {
        // One child per method, named after it, each linked to the same target.
        foreach (string method in methods)
            Button(Go(method, panel), target, method);
    }

    // A shop item is pressed to choose it; a drag of its scroll view centres its group (bla).
    static void Item(MonoBehaviour item, UIScrollView scroll)
    {
        // The first link adds the item's 1 by 1 box and the second reuses it. Only the second
        // carries the scroll view, so Host finds that one only while the scroll view is enabled.
        Button(item.gameObject, item, "ChooseItem");
        Button(item.gameObject, item, "bla").scrollView = scroll;
    }

    static PlayerControl Fighter(string name, bool vip, Transform shop)
    {
        GameObject go = Go(name, shop);
        go.AddComponent<SkeletonAnimation>();
        PlayerControl player = go.AddComponent<PlayerControl>();
        player.PlayerVip = vip;
        // A null shop means an in-game fighter: tagged Player, standing at Ground, with a 1 by 2
        // body and a wider 3 by 2 weapon trigger on a child tagged Weapon.
        if (shop == null)
        {
            go.tag = "Player";
            go.transform.position = new Vector3(0, Ground, 0);
            Box2(go, new Vector2(1, 2));
            GameObject weapon = Go("Weapon", go.transform);
            weapon.tag = "Weapon";
            player.Weapon = Box2(weapon, new Vector2(3, 2));
        }
        return player;
    }

    static AIControl Enemy(string name, AIControl.Type type, int id, float hp, int point, float speed, bool shield)
    {
        // The enemy is built on a prefab object, and its parts and stats are added to it. Every
        // enemy looks for another enemy 5 apart.
        GameObject go = Prefab(name);
        go.AddComponent<SkeletonAnimation>();
        go.AddComponent<AudioSource>();
        Box2(go, new Vector2(1, 2));
        AIControl ai = go.AddComponent<AIControl>();
        ai.AIType = type;
        ai.ID = id;
        ai.HP = hp;
        ai.Point = point;
        ai.speed = speed;
        ai.isShield = shield;
        ai.distanceEnemy = 5;
        // The hit check, the HP text and both puppets start inactive; the Ray child is active and
        // sits 0.6 ahead on x.
        ai.CheckHit = Go("CheckHit", go.transform, false);
        ai.Ray = Go("Ray", go.transform);
        ai.Ray.transform.localPosition = new Vector3(0.6f, 0, 0);
        ai.HPtext = Go("HP", go.transform, false).AddComponent<TextMesh>();
        ai.HPtext.gameObject.AddComponent<MeshRenderer>();
        ai.Puppet = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            // Each puppet has a Rigidbody2D for the body and one for a Head child.
            GameObject puppet = Go("Puppet" + i, go.transform, false);
            RagDollPart part = puppet.AddComponent<RagDollPart>();
            part.Body = puppet.AddComponent<Rigidbody2D>();
            part.Part = Go("Head", puppet.transform).AddComponent<Rigidbody2D>();
            ai.Puppet[i] = puppet;
        }
        // Fill runs after the hand-set parts, and the finished object goes to EngineHost.Prefab
        // again.
        Fill(ai);
        EngineHost.Prefab(go);
        return ai;
    }

    static Transform Grid(Transform holder)
    {
        GameObject grid = Go("Grid", holder);
        // Each item grid centres on its children through UICenterOnChild.
        grid.AddComponent<UICenterOnChild>();
        return grid.transform;
    }

    static Transform Group(string name, Transform grid, int price)
    {
        GameObject group = Go(name, grid);
        // A group's unlock price lives on its own PriceUnlock component.
        group.AddComponent<PriceUnlock>().Price = price;
        return group.transform;
    }

    static GameObject[] Nuts(Transform parent, string[] names)
    {
        GameObject[] nuts = new GameObject[names.Length];
        for (int i = 0; i < names.Length; i++)
            nuts[i] = Go(names[i], parent, false);
        return nuts;
    }

    // Lock, Unlock (child 2 holds the icon), Equip and NotEquip of a shop item.
    static void ItemParts(Component item, string icon)
    {
        GameObject unlock = Go("Unlock", item.transform);
        Go("Frame", unlock.transform);
        Go("Shadow", unlock.transform);
        Go("Icon", unlock.transform).AddComponent<UISprite>().spriteName = icon;
        Type type = item.GetType();
        // The four fields are looked up by name, so WeaponChoose and HelmetChoose must each
        // declare public fields with these exact names. The item's Fill call comes after them, so
        // they are kept.
        type.GetField("Unlock").SetValue(item, unlock);
        type.GetField("Lock").SetValue(item, Go("Lock", item.transform));
        type.GetField("Equip").SetValue(item, Go("Equip", item.transform, false));
        type.GetField("NotEquip").SetValue(item, Go("NotEquip", item.transform));
        Fill(item);
    }

    // Like a scene file's blank placeholders: each still empty field of an object or engine part
    // gets a blank child of that name.
    static void Fill(Component owner)
    {
        // Only public instance fields are visited. ReferenceEquals tests for a true null reference
        // and so bypasses Unity's overloaded null check.
        foreach (FieldInfo f in owner.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            if (!ReferenceEquals(f.GetValue(owner), null))
                continue;
            // The match is on the exact field type. A field of another type, a derived type such
            // as BoxCollider, or an array stays null.
            Type type = f.FieldType;
            if (type == typeof(AudioClip))
                f.SetValue(owner, new AudioClip(f.Name));
            else if (type == typeof(GameObject))
                f.SetValue(owner, Go(f.Name, owner.transform));
            else if (type == typeof(Collider))
                f.SetValue(owner, Box3(Go(f.Name, owner.transform), Vector3.one, false));
            else if (type == typeof(TweenAlpha))
                f.SetValue(owner, Fade(Go(f.Name, owner.transform), 1));
            else if (Array.IndexOf(new[] { typeof(UILabel), typeof(UISprite), typeof(UI2DSprite), typeof(AudioSource), typeof(TextMesh) }, type) >= 0)
                f.SetValue(owner, typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(Go(f.Name, owner.transform), null));
        }
    }
}
