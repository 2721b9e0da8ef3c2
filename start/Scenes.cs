// The host's scenes: builds Intro, Intro_2, Playground and Loading in code, as the scene files would hold them.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Ixverix.DeviceConsole;

public static class Scenes
{
    /// <summary>
    /// Builds a fresh run: the host, native plugin and store bindings are reset first so a repeated
    /// Boot inherits no state, then output, save folder and Random seed are set before any scene
    /// code runs. The four scenes are only registered here; each builder runs when its name is
    /// loaded, and Intro is loaded at once.
    /// </summary>
    public static void Boot(TextWriter output, string persistentPath, int seed)
    {
        Host.Reset();
        VoxelBusters.NativePlugins.NPBinding.Reset();
        UnityEngine.Purchasing.Store.Reset();
        Host.Out = output;
        Application.persistentDataPath = persistentPath;
        // The same seed gives the same Random sequence, so Random-driven choices repeat between
        // runs given equal input.
        Random.InitState(seed);
        Host.RegisterScene("Intro", Intro);
        Host.RegisterScene("Intro_2", Intro_2);
        Host.RegisterScene("Playground", Playground);
        Host.RegisterScene("Loading", Loading);
        Host.LoadScene("Intro");
    }

    static void Intro()
    {
        // Intro holds the managers that, like Save_Load, UserProp_N_Mstone, Mng_UnityAds and
        // Mng_Billing, keep their first copy across scene loads; later scenes reach them through
        // Instance, and loading Intro a second time would add copies that destroy themselves.
        var game = Obj("Mng_Game");
        game.AddComponent<AudioSource>().clip = new AudioClip("Music", 120f);
        game.AddComponent<Mng_Game>().versioninfo = "1.0";

        var np = Add<Mng_NP_Android>("Mng_NP_Android");
        np.achievementsReportedBefore = new List<string>();
        np.myShareMsg = "I drove this far on the road. Can you beat me?";

        var user = Add<UserProp_N_Mstone>("UserProp_N_Mstone");
        user.licenseNames = new[] { "Rookie", "Amateur", "Pro", "Master", "Legend" };
        // Distances increase with one per name: a record of 9000 passes 3000 and 8000, so
        // SetUserLicense_N_SyncAchievement ends on Amateur and reports Rookie's and Amateur's
        // achievements if they were not completed before.
        user.licenseDistances = new long[] { 3000, 8000, 15000, 30000, 50000 };
        // Sprites and achievement ids are derived from the names, keeping all four arrays the same
        // length, which the licence and milestone loops index by licenseNames.Length.
        user.sprLicenses = user.licenseNames.Select(n => new Sprite { name = n }).ToArray();
        user.licenseAchievementIDs = user.licenseNames.Select(n => "achievement_" + n.ToLower()).ToArray();
        // Stays shown until a record reaches 3000, because the licence loop changes userLicense
        // only for a reached tier.
        user.userLicense = "Learner";

        Add<Save_Load>("Save_Load");
        Add<Mng_Admob>("Mng_Admob");
        // Matches the 20 coins in the Loading scene's reward notice text.
        Add<Mng_UnityAds>("Mng_UnityAds").rewardCoins = 20;
        // The id Mng_Billing buys and searches for among restored product ids.
        Add<Mng_Billing>("Mng_Billing").productID_NoAds = "no_ads";
        Add<DC>("DC");
        Add<Mng_Scene_Intro>("Mng_Scene_Intro");
    }

    static void Intro_2()
    {
        Add<Mng_Scene_Intro2>("Mng_Scene_Intro2");
    }

