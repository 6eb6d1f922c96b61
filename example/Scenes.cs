// The host's part: builds the game's two scenes in code, with plain data and blank sprites and clips, and
// wires the buttons to the methods the scene would wire.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>
/// The engine calls the builders registered here to make scenes 0 and 1; the static fields keep the
/// objects of the last-built scene for Program's commands to read.
/// </summary>
public static class Scenes
{
    /// <summary>The buttons of the scene now loaded: the object a player taps and what it calls.</summary>
    public static readonly Dictionary<string, (GameObject button, Action click)> Buttons = new Dictionary<string, (GameObject, Action)>();
    /// <summary>The panels that `screen` reports when open.</summary>
    public static readonly List<GameObject> Panels = new List<GameObject>();
    /// <summary>The filled images (progress bar, countdown) that `screen` reports when shown.</summary>
    public static readonly List<Image> Fills = new List<Image>();
    /// <summary>
    /// These three are set only while scene 1 is built; building scene 0 leaves them pointing at
    /// whatever they held before.
    /// </summary>
    public static GameCanvasControl Canvas;
    public static GarageControl Garage;
    public static DragControl Drag;

    /// <summary>
    /// Ten city names, indexed 0 to 9; the canvas gets a copy and the location generator builds its
    /// street lists from them in the same order.
    /// </summary>
    static readonly string[] Cities = { "纽约", "伦敦", "开罗", "比萨", "巴黎", "悉尼", "莫斯科", "阿格拉", "旧金山", "里约热内卢" };

    public static void Register()
    {
        // Scene numbers map to builders; Program loads scene 0 at start, and loading scene 1 runs
        // BuildGameScene.
        Engine.RegisterScene(0, BuildStartScene);
        Engine.RegisterScene(1, BuildGameScene);
    }

    /// <summary>
    /// A later registration under the same name overwrites an earlier one, so every name keeps one
    /// object and one action.
    /// </summary>
    static void Button(string name, GameObject button, Action click) => Buttons[name] = (button, click);

    static void BuildStartScene()
    {
        // Scene 0 registers no buttons or panels, so after clearing them press and the open list
        // have nothing to offer there.
        Buttons.Clear();
        Panels.Clear();
        var canvas = Obj("Start Canvas");
        var control = canvas.AddComponent<StartSceneControl>();
        // The three splash images are private serialized fields of StartSceneControl, so they go
        // through reflection instead of assignment.
        Set(control, "splash_iPhoneX", Add<Image>("Splash iPhoneX", canvas.transform));
        Set(control, "splash_iPhone", Add<Image>("Splash iPhone", canvas.transform));
        Set(control, "splash_iPad", Add<Image>("Splash iPad", canvas.transform));
        // The ads, timer and leaderboard managers are bare components on their own objects in
        // scene 0, with no fields filled here.
        Obj("AdsManager").AddComponent<AdsManagerInfo>();
        Obj("TimerManager").AddComponent<TimerManager>();
        Obj("LeaderBoardManager").AddComponent<LeaderBoardManager>();
    }

    static void BuildGameScene()
    {
        Buttons.Clear();
        Panels.Clear();
        // Fills are cleared only here, because scene 0 adds none.
        Fills.Clear();
        Obj("DeviceSupport").AddComponent<DeviceSupport>();
        var settings = BuildSettings();
        BuildHomePanel();
        var gcc = Obj("Game Canvas").AddComponent<GameCanvasControl>();
        // Canvas is published before anything reads it; the home panel, built just before the
        // canvas exists, reads Canvas only when its garage button is clicked.
        Canvas = gcc;
        var garage = BuildGarage(gcc);
        // Both VIP panels start inactive, so screen lists them as open only once the game
        // activates them.
        var vipActivate = Obj("VIPActivatePanel", null, 0, 0, false);
        var vipGift = Obj("VIPGiftPanel", null, 0, 0, false);
        Panels.AddRange(new[] { vipActivate, vipGift });

        var cam = Add<Cam>("Main Camera");
        // The camera sits at z -10, behind the scene objects built at z 0, looking toward them.
        cam.transform.localPosition = new Vector3(0, 0, -10);
        var manager = Obj("GameManager").AddComponent<GameManager>();
        var audio = BuildAudio();
        // BuildCanvas needs the settings panel built earlier, and it fills the canvas after the
        // garage is already attached to it.
        BuildCanvas(gcc, settings);

        // The GameManager's references are filled only after every part exists, so each one points
        // at a finished object or the object returned by Engine.Prefab.
        manager.GCC = gcc;
        manager.MC = cam;
        manager.GaC = garage;
        manager.AM = audio;
        manager.VIPActivatePanel = vipActivate;
        manager.VIPGiftPanel = vipGift;
        manager.Car = BuildCar();
        manager.LG = Engine.Prefab(Add<LevelGenerator>("Level Generator"));
        manager.MS = BuildManSpawner();
        manager.LDC = BuildLastDestination();
        manager.LoGe = BuildLocationGenerator();
        manager.RG = BuildRoad();
    }