    static void Playground()
    {
        var camera = Obj("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        // Above and behind the car, at the same x as its 5.5 start.
        camera.transform.position = new Vector3(5.5f, 12f, -8f);

        Add<Mng_Scene_Playground>("Mng_Scene_Playground");

        // The road: four spawn points across it, 60 ahead of the car.
        var bg = Add<BGMove>("BGMove");
        bg.scrollSpeed = 8f;
        bg.tileSizeZ = 10f;
        bg.backGroundToMove = Obj("Road", bg.transform).transform;
        bg.treesToMove = Obj("Trees", bg.transform).transform;
        bg.spawningPos_Car = new Transform[4];
        for (int i = 0; i < 4; i++)
        {
            bg.spawningPos_Car[i] = Obj("SpawnPos_" + i, bg.transform).transform;
            // Spawn lanes sit at x 1, 4, 7 and 10, three apart and all at z 60; the car's 5.5 lies
            // between the second and third.
            bg.spawningPos_Car[i].position = new Vector3(1f + 3f * i, 0f, 60f);
        }
        foreach (var x in new[] { -3f, 13f })
        {
            var curb = Obj(x < 0 ? "Curb_L" : "Curb_R");
            // Curbs at x -3 and 13 are 2 wide, so their inner faces at -2 and 12 bound the
            // drivable road, and they are 400 long along z.
            curb.transform.position = new Vector3(x, 0f, 0f);
            curb.AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 400f);
            curb.AddComponent<Staff_Curb>();
        }

        var fx = Add<EffectManager>("EffectManager");
        for (int i = 0; i < 3; i++) fx.gameObject.AddComponent<AudioSource>();
        fx.audio_btnStartClick = Clip("BtnStartClick");
        fx.audio_btnClick = Clip("BtnClick");
        fx.audio_coinGet = Clip("CoinGet");
        fx.audio_reapairKit = Clip("RepairKit");
        fx.audio_damage = Clip("Damage");
        fx.audio_bighorn = Clip("BigHorn");
        fx.audio_FirstCrash = new[] { Clip("FirstCrash_0"), Clip("FirstCrash_1") };
        fx.audios_hit = new[] { Clip("Hit_0"), Clip("Hit_1") };
        fx.audios_horn = new[] { Clip("Horn_0"), Clip("Horn_1") };
        fx.waterSplashEffect = Particle("WaterSplash", fx.transform);
        fx.freeFallEffect = Particle("FreeFall", fx.transform);
        fx.paperFireworkEffect = Particle("PaperFirework", fx.transform);
        fx.carHitPool = Enumerable.Range(0, 3).Select(i => Particle("CarHit_" + i, fx.transform)).ToArray();

        var items = Add<Mng_Item>("Mng_Item");
        items.delayCoin = 1f;
        items.delayRepairTool = 5f;
        // Eight coins and three repair kits; the super kits below reuse RepariKitMove, with
        // isSuperRepair set after Item adds the trigger and component.
        items.coinPool = Pool("CoinPool", items.transform, 8, g => Item<CoinMove>(g)).transform;
        items.repairToolPool = Pool("RepairToolPool", items.transform, 3, g => Item<RepariKitMove>(g)).transform;
        items.superRepairToolPool = Pool("SuperRepairToolPool", items.transform, 2,
            g => Item<RepariKitMove>(g).isSuperRepair = true).transform;

        var traffic = Add<Mng_VehiclePool>("Mng_VehiclePool");
        traffic.delaySpawn = 1f;
        traffic.additionalDelaySpawn = 0.5f;
        // Shared by the fill closure and advanced per child: children 0, 2, 4 and 6 get a plain
        // VehicleMove and 1, 3, 5 and 7 get a Vhc_Avenger, four of each.
        int n = 0;
        traffic.carNormal = Pool("CarNormal", traffic.transform, 8, g =>
        {
            if (n++ % 2 == 0)
            {
                Car<VehicleMove>(g, new Vector3(2f, 1f, 4f));
                return;
            }
            var avenger = Car<Vhc_Avenger>(g, new Vector3(2f, 1f, 4f));
            // Avenger speed-up: duration 1 and speed 30, against the base speed_vertical of 20 set
            // in Car.
            avenger.duration_speedUp = 1f;
            avenger.speed_speedUp = 30f;
        });
        traffic.carMrsKim = Pool("CarMrsKim", traffic.transform, 6, g =>
        {
            var blocker = Car<Vhc_Blocker>(g, new Vector3(2f, 1f, 4f));
            blocker.speed_horizontal = 6f;
            blocker.indicator_L = Obj("Indicator_L", g.transform).AddComponent<MeshRenderer>();
            blocker.indicator_R = Obj("Indicator_R", g.transform).AddComponent<MeshRenderer>();
            blocker.indicator_L.material.color = blocker.darkColor;
            blocker.indicator_R.material.color = blocker.darkColor;
        });
        // Buses are 2.4 by 8 instead of 2 by 4 and are marked KindOfVehicle.Bus, which
        // Mng_VehiclePool places differently.
        traffic.bus = Pool("Bus", traffic.transform, 4, g => Car<VehicleMove>(g, new Vector3(2.4f, 1f, 8f)).carType = KindOfVehicle.Bus);

        // The player's car, in the middle of the road.
        var car = Obj("PlayerCar");
        car.tag = "Player";
        // Starts at x 5.5, midway between the spawn lanes at 4 and 7 and equal to drive's default
        // target.
        car.transform.position = new Vector3(5.5f, 0f, 0f);
        car.AddComponent<Rigidbody>();
        car.AddComponent<BoxCollider>().size = new Vector3(1.6f, 1f, 3f);
        car.AddComponent<AudioSource>().clip = new AudioClip("Engine", 1f);
        var move = car.AddComponent<PlayerMove>();
        move.velocityMax = 4f;
        move.fakeGravity = 6f;
        move.userForce = 12f;
        move.coef_Rotating = 1f;
        var health = car.AddComponent<PlayerHealth>();
        var body = Obj("CarBody", car.transform);
        health.anim = body.AddComponent<Animator>();
        health.meshesToInvincible = new[]
        {
            Obj("Body", body.transform).AddComponent<MeshRenderer>(),
            Obj("Wheels", body.transform).AddComponent<MeshRenderer>()
        };
        health.rearSmoke = Particle("RearSmoke", car.transform);
        health.bonnetSmoke = Particle("BonnetSmoke", car.transform);
        health.bonnetSmoke.gameObject.SetActive(false);
        health.ptcs_SuperRepair = Particle("SuperRepair", car.transform);
        health.ptc_NorRepair = Particle("NorRepair", car.transform);
        var mark = Obj("WarningMark", car.transform);
        mark.AddComponent<AutoDeactivator>().lifeSpan = 1f;
        mark.SetActive(false);
        health.warningMark = mark.transform;

        // The HUD canvas.
        var ui = Add<Mng_UI>("Mng_UI");
        ui.greyPanel = Obj("GreyPanel", ui.transform);
        ui.greyPanel.SetActive(false);
        ui.tutPanel = Obj("TutPanel", ui.transform);
        ui.tutPanel.AddComponent<Animator>();
        // Wire gives the tutorial panel itself a Button, so tapping anywhere on it calls
        // OnPressed_Tutorial; its name keeps it out of the click-sound loop below.
        Wire(ui.tutPanel, ui.OnPressed_Tutorial);
        ui.tutPanel.SetActive(false);
        ui.btn_Start = Btn("BtnStart", ui.transform, ui.OnPressed_BtnStart);
        Btn("BtnSetting", ui.transform, ui.OnPressed_BtnSetting);
        ui.slider_Distance = Obj("Slider_Distance", ui.transform).AddComponent<Slider>();
        ui.txt_Distance = Txt("txt_Distance", ui.transform, "0.00km");
        ui.txt_Alarm = Txt("txt_Alarm", ui.transform, "");
        ui.txt_Alarm.gameObject.AddComponent<Animator>();
        ui.txt_NumCoin = Txt("txt_NumCoin", ui.transform, "0");
        var indicator = Obj("Indicator_HiScoreLocal");
        ui.Indicator_HiScoreLocal = indicator.AddComponent<RectTransform>();
        indicator.transform.parent = ui.transform;
        var hud = Add<Staff_DistanceHUD>("DistanceHUD", ui.transform);
        hud.gameObject.AddComponent<Animator>();
        hud.txtToGo = Txt("txtToGo", hud.transform, "");
        hud.txtToGo_plusOne = Txt("txtToGo_plusOne", hud.transform, "");
        hud.imgToGo_plusOne = Obj("imgToGo_plusOne", hud.transform).AddComponent<Image>();
        // The HUD reads the same Slider that Mng_UI holds as slider_Distance.
        hud.sliderDist = ui.slider_Distance;
        ui.staff_DistanceHUD = hud;

        var hint = Obj("txt_Instruction");
        hint.AddComponent<RectTransform>();
        hint.transform.parent = ui.transform;
        hint.AddComponent<Text>().text = "";
        hint.AddComponent<Staff_Instruction>().txt_Damaged = "Car Damaged!";

        var setting = Add<Mng_Setting>("Mng_Setting", ui.transform);
        setting.settingMenus = Obj("SettingMenus", setting.transform);
        setting.sprt_soundOn = new Sprite { name = "SoundOn" };
        setting.sprt_soundOff = new Sprite { name = "SoundOff" };
        var music = Btn("BtnMusic", setting.settingMenus.transform, setting.OnPressed_BtnMusic);
        setting.img_soundBtn = music.gameObject.AddComponent<Image>();
        setting.img_soundBtn.sprite = setting.sprt_soundOn;
        Btn("BtnRestore", setting.settingMenus.transform, setting.OnPressed_BtnRestore);
        // BtnSaveEmpty sits in the settings menu but calls Mng_UI's handler.
        Btn("BtnSaveEmpty", setting.settingMenus.transform, ui.OnPressed_BtnSaveEmpty);
        setting.settingMenus.SetActive(false);
        setting.preLoader = Obj("PreLoader", setting.transform);
        // Hidden until a restore is requested; Mng_Billing.HidePreLoader hides it again when the
        // store answers.
        setting.preLoader.SetActive(false);

        var over = Add<Mng_GameOverMenu>("Mng_GameOverMenu", ui.transform);
        over.gameOverMenus = Obj("GameOverMenus", over.transform);
        var menus = over.gameOverMenus.transform;
        over.continueBtn = Btn("BtnContinue", menus, over.OnPressed_BtnContinue);
        over.QtyCoinForCntn = Txt("QtyCoinForCntn", menus, "X 10");
        Btn("BtnRestart", menus, over.OnPressed_BtnRestart);
        Btn("BtnLBoard", menus, over.OnPressed_BtnLBoard);
        Btn("BtnShare", menus, over.OnPressed_BtnShareSheet);
        Btn("BtnAchievement", menus, over.OnPressed_BtnAchievement);
        // Playground's own game-over menu is separate from the one the Loading scene builds; its
        // Continue button and coin price text are wired for the continue option.
        over.gameOverMenus.SetActive(false);

        Add<EscaperForPG>("EscaperForPG");

        // The menus' buttons also click (Mng_UI.MakeClickSound); Start and the tutorial play their own sounds.
        foreach (var go in Host.Objects)
        {
            // Runs after every object above exists, so it reaches all their Buttons; a UnityEvent
            // calls listeners in the order they were added, so the click sound follows each
            // button's own handler.
            if (go.GetComponent<Button>() != null && go.name != "BtnStart" && go.name != "TutPanel")
            {
                go.GetComponent<Button>().onClick.AddListener(ui.MakeClickSound);
            }
        }
    }

    static void Loading()
    {
        var mng = Add<Mng_Scene_Loading>("Mng_Scene_Loading");
        // Two AudioSources for the loading manager's clips; Counting and Fanfare get lengths of 3
        // and 2 instead of Clip's 0.5.
        mng.gameObject.AddComponent<AudioSource>();
        mng.gameObject.AddComponent<AudioSource>();
        mng.audio_Start = Clip("Start");
        mng.audio_Counting = new AudioClip("Counting", 3f);
        mng.audio_Arrow = Clip("Arrow");
        mng.audio_Stamp = Clip("Stamp");
        mng.audio_fanfar = new AudioClip("Fanfare", 2f);
        mng.ptc_Confetti = Particle("Confetti", mng.transform);
        mng.txt_MenuTitle = Txt("txt_MenuTitle", mng.transform, "Game Over");
        mng.txt_UserRecord = Txt("txt_UserRecord", mng.transform, "");
        mng.txt_UserRank = Txt("txt_UserRank", mng.transform, "");
        mng.preLoader = Obj("PreLoader", mng.transform);
        // This preLoader is the one HidePreLoader finds through Mng_Scene_Loading.Instance after a
        // purchase answer.
        mng.preLoader.SetActive(false);
        mng.info_AdReward = Obj("Info_AdReward", mng.transform);
        Txt("txt_AdReward", mng.info_AdReward.transform, "You got 20 coins!");
        // Hidden until a finished rewarded video makes Mng_UnityAds call Notify_RewardAd on this
        // scene's manager.
        mng.info_AdReward.SetActive(false);

        mng.gameOverMenus = Obj("GameOverMenus", mng.transform);
        var menus = mng.gameOverMenus.transform;
        Btn("BtnRestart", menus, mng.OnPressed_BtnRestart);
        Btn("BtnLBoard", menus, mng.OnPressed_BtnLBoard);
        Btn("BtnShare", menus, mng.OnPressed_BtnShareSheet);
        Btn("BtnAchievement", menus, mng.OnPressed_BtnAchievement);
        mng.btn_NoAd = Btn("BtnNoAd", menus, mng.OnPressed_BtnRemoveAds);
        mng.btn_FB = Btn("BtnFB", menus, mng.OnPressed_BtnFB);
        mng.btn_VideoNCoin = Btn("BtnVideoNCoin", menus, mng.OnPressed_BtnReward);

        // The Pop clip's events.
        var board = Add<Staff_Scoreboard>("Scoreboard");
        var anim = board.gameObject.AddComponent<Animator>();
        // Events at 0.3, 0.6 and 1.0 of the Pop clip call these scoreboard methods by name, in
        // that order.
        anim.AddEvent("Pop", 0.3f, "RequestArrowSound");
        anim.AddEvent("Pop", 0.6f, "RequestStampSound");
        anim.AddEvent("Pop", 1.0f, "DeliverMsgForAnimCompleted");
        board.txt_UserLicense = Txt("txt_UserLicense", board.transform, "");
        board.txt_UserLastScore = Txt("txt_UserLastScore", board.transform, "");
        board.Img_UserLicense = Obj("Img_UserLicense", board.transform).AddComponent<Image>();

        var rate = Add<Staff_RateUs>("Staff_RateUs");
        rate.storeURL = "market://details?id=com.example.roadgame";
        rate.rateUsPanel = Obj("RateUsPanel", rate.transform);
        Btn("BtnRate", rate.rateUsPanel.transform, rate.OnPressed_BtnRate);
        Btn("BtnLater", rate.rateUsPanel.transform, rate.OnPressed_BtnLater);
        // The rate-us panel starts hidden; ShowNHide_RateUsPopUp shows it, and either button hides
        // it again.
        rate.rateUsPanel.SetActive(false);

        Add<SceneLoader>("SceneLoader");
    }