    static SettingsPanelControl BuildSettings()
    {
        var panel = Obj("Settings Panel");
        var spc = panel.AddComponent<SettingsPanelControl>();
        spc.settingsButton = Add<Image>("Settings Button", panel.transform);
        spc.SettingsBG = Add<Image>("Settings BG", panel.transform);
        // The background starts at x scale 0, so Shown treats it and every child as hidden until
        // the game widens it.
        spc.SettingsBG.transform.localScale = new Vector3(0, 1, 1);
        Image SmallButton(string name)
        {
            var image = Add<Image>(name, spc.SettingsBG.transform);
            // The small buttons start at zero scale and are hidden the same way, even once the
            // background is widened, until scaled up themselves.
            image.transform.localScale = Vector3.zero;
            return image;
        }
        spc.AudioButton = SmallButton("Audio Button");
        spc.VibrationButton = SmallButton("Vibration Button");
        spc.RestorePurchaseButton = SmallButton("Restore Button");
        spc.GDPRButton = SmallButton("GDPR Button");
        // The GDPR image gets a UI Button whose interactable flag gates the gdpr command, plus a
        // PrivacyButtonControl.
        spc.GDPRButton.gameObject.AddComponent<UnityEngine.UI.Button>();
        spc.GDPRButton.gameObject.AddComponent<PrivacyButtonControl>();
        Button("settings", spc.settingsButton.gameObject, spc.OnSettingsButtonPressed);
        Button("audio", spc.AudioButton.gameObject, spc.OnAudioButtonPressed);
        Button("vibration", spc.VibrationButton.gameObject, spc.OnVibrationButtonPressed);
        Button("restore", spc.RestorePurchaseButton.gameObject, spc.OnRestoreButtonPressed);
        Button("gdpr", spc.GDPRButton.gameObject, () =>
        {
            // While the button is not interactable, the click is dropped and the command still
            // returns an empty reply.
            if (spc.GDPRButton.GetComponent<UnityEngine.UI.Button>().interactable) spc.OnGDPRButtonPressed();
        });
        // Only the settings background is listed as a panel, so open shows it whenever its x scale
        // is above 0.01.
        Panels.Add(spc.SettingsBG.gameObject);
        return spc;
    }

    static void BuildHomePanel()
    {
        var panel = Obj("Home Panel");
        var home = panel.AddComponent<HomePanelControl>();
        home.GarageButton = Obj("Garage Button", panel.transform);
        home.GarageNotice = Obj("Garage Notice", home.GarageButton.transform);
        home.LeaderboardButton = Obj("Leaderboard Button", panel.transform);
        var rewarded = Add<RewardedVideoButtonControl>("Rewarded Cash Button", panel.transform);
        // The rewarded button's InitialScale is 1, and its overlay is an image child.
        rewarded.InitialScale = 1;
        rewarded.OverlayImage = Add<Image>("Overlay", rewarded.transform);
        home.RewardedButton = rewarded;
        // The lambda delays reading Canvas, which is still unset or from an earlier build while
        // this panel is made.
        Button("garage", home.GarageButton, () => Canvas.OnGarageButtonpressed());
        Button("leaderboard", home.LeaderboardButton, () => LeaderBoardManager.Instance.showLeaderBoard());
        Button("video-cash", rewarded.gameObject, rewarded.OnButtonPressed);
        // The home buttons are listed as panels so open reports which of them are visible.
        Panels.AddRange(new[] { home.GarageButton, home.GarageNotice, home.LeaderboardButton, rewarded.gameObject });
    }

    static GarageControl BuildGarage(GameCanvasControl gcc)
    {
        // The garage starts inactive, so its buttons report not on screen and swipe answers that
        // the garage is not open until it is opened.
        var garageObject = Obj("Garage", null, 0, 0, false);
        var garage = garageObject.AddComponent<GarageControl>();
        Garage = garage;
        gcc.Garage = garageObject;
        garage.CashText = Add<TextMeshProUGUI>("Garage Cash", garageObject.transform);
        garage.Strip = Obj("Strip", garageObject.transform).transform;
        // The DragControl on the strip is the component the swipe command drives, and it reaches
        // the garage through GaC.
        Drag = garage.Strip.gameObject.AddComponent<DragControl>();
        Drag.GaC = garage;

        var scpc = Obj("Selected Car Panel", garageObject.transform).AddComponent<SelectedCarPanelControl>();
        scpc.FirstCarDisplay = Obj("First Car Display", scpc.transform);
        scpc.FirstCar = Add<Image>("First Car", scpc.FirstCarDisplay.transform);
        scpc.FirstCarShadow = Add<Image>("First Car Shadow", scpc.FirstCarDisplay.transform);
        // The VIP car display starts inactive and holds three plain child objects, one per VIP
        // car.
        scpc.VIPCarDisplay = Obj("VIP Car Display", scpc.transform, 0, 0, false);
        for (int i = 0; i < 3; i++) Obj("VIP Car " + i, scpc.VIPCarDisplay.transform);
        scpc.RotateDeco1 = Add<RotateGameObject>("Rotate Deco 1", scpc.transform).gameObject;
        scpc.rotateDeco2 = Obj("Rotate Deco 2", scpc.transform);

        var vipPanel = Obj("VIP Panel", null, 0, 0, false);
        vipPanel.AddComponent<VIPPanelControl>();
        // close-vip deactivates the panel directly instead of calling a game method.
        Button("close-vip", Obj("Close VIP", vipPanel.transform), () => vipPanel.SetActive(false));

        // Three sub-garages hold 6, 3 and 3 cars; their order gives the indices that
        // SelectedSubPanelNumber and the car buttons use.
        garage.SubGarages = new[]
        {
            SubGarage("Normal", 6, garage, scpc, vipPanel),
            SubGarage("Video", 3, garage, scpc, vipPanel),
            SubGarage("VIP", 3, garage, scpc, vipPanel),
        };
        garage.SubGarages[0].Normal = true;
        // Index 5 is the sixth and last normal car; only that one is marked instaCar.
        garage.SubGarages[0].CarButtons[5].instaCar = true;
        garage.SubGarages[1].Video = true;
        garage.SubGarages[2].Legendary = true;

        Button("close-garage", Obj("Close Garage", garageObject.transform), () => garageObject.SetActive(false));
        Button("unlock-random", Obj("Unlock Random", garageObject.transform), garage.OnUnlockRandomCarPressed);
        for (int i = 0; i < 6; i++)
        {
            // The loop index is copied so that each lambda keeps its own value; captured directly,
            // i would read 6 in every click.
            int n = i;
            // All six car buttons use the strip object, so they are on screen together whenever
            // the garage is open.
            Button("car " + n, garage.Strip.gameObject, () =>
            {
                var buttons = garage.SubGarages[garage.SelectedSubPanelNumber].CarButtons;
                // Indices past the selected garage's car count do nothing; in the 3-car Video
                // garage, "car 4" returns an empty reply with no effect.
                if (n < buttons.Length) buttons[n].OnButtonPressed();
            });
        }
        Panels.AddRange(new[] { garageObject, vipPanel, scpc.FirstCarDisplay, scpc.VIPCarDisplay });
        return garage;
    }

    static SubGarageControl SubGarage(string kind, int cars, GarageControl garage, SelectedCarPanelControl scpc, GameObject vipPanel)
    {
        // Each sub-garage is placed 1080 apart on the strip: Normal at 0, Video at 1080, and VIP
        // or any other kind at 2160.
        var sub = Add<SubGarageControl>(kind + " Cars", garage.Strip, 1080 * (kind == "Normal" ? 0 : kind == "Video" ? 1 : 2));
        sub.IndexMin = 0;
        // IndexMin and IndexMax span the car count, so the normal garage covers 0 to 6.
        sub.IndexMax = cars;
        sub.Garage = garage;
        sub.SCPC = scpc;
        sub.VIPPanel = vipPanel;
        // Both lists start empty; the game fills them with car indices.
        sub.UnlockedCar = new List<int>();
        sub.LockedCar = new List<int>();
        // Sprite names repeat the kind, so NormalCar0 here is also the name of the taxi's starting
        // sprite.
        sub.CarSprites = Blanks(kind + "Car", cars);
        sub.CarShadowSprites = Blanks(kind + "CarShadow", cars);
        sub.CarButtons = Fill(cars, i =>
        {
            var button = Add<ButtonControl>(kind + " Car Button " + i, sub.transform);
            button.CarImage = Add<Image>("Car", button.transform);
            button.LockImage = Obj("Lock", button.transform);
            button.SelectedFrame = Obj("Selected", button.transform);
            button.VIPBadge = Obj("VIP Badge", button.transform);
            // Videos Left is a white label with empty text, so screen lists it only after the game
            // writes to it.
            button.VideoText = Label("Videos Left", button.transform);
            return button;
        });
        return sub;
    }