    static GameObject Obj(string name, Transform parent = null)
    {
        var go = new GameObject(name);
        // Without a parent the object stays at the scene root.
        if (parent != null) go.transform.parent = parent;
        return go;
    }

    static T Add<T>(string name, Transform parent = null) where T : Component
    {
        return Obj(name, parent).AddComponent<T>();
    }

    static Text Txt(string name, Transform parent, string text)
    {
        var txt = Add<Text>(name, parent);
        txt.text = text;
        return txt;
    }

    /// <summary>
    /// Adds the Button to an existing object, which lets a panel act as its own button; Btn makes a
    /// new named child first.
    /// </summary>
    static Button Wire(GameObject go, UnityAction onPressed)
    {
        var btn = go.AddComponent<Button>();
        btn.onClick.AddListener(onPressed);
        return btn;
    }

    static Button Btn(string name, Transform parent, UnityAction onPressed)
    {
        return Wire(Obj(name, parent), onPressed);
    }

    static AudioClip Clip(string name)
    {
        // Every plain clip is 0.5 long; the music, engine, counting and fanfare clips are built
        // with their own lengths.
        return new AudioClip(name, 0.5f);
    }

    static ParticleSystem Particle(string name, Transform parent)
    {
        var ptc = Add<ParticleSystem>(name, parent);
        ptc.startSize = 1f;
        return ptc;
    }