    static AudioManager BuildAudio()
    {
        var go = Obj("AudioManager");
        var audio = go.AddComponent<AudioManager>();
        // The three audio sources sit on one object and are told apart only by the field each is
        // stored in.
        audio.AS = go.AddComponent<AudioSource>();
        audio.ASCar = go.AddComponent<AudioSource>();
        audio.ASBG = go.AddComponent<AudioSource>();
        var engine = Obj("Engine Sound", go.transform);
        audio.carEngineSimulator = engine.AddComponent<CarEngineSimulator>();
        audio.resm = engine.AddComponent<RealisticEngineSound_mobile>();
        // The realistic engine sound is added but disabled; CarEngineSimulator and SetRPMToEngine
        // share the Engine Sound object.
        audio.resm.enabled = false;
        var rpm = engine.AddComponent<SetRPMToEngine>();
        rpm.controllerGameobject = engine;
        rpm.carEngineSimulator = audio.carEngineSimulator;
        // GetFields() with no flags returns public fields only, so each public AudioClip field
        // gets a blank clip named after itself, and fields of other types are left alone.
        foreach (var field in typeof(AudioManager).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
            field.SetValue(audio, new AudioClip(field.Name));
        return audio;
    }

    static void BuildCanvas(GameCanvasControl gcc, SettingsPanelControl settings)
    {
        var root = gcc.transform;
        gcc.SPC = settings;
        // The top panel sits at y 900, the city panel at 600 and the pick-up panel at 720 on the
        // canvas.
        gcc.TopPanel = (RectTransform)Obj("Top Panel", root, 0, 900).transform;
        gcc.CashAmountText = Add<TextMeshProUGUI>("Cash Amount", gcc.TopPanel);
        gcc.currentLevelText = Label("Current Level", gcc.TopPanel);
        gcc.nexLevelText = Label("Next Level", gcc.TopPanel);

        var cityPanel = Obj("City Panel", root, 0, 600);
        gcc.CityNameImage = Add<Image>("City Name Image", cityPanel.transform);
        gcc.CityNameText = Label("City Name", cityPanel.transform);
        gcc.CurrentLevelText = Label("Level", cityPanel.transform);
        gcc.CompletionText = Label("Next City", cityPanel.transform);
        gcc.cityNameBG = Add<Image>("City Name BG", root);
        gcc.CityNameTextUI = Label("City Name UI", gcc.cityNameBG.transform);
        Panels.Add(gcc.CityNameImage.gameObject);

        gcc.PickUpPanel = Obj("Pick Up Panel", root, 0, 720, false);
        // The pick-up panel starts both inactive and at zero scale, so Shown keeps it hidden until
        // it is activated and scaled up.
        gcc.PickUpPanel.transform.localScale = Vector3.zero;
        gcc.PikUpManImage = Add<Image>("Pick Up Man", gcc.PickUpPanel.transform);
        gcc.PickUpText = Label("Pick Up Text", gcc.PickUpPanel.transform);
        Panels.Add(gcc.PickUpPanel);

        gcc.OverlayImage = Add<Image>("Overlay", root);
        gcc.OverlayImage.gameObject.SetActive(false);
        gcc.StartText = Obj("Start Text");
        // The start text is a sprite object with alpha 0 and no parent, outside the canvas.
        Sprite(gcc.StartText, "StartText", 0);

        var bar = Add<Image>("Progress Bar", root, 0, 800);
        // The bar's own image is transparent, and its fill starts at 0, which screen prints as
        // 0.00 while it is shown.
        bar.color = new Color(1, 1, 1, 0);
        gcc.PBC = bar.gameObject.AddComponent<ProgresBarControl>();
        gcc.PBC.Fill = Add<Image>("Progress Fill", bar.transform);
        gcc.PBC.Fill.fillAmount = 0;
        Fills.Add(gcc.PBC.Fill);

        // Five empty pick-up sprite slots match the five pick-up phrases below.
        gcc.PickUpManSprite = new Sprite[5];
        gcc.pickUpStrings = new[] { "师傅，等等我!", "出租车! 这边!", "我要赶飞机，快点!", "能载我一程吗?", "嘿，出租车!" };
        // Clone gives the canvas its own array, so a change to it cannot alter Cities, which the
        // location generator reads later.
        gcc.cityName = (string[])Cities.Clone();
        // Eleven landmark names, one more than the cities, match the eleven-entry monument arrays
        // in BuildLastDestination.
        gcc.lastLocation = new[] { "自由女神像", "大本钟", "金字塔", "比萨斜塔", "埃菲尔铁塔", "悉尼歌剧院", "红场", "泰姬陵", "金门大桥", "基督像", "帝国大厦" };
        gcc.cityNameSprites = Blanks("CityName", 10);
        gcc.cityNameColor = Fill(10, i => Color.white);
        // The red part rises by 0.1 per city, so city 3 gets (0.3, 0.5, 0.5, 1) and city 0 has
        // none.
        gcc.cityNameBGColor = Fill(10, i => new Color(0.1f * i, 0.5f, 0.5f, 1));

        BuildGameOverPanel(gcc);

        var splash = Add<CanvasSplash>("Canvas Splash", root);
        Set(splash, "SecondSplash", Obj("Second Splash", splash.transform));
        Set(splash, "iPhoneSplash", Obj("iPhone Splash", splash.transform));
        Set(splash, "iPadSplash", Obj("iPad Splash", splash.transform));
        // GetChild 0 to 2 are the three splash objects just parented in that order, so the splash
        // and each of them are listed as panels.
        Panels.AddRange(new[] { splash.gameObject }.Concat(Enumerable.Range(0, 3).Select(i => splash.transform.GetChild(i).gameObject)));
        var version = Add<AppVersion>("App Version", root);
        version.txtVersion = Label("Version Text", version.transform);
    }

    static void BuildGameOverPanel(GameCanvasControl gcc)
    {
        var panel = Obj("Game Over Panel", gcc.transform, 0, 0, false);
        // The panel starts inactive with a fully transparent image, so screen shows it only when
        // the game activates it.
        panel.AddComponent<Image>().color = new Color(0, 0, 0, 0);
        var gopc = panel.AddComponent<GameOverPanelControl>();
        gcc.GOPC = gopc;
        var t = panel.transform;
        gopc.SecondChancePanel = Obj("Second Chance Panel", t);
        gopc.FillCircle = Add<Image>("Countdown", gopc.SecondChancePanel.transform);
        // The countdown is tracked as a fill, so screen prints its amount while the second-chance
        // panel is shown.
        Fills.Add(gopc.FillCircle);
        gopc.NoThanksButton = Obj("No Thanks Button", t);
        // The button labels start at alpha 0, so screen omits them until the game makes them
        // visible.
        Label("No Thanks", gopc.NoThanksButton.transform, "不用了，谢谢", 0);
        gopc.LevelCompleteButton = Obj("Level Complete Button", t);
        Label("Button Text", gopc.LevelCompleteButton.transform, "", 0);
        gopc.CompleteLevelText = Label("Complete Level", t, "", 0);
        gopc.CashTextPanel = Obj("Cash Text Panel", t);
        gopc.TipsEarnedPanel = Add<Image>("Tips Earned", gopc.CashTextPanel.transform);
        // The tips panel and the double button start at zero scale, which hides them and their
        // children from Shown.
        gopc.TipsEarnedPanel.transform.localScale = Vector3.zero;
        gopc.CashEarnedText = Label("Cash Earned", gopc.TipsEarnedPanel.transform);
        gopc.CashEarnedText.gameObject.AddComponent<CashAnimation>();
        gopc.RestartCollectedText = Label("Restart Collected", gopc.CashTextPanel.transform, "", 0);
        gopc.RestratEarnedText = Label("Restart Earned", gopc.CashTextPanel.transform, "收入", 0);
        gopc.DoubleEarningButton = Add<Image>("Double Earning Button", t);
        gopc.DoubleEarningButton.transform.localScale = Vector3.zero;
        // The double button's UI Button supplies the interactable flag that gates the double
        // command.
        gopc.DoubleEarningButton.gameObject.AddComponent<UnityEngine.UI.Button>();
        Label("2X", gopc.DoubleEarningButton.transform, "2X");
        Add<Image>("Video Icon", gopc.DoubleEarningButton.transform);
        var particle = Obj("Money Particle");
        particle.AddComponent<ParticleSystem>();
        particle.AddComponent<Renderer>();
        // The particle object gets a ParticleSystem and a Renderer before the ParticleSystem is
        // passed through Engine.Prefab.
        gopc.MoneyParticle = Engine.Prefab(particle.GetComponent<ParticleSystem>());
        gopc.MoneyText = Engine.Prefab(Add<TextMeshPro>("Money Text"));
        gopc.ASContinue = panel.AddComponent<AudioSource>();
        // The continue audio source is added but disabled.
        gopc.ASContinue.enabled = false;

        Button("continue", gopc.LevelCompleteButton, gopc.OnLevelCOmpleteButtonPressed);
        Button("no-thanks", gopc.NoThanksButton, gopc.OnNoThanksButtonPressed);
        // second-chance is tied to the panel itself, so it works whenever that panel is on screen.
        Button("second-chance", gopc.SecondChancePanel, gopc.OnSecondChanceButtonPressed);
        Button("double", gopc.DoubleEarningButton.gameObject, () =>
        {
            if (gopc.DoubleEarningButton.GetComponent<UnityEngine.UI.Button>().interactable) gopc.OnCollect2XbuttonPressed();
        });
        Panels.AddRange(new[] { panel, gopc.SecondChancePanel, gopc.TipsEarnedPanel.gameObject });
    }

    static TargetWalker BuildCar()
    {
        var go = Obj("Taxi");
        // The taxi is tagged Car, and its non-trigger collider and Rigidbody2D are set up before
        // the game scripts are added.
        go.tag = "Car";
        // With scale 0.5, the 1.6 by 3.2 box covers 0.8 by 1.6 world units.
        go.transform.localScale = new Vector3(0.5f, 0.5f, 1);
        go.AddComponent<Rigidbody2D>();
        Box(go, 1.6f, 3.2f, false);
        Sprite(go, "NormalCar0");
        var car = go.AddComponent<TargetWalker>();
        var changer = go.AddComponent<CarChanger>();
        changer.NormalCars = Blanks("NormalCar", 6);
        changer.VideoCars = Blanks("VideoCar", 3);
        changer.VIPCars = Blanks("VIPCar", 3);
        var shadow = go.AddComponent<ShadowControl>();
        shadow.CarShadow = Obj("Shadow", go.transform);
        Sprite(shadow.CarShadow, "CarShadow");
        // The enemy detector sits 1.6 local units ahead on y, with smoke the same distance behind;
        // both halve in world space with the car's scale.
        Add<EnemyCarDetector>("Enemy Car Detector", go.transform, 0, 1.6f).Car = car;
        car.CarSmoke = Add<ParticleSystem>("Car Smoke", go.transform, 0, -1.6f);
        // The smoke starts playing before the car goes through Engine.Prefab.
        car.CarSmoke.Play();
        return Engine.Prefab(car);
    }

    static ManSpawner BuildManSpawner()
    {
        var spawner = Add<ManSpawner>("Man Spawner");
        spawner.PickUpPoints = new List<PickUpLineControl>();
        spawner.DropOffPoints = new List<DropLineControl>();
        // Each pop-up starts at zero scale with a sprite, a SpriteChanger bubble and a TextMeshPro
        // child; the two built here are shared by all eight men.
        GameObject PopUp(string name)
        {
            var popUp = Obj(name);
            popUp.transform.localScale = Vector3.zero;
            Sprite(popUp, name);
            popUp.AddComponent<SpriteChanger>().sprite = Blank(name + "Bubble");
            Add<TextMeshPro>("Text", popUp.transform);
            return Engine.Prefab(popUp);
        }
        var inspire = PopUp("InspireText");
        var lastLocation = PopUp("LastLocationInspireText");
        // Eight men, each with a 4-frame walk, a 0.4 trigger box and a Rigidbody2D, each passed
        // through Engine.Prefab.
        spawner.Men = Fill(8, i =>
        {
            var man = Obj("Man" + i);
            Sprite(man, "Man" + i);
            man.AddComponent<SpriteAnimator>().sprites = Blanks("Man" + i + "Walk", 4);
            Box(man, 0.4f, 0.4f, true);
            man.AddComponent<Rigidbody2D>();
            var controller = man.AddComponent<ManController>();
            controller.InspireText = inspire;
            controller.LastLocationInspireText = lastLocation;
            controller.popUpManSprite = Blank("Man" + i + "PopUp");
            return Engine.Prefab(controller);
        });
        return Engine.Prefab(spawner);
    }

    static LastDestinationControl BuildLastDestination()
    {
        var ldc = Add<LastDestinationControl>("Last Destination");
        ldc.Monument = Obj("Monument", ldc.transform);
        Sprite(ldc.Monument, "Monument");
        ldc.LocationName = BuildLocationLabel("Location Name", ldc.transform);
        // The landmark arrays hold eleven entries each, one per landmark name on the canvas.
        ldc.monumentPosition = Fill(11, i => new Vector3(0, 1.5f, 0));
        ldc.locationNamePosition = Fill(11, i => new Vector3(0, -1, 0));
        ldc.monumentScale = Fill(11, i => 1f);
        // The gap alternates by index: even indices give (0, 2, 0), and odd ones like 3 give (2.5,
        // 2, 0).
        ldc.locationGap = Fill(11, i => new Vector3(i % 2 == 0 ? 0 : 2.5f, 2, 0));
        ldc.monumentSprite = Blanks("Monument", 11);
        ldc.ParticlePadding = Fill(11, i => new Vector3(2, 3, 0));
        // The placement types alternate 0 and 1 across the ten entries: 0, 1, 0, 1 and so on.
        ldc.PlacementType = Fill(10, i => i % 2);
        ldc.NormalMonumentPosition = Fill(10, i => new Vector3(0, 1, 0));
        ldc.NormalLocationNamePosition = Fill(10, i => new Vector3(0, -1, 0));
        ldc.NormalMonumentScale = Fill(10, i => 1f);
        ldc.NormalLocationGap = Fill(10, i => new Vector3(i % 2 == 0 ? 0 : 2.5f, 2, 0));
        ldc.NormalMonumentSprite = Blanks("NormalMonument", 10);
        ldc.NormalMonumentName = new[] { "邮局", "办公楼", "中学", "公寓", "工厂", "超市", "医院", "公园", "银行", "车站" };
        // These ten entries pair by index with NormalMonumentName above, and the first two are
        // empty strings.
        ldc.NormalLocatioinGeneralTypes = new[] { "", "", "School", "Home", "Work", "超市", "医院", "公园", "Office", "车站" };
        ldc.NormalPlacementType = Fill(10, i => i % 2);
        // Three firework objects, each with a ParticleSystem, are passed through Engine.Prefab.
        ldc.MonumentParticle = Fill(3, i =>
        {
            var firework = Obj("Firework" + i);
            firework.AddComponent<ParticleSystem>();
            return Engine.Prefab(firework);
        });
        return Engine.Prefab(ldc);
    }

    static LocationControl BuildLocationLabel(string name, Transform parent)
    {
        var label = Add<LocationControl>(name, parent);
        // The indicator renderer sits on the label object itself, and the text is a child.
        label.LocationIndiator = label.gameObject.AddComponent<SpriteRenderer>();
        label.locationText = Add<TextMeshPro>("Location Text", label.transform);
        return label;
    }

    static LocationGenerator BuildLocationGenerator()
    {
        var loge = Add<LocationGenerator>("Location Generator");
        // Each city gets six location names, built from the city name and the numbers 1 to 6.
        List<string> Names(string city) => Enumerable.Range(1, 6).Select(i => city + "第" + i + "街").ToList();
        // The lists take the cities in the order of Cities, index 0 to 9.
        loge.NewYorkLocations = Names(Cities[0]);
        loge.LondonLocations = Names(Cities[1]);
        loge.CairoLocations = Names(Cities[2]);
        loge.PisaLocations = Names(Cities[3]);
        loge.Paris_Locations = Names(Cities[4]);
        loge.SydneyLocations = Names(Cities[5]);
        loge.MoscowLocations = Names(Cities[6]);
        loge.AgraLocations = Names(Cities[7]);
        loge.SanFranciscoLocqtions = Names(Cities[8]);
        loge.BrazilLocations = Names(Cities[9]);
        loge.locationSprite = Blanks("LocationIcon", 8);
        // Location_Index lists 0 to 7, one index per location icon.
        loge.Location_Index = Enumerable.Range(0, 8).ToList();
        return Engine.Prefab(loge);
    }

    static GenerateRoad BuildRoad()
    {
        var road = Add<GenerateRoad>("Roads");
        road.StartLine = BuildStartLine();
        road.RoadPiece = BuildPiece("Road Piece");
        // The bird, windmill and arrow are attached under the road piece that BuildPiece returned,
        // at fixed local offsets.
        var bird = Obj("Bird", road.RoadPiece.transform, 0.8f, 2);
        Sprite(bird, "Bird");
        Box(bird, 0.5f, 0.5f, true);
        // The bird has a trigger box and is set to disable on collision; the arrow below uses the
        // up-down animation flag instead.
        bird.AddComponent<SpriteDisabler>().disableOnColllide = true;
        Sprite(Obj("Windmill", road.RoadPiece.transform, -3, 1), "Windmill").gameObject.AddComponent<RotateGameObject>();
        var arrow = Obj("Arrow", road.RoadPiece.transform, 2.5f, 4);
        Sprite(arrow, "Arrow");
        arrow.AddComponent<SpriteDisabler>().UpdownAnimationX = true;
        // Crossing piece 0 is the car crossing and piece 1 the train crossing.
        road.CrossingPieces = new[] { BuildCarCrossing(), BuildTrainCrossing() };
        road.PickUpLine = BuildPickUpLine();
        road.DropLine = BuildDropLine();
        // The road's location label is built with no parent, unlike the one on the last
        // destination.
        road.LocationLabel = Engine.Prefab(BuildLocationLabel("Location Label", null));
        return Engine.Prefab(road);
    }

    static StartLineControl BuildStartLine()
    {
        var line = Add<StartLineControl>("Start Line");
        Sprite(line.gameObject, "StartLine");
        Box(line.gameObject, 3, 0.3f, true);
        Add<TextMesh>("Start Text", line.transform).text = "START";
        line.FadeObject = Obj("Start Fade", line.transform);
        Sprite(line.FadeObject, "StartFade");
        return Engine.Prefab(line);
    }

    /// <summary>
    /// Crossings pass prefab false so that they can add their spawners and zones first, and they
    /// call Engine.Prefab themselves at the end.
    /// </summary>
    static PathPoints BuildPiece(string name, bool prefab = true)
    {
        var piece = Add<PathPoints>(name);
        Sprite(piece.gameObject, name);
        piece.m_pathController = Add<FollowPath>("Path", piece.transform);
        // Pieces are spaced 6 units apart on y, and both fixed points sit at (0, 3, 0), midway up
        // a piece.
        piece.nextPlaceGap = new Vector3(0, 6, 0);
        piece.FixedPoints = new[] { new Vector3(0, 3, 0), new Vector3(0, 3, 0) };
        piece.PointerPositionLeft = new Vector3(-2.5f, 1, 0);
        piece.PointerPositionRight = new Vector3(2.5f, 1, 0);
        piece.PointerPositionLeftCrossing = new Vector3(-2.5f, 2.5f, 0);
        piece.PointerPositionRightCrossing = new Vector3(2.5f, 2.5f, 0);
        return prefab ? Engine.Prefab(piece) : piece;
    }

    /// <summary>
    /// Each zone's object name and tag are the same string, and its box is a trigger.
    /// </summary>
    static GameObject Zone(string tag, Transform parent, float x, float y, float w, float h)
    {
        var zone = Obj(tag, parent, x, y);
        zone.tag = tag;
        Box(zone, w, h, true);
        return zone;
    }

    static EnemyCarControl Vehicle(string name, float length, bool train, float speed)
    {
        var go = Obj(name);
        go.tag = "EnemyCar";
        go.layer = LayerMask.NameToLayer("EnemyCar");
        Sprite(go, name);
        go.AddComponent<Rigidbody2D>();
        // Every vehicle is 0.8 wide, and the length argument sets its box along y: 1.4 for cars
        // and 5 for the train.
        Box(go, 0.8f, length, false);
        var vehicle = go.AddComponent<EnemyCarControl>();
        vehicle.isTrain = train;
        vehicle.speed = speed;
        // Only trains get the train sprites, an audio source and a horn clip; cars instead get a
        // disabled EnemyCarFollowScript.
        if (train)
        {
            vehicle.TrainSprite = Blanks("Train", 2);
            vehicle.ASTrain = go.AddComponent<AudioSource>();
            vehicle.TrainHorn = new AudioClip("TrainHorn");
        }
        else
        {
            go.AddComponent<EnemyCarFollowScript>().enabled = false;
        }
        return Engine.Prefab(vehicle);
    }

    static PathPoints BuildCarCrossing()
    {
        var piece = BuildPiece("Car Crossing", false);
        var crossing = piece.gameObject.AddComponent<CrossingControl>();
        // The three cars move at speeds 3, 5 and 7, following 3 + 2i.
        var cars = Fill(3, i => Vehicle("EnemyCar" + i, 1.4f, false, 3 + 2 * i));
        for (int i = 0; i < 3; i++)
        {
            // The nodes sit under the path at x 6, -1 and -8, with y 3.3, 3.6 and 3.3, and each
            // records its own index.
            var node = Add<NodeBehaviour>("Node" + i, piece.m_pathController.transform, 6 - 7 * i, i == 1 ? 3.6f : 3.3f);
            node.path = piece.m_pathController;
            node.node = i;
        }
        // The two spawners face opposite ways at x -6 and 6 and share the same car prefabs; only
        // the left one follows the path, and its interval is 3.5.
        var straight = Add<CarSpawner>("Car Spawner Right", piece.transform, -6, 2.7f);
        straight.transform.localEulerAngles = new Vector3(0, 0, -90);
        straight.CarPrefabs = cars;
        var curved = Add<CarSpawner>("Car Spawner Left", piece.transform, 6, 3.3f);
        curved.transform.localEulerAngles = new Vector3(0, 0, 90);
        curved.CarPrefabs = cars;
        curved.Path = piece.m_pathController;
        curved.SpawnInterval = 3.5f;
        crossing.CarSpawners = new[] { straight, curved };
        // Destroyer zones at x 7.5 and -7.5 lie beyond both spawners.
        Zone("EnemyCarDestroyer", piece.transform, 7.5f, 3, 0.5f, 3);
        Zone("EnemyCarDestroyer", piece.transform, -7.5f, 3, 0.5f, 3);
        return Engine.Prefab(piece);
    }

    static PathPoints BuildTrainCrossing()
    {
        var piece = BuildPiece("Train Crossing", false);
        var crossing = piece.gameObject.AddComponent<CrossingControl>();
        // The train spawner sits at x -12 facing along the crossing, with one train prefab of
        // length 5 and speed 8.
        var spawner = Add<TrainSpwaner>("Train Spawner", piece.transform, -12, 3);
        spawner.transform.localEulerAngles = new Vector3(0, 0, -90);
        spawner.TrainPrefab = Vehicle("Train", 5, true, 8);
        crossing.TrainSpawners = new[] { spawner };
        // Going from the spawner side, the train meets the collision enabler at x -4, the disabler
        // at 4 and the destroyer at 15.
        Zone("TrainCollisionEnabler", piece.transform, -4, 3, 0.5f, 3);
        Zone("TrainCollisionDisabler", piece.transform, 4, 3, 0.5f, 3);
        Zone("EnemyCarDestroyer", piece.transform, 15, 3, 0.5f, 3);
        return Engine.Prefab(piece);
    }

    static PickUpLineControl BuildPickUpLine()
    {
        var line = Add<PickUpLineControl>("Pick Up Line");
        Sprite(line.gameObject, "PickUpLine");
        Box(line.gameObject, 3, 0.2f, true);
        // The pick-up spot is 1.8 to the right of the line, marked right.
        line.IC = Add<IndexControl>("Man Spot", line.transform, 1.8f, 0);
        line.IC.right = true;
        return Engine.Prefab(line);
    }

    static DropLineControl BuildDropLine()
    {
        var go = Obj("Drop Line");
        Box(go, 3, 0.2f, true);
        var shade = Obj("Shade", go.transform);
        Sprite(shade, "Shade");
        var platform = Obj("Platform", go.transform, 1.8f, 0);
        Sprite(platform, "Platform");
        // The drop point is a 0.4 trigger at the platform's position, with a 1.2 detector zone
        // centred on it.
        var dropPoint = Zone("ManDropPoint", go.transform, 1.8f, 0, 0.4f, 0.4f);
        Zone("ManDropDetector", dropPoint.transform, 0, 0, 1.2f, 1.2f);
        var joining = Obj("Joining Path", go.transform, 0.9f, 0);
        Sprite(joining, "JoiningPath");
        var line = go.AddComponent<DropLineControl>();
        line.Shade = shade;
        line.Platfrom = platform;
        line.DropPoint = dropPoint;
        line.joiningPath = joining;
        // The IndexControl sits on the drop point, not on the line object, and is marked right.
        line.IG = dropPoint.AddComponent<IndexControl>();
        line.IG.right = true;
        // Four shade sprites are supplied for the line to switch between.
        line.shadeSprites = Blanks("Shade", 4);
        return Engine.Prefab(line);
    }
}