    // A pool: n inactive children, each filled in by fill, picked by a RandomChildSelector.
    static RandomChildSelector Pool(string name, Transform parent, int n, System.Action<GameObject> fill)
    {
        // Each child is filled while active and deactivated afterwards, so the pool starts with
        // every child hidden and arrayChild in creation order, such as CoinPool_0 to CoinPool_7.
        var pool = Add<RandomChildSelector>(name, parent);
        pool.arrayChild = new Transform[n];
        for (int i = 0; i < n; i++)
        {
            var child = Obj(name + "_" + i, pool.transform);
            fill(child);
            child.SetActive(false);
            pool.arrayChild[i] = child.transform;
        }
        return pool;
    }

    static T Item<T>(GameObject go) where T : ItemMove
    {
        var box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        // Items are triggers 1.6 wide and 1.6 deep, the same width as the player car's 1.6 box.
        box.size = new Vector3(1.6f, 1f, 1.6f);
        var item = go.AddComponent<T>();
        item.speed_vertical = 20f;
        return item;
    }

    // A car: a solid box, and the trigger zone ahead of it that Vhc_Avenger and Vhc_Blocker watch.
    static T Car<T>(GameObject go, Vector3 size) where T : VehicleMove
    {
        go.tag = "Vehicle";
        go.AddComponent<Rigidbody>();
        go.AddComponent<BoxCollider>().size = size;
        var zone = go.AddComponent<BoxCollider>();
        zone.isTrigger = true;
        // The zone spans local z -10 to -2 and x -4 to 4; a 4-deep car's body ends at -2, where
        // the zone begins, while an 8-deep bus reaches -4 inside it.
        zone.center = new Vector3(0f, 0f, -6f);
        zone.size = new Vector3(8f, 1f, 8f);
        var car = go.AddComponent<T>();
        // Every car, like every item, starts with speed_vertical 20.
        car.speed_vertical = 20f;
        return car;
    }
}
