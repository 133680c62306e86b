// The host's scene builders: they create the objects of "Main_Menu" and "Main_Game" with the game's own
// scripts and the values their inspector fields need, joined as the scripts expect. Not scene files.
using System;
using System.Reflection;
using FENLANO;
using Stubs;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using UnityStandardAssets.Utility;

/// <summary>
/// Each builder makes its scene's objects in code when SceneManager loads that scene by name; Fill
/// then creates whatever engine-typed fields are still empty, so any field set by hand must be set
/// before its Fill call.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// This order is the bike choice index: the garage's allBikes and the race's bikeModels are
    /// both built from it, and index 0 is the free bike.
    /// </summary>
    public static readonly string[] BikeNames = { "Free", "Scooter", "Harley", "Duke", "R1" };
    static readonly int[] bikePrices = { 0, 5000, 15000, 30000, 50000 };
    /// <summary>
    /// The same names make the garage's and the race's skin materials, so a skin index means the
    /// same rider in both scenes.
    /// </summary>
    static readonly string[] riderSkins = { "Rider_Default", "Rider_Green", "Rider_Blue", "Rider_Yellow", "Rider_Red" };
    /// <summary>
    /// Race path length; the player and AI riders get 11, the last node's index, as their end
    /// index.
    /// </summary>
    public const int NodeCount = 12;

    public static void Register(ExitAdsServer server)
    {
        // The lambda keeps the server, so every load of Main_Menu points Exit_Ads at the same
        // server's addresses.
        SceneManager.AddSceneBuilder("Main_Menu", () => BuildMenu(server));
        SceneManager.AddSceneBuilder("Main_Game", BuildRace);
    }

    static void BuildMenu(ExitAdsServer server)
    {
        Add<Player_DB>("Player_DB").showCB = true;
        Add<Info_Prompter>("Info_Prompter");
        var saver = Add<Sprite_Saver>("Sprite_Saver");
        saver.defaultSprite = NewSprite("Default_Exit_Ad");
        saver.defaultURL = "http://games.example/more-games";
        var exitAds = saver.gameObject.AddComponent<Exit_Ads>();
        exitAds.phpURLUserData = server.RegisterURL;
        exitAds.UrlGetCampaign = server.CampaignsURL;
        exitAds.clickCounterURL = server.ClickCounterURL;
        Add<adMobManager>("adMobManager").interstitialAdUnitId = "interstitial-stand-in";
        Add<chart_Ads>("chart_Ads").showOnStart = true;

        // Starts inactive and parents most menu UI, so that UI stays hidden until the canvas is
        // switched on.
        var canvas = Obj("Menu_Canvas", null, false);
        var splashCanvas = Obj("Splash_Canvas");
        var splash = Add<Splash_Script>("Splash", splashCanvas.transform);
        splash.normalCanvas = canvas;
        splash.thisCanvas = splashCanvas;
        // Creates tapToStart, theDust, theSplashAnime and the splash's other empty fields; the
        // next three lines use them, so they must follow this call.
        Fill(splash);
        splash.tapToStart.SetActive(false);
        splash.theDust.gameObject.SetActive(false);
        splash.theSplashAnime.Play("End");

        // Garage: the bikes and rider stand in the 3D garage; its UI lies under garageOBJ.
        var menu = Obj("Main_Menu");
        var mmm = menu.AddComponent<Main_Menu_Manger>();
        var gm = menu.AddComponent<Garage_Manager>();
        mmm.garageOBJ = Obj("garageOBJ", canvas.transform, false);
        gm.garageUI = Obj("garageUI", mmm.garageOBJ.transform);
        gm.upgradeStatsHud = Obj("upgradeStatsHud", gm.garageUI.transform);
        // Filled first so its texts sit under upgradeStatsHud; the later Fill(gm) enters it, finds
        // them set and leaves them.
        Fill(gm.bikeTexts, gm.upgradeStatsHud.transform);
        gm.levelSelectionInterface = Obj("levelSelectionInterface", canvas.transform);
        mmm.PP_Music = "PP_Music";
        mmm.PP_Sound = "PP_Sound";
        mmm.PP_Controls = "PP_Controls";
        mmm.moreGamesURL = "http://studio.example/more-games";
        mmm.musicBTN = ToggleButton("musicBTN", canvas.transform);
        mmm.soundBTN = ToggleButton("soundBTN", canvas.transform);
        // Runs after the toggle buttons exist, so Fill keeps them and only creates the remaining
        // fields under the canvas.
        Fill(mmm, canvas.transform);

        var bikes = Obj("Garage_Bikes");
        gm.allBikes = new GameObject[BikeNames.Length];
        // For i = 2, Harley: unlock 15000, upgrades 1000, 2000 and 4000, lock key "UL_Harley", one
        // of the keys Special_Offer_Manager checks.
        for (int i = 0; i < BikeNames.Length; i++)
        {
            var bike = Add<Garage_Bike_Stats>("Bike_" + BikeNames[i], bikes.transform);
            bike.gameObject.AddComponent<AutoMoveAndRotate>();
            bike.bikeName = BikeNames[i];
            // Only the free bike starts unlocked; Garage_Bike_Stats clears this flag when a bike's
            // UL_ key holds 1.
            bike.lockedInitially = i > 0;
            // Each view is placed after parenting, so these are the same world points for every
            // bike.
            bike.engineView = Obj("engineView", bike.transform).transform;
            bike.engineView.position = new Vector3(1.5f, 0.8f, 0);
            bike.tyreView = Obj("tyreView", bike.transform).transform;
            bike.tyreView.position = new Vector3(0.5f, 0.4f, -1.5f);
            bike.handlingView = Obj("handlingView", bike.transform).transform;
            bike.handlingView.position = new Vector3(-0.5f, 1.2f, -1);
            var p = bike.Prices_Upgrades;
            p.unlockPrice = bikePrices[i];
            p.baseUpgradePrice = 500 + 250 * i;
            p.firstUpgradePrice = 1000 + 500 * i;
            p.secondUpgradePrice = 2000 + 1000 * i;
            // Only the locked bikes get an unlock key; the upgrade keys are per bike, such as
            // "Duke_Engine".
            p.bikeLockPF = i > 0 ? "UL_" + BikeNames[i] : "";
            p.engineUGPF = BikeNames[i] + "_Engine";
            p.brakesUGPF = BikeNames[i] + "_Brakes";
            p.tyresUGPF = BikeNames[i] + "_Tyres";
            gm.allBikes[i] = bike.gameObject;
        }
        // Four costs and unlock keys stand against five skins; skin 0 is the one put on the rider
        // below.
        gm.allRiders = Array.ConvertAll(riderSkins, s => new Material(s));
        gm.riderCosts = new[] { 2000, 3000, 4000, 5000 };
        gm.riderUnlockPPs = new[] { "RD_Green", "RD_Blue", "RD_Yellow", "RD_Red" };
        var rider = Obj("Garage_Rider");
        gm.riderRen = rider.AddComponent<Renderer>();
        gm.riderRen.material = gm.allRiders[0];
        rider.AddComponent<Animator>();
        gm.rig = rider.AddComponent<Rider_Idles_Garage>();
        gm.theCam = Obj("Main Camera").AddComponent<Camera>();
        gm.theCam.gameObject.AddComponent<DepthOfFieldDeprecated>();
        gm.theCam.transform.position = new Vector3(0, 2, -6);
        gm.characterSelectionCamPos = Obj("characterSelectionCamPos").transform;
        gm.characterSelectionCamPos.position = new Vector3(3, 1.5f, -2);
        // These objects get their own names and parents here, so Fill(gm) leaves them as they are.
        gm.updateUI = Obj("updateUI", mmm.garageOBJ.transform);
        gm.upadteUIText = Add<Text>("upadteUIText", gm.updateUI.transform);
        gm.purchaseWindow = Obj("purchaseWindow", mmm.garageOBJ.transform);
        gm.purchaseText = Add<Text>("purchaseText", gm.purchaseWindow.transform);
        gm.buyBTN = Obj("buyBTN", gm.garageUI.transform);
        gm.riderPriceText = Add<Text>("riderPriceText", gm.buyBTN.transform);
        // Whatever the garage manager still lacks is created under garageUI.
        Fill(gm, gm.garageUI.transform);

        var lm = Add<Level_Manager>("Level_Manager");
        lm.levelDetails = new Level_Manager.levelPlayerPrefs[3];
        for (int i = 0; i < 3; i++)
        {
            var level = Obj("Level_" + (i + 1), gm.levelSelectionInterface.transform).transform;
            // For i = 0 the keys are LV0_UL, LV0_Stars and LV0_Best, the same strings BuildRace
            // gives Menu_Manager, so race results reach the level selection.
            var d = new Level_Manager.levelPlayerPrefs
            {
                levelNumber = i + 1, levelUnlockPF = "LV" + i + "_UL", levelStarsPF = "LV" + i + "_Stars", levelBestTime = "LV" + i + "_Best",
                lockImage = Add<Image>("Level_" + (i + 1) + "_Lock", level),
                levelNum = Add<Text>("Level_" + (i + 1) + "_Number", level),
                bestTimeText = Add<Text>("Level_" + (i + 1) + "_BestTime", level),
                Stars = new Image[3],
            };
            // The shown number is one-based while the keys are zero-based: "1" reads the LV0_
            // keys.
            d.levelNum.text = (i + 1).ToString();
            for (int j = 0; j < 3; j++) d.Stars[j] = Add<Image>("Level_" + (i + 1) + "_Star_" + (j + 1), level);
            lm.levelDetails[i] = d;
        }
        lm.loadingScreen = Obj("loadingScreen", canvas.transform);
        lm.loadingTipTxt = Add<Text>("loadingTipTxt", lm.loadingScreen.transform);
        lm.loadingBar = Add<Image>("loadingBar", lm.loadingScreen.transform);
        lm.allTips = new[] { "Tip: checkpoints add time.", "Tip: upgrade the engine for speed.", "Tip: first place earns three stars." };
        Fill(lm, canvas.transform);

        var store = Obj("Store");
        var iap = store.AddComponent<In_App_Purchase_Manager>();
        iap.som = store.AddComponent<Special_Offer_Manager>();
        // Fill doesn't enter a component field that is already set, so the offer manager's own
        // fields, such as offerWindow, need this separate call.
        Fill(iap.som, canvas.transform);
        // The same key Menu_Manager adds race coins to, so the store and the race share one
        // balance.
        iap.moneyPlayerPref = "PL_Money";
        iap.theLM = lm;
        iap.theGM = gm;
        iap.purchaseSuccessfulPrompt = Obj("purchaseSuccessfulPrompt", canvas.transform, false);
        iap.purchasePromptContents = Add<Text>("purchasePromptContents", iap.purchaseSuccessfulPrompt.transform);
        Fill(iap, canvas.transform);

        // The menu's ads manager gets the garage and menu managers; the race's copy gets only the
        // race menu.
        var ads = Add<Unity_Ads_Manager>("Unity_Ads_Manager");
        ads.gameIDAndroid = "unity-ads-stand-in";
        ads.theGM = gm;
        ads.theMMM = mmm;
        var permissions = Add<Permission_Adder>("Permission_Adder");
        permissions.permissionInterface = Obj("permissionInterface", canvas.transform);
        permissions.debugText = Add<Text>("debugText", permissions.permissionInterface.transform);
        Fill(permissions, permissions.permissionInterface.transform);
    }

    /// <summary>
    /// The path is built first, because the player and both AI riders reference it.
    /// </summary>
    static void BuildRace()
    {
        var path = Add<AI_Path>("AI_Path");
        path.nodes = new Transform[NodeCount];
        for (int i = 0; i < NodeCount; i++)
        {
            // Nodes stand at z = 0, 10, up to 110, each a Player_Path trigger of radius 3 named
            // Node_0 to Node_11, as AI_Path's tooltip describes.
            var node = Trigger("Node_" + i, "Player_Path", new Vector3(0, 0, i * 10), 3, path.transform);
            path.nodes[i] = node.transform;
        }
        // Node 3 at z = 30 boosts passing AI; node 7 at z = 70 brakes them for 0.5 s.
        var boost = path.nodes[3].gameObject.AddComponent<Node_Speed_Info>();
        boost.operation = Node_Speed_Info.typeOfSpeed.Increase;
        var brake = path.nodes[7].gameObject.AddComponent<Node_Speed_Info>();
        brake.operation = Node_Speed_Info.typeOfSpeed.Decrease;
        brake.breakTime = 0.5f;
        // Checkpoints stand between nodes, at z = 35 and 75, and have no parent, so they are not
        // part of the path.
        Trigger("Checkpoint_1", "Player_CP", new Vector3(0, 0, 35), 4, null);
        Trigger("Checkpoint_2", "Player_CP", new Vector3(0, 0, 75), 4, null);

        var hud = Obj("HUD");
        var race = Obj("Race_Menu");
        var mm = race.AddComponent<Menu_Manager>();
        var rm = race.AddComponent<Rank_Manager>();
        // timePerCP gives 10, 8 and 6 seconds for the three levels.
        mm.allLevels = new Menu_Manager.levelSettings[3];
        for (int i = 0; i < 3; i++)
            mm.allLevels[i] = new Menu_Manager.levelSettings
            {
                timePerCP = 10 - 2 * i, levelUnlockPF = "LV" + i + "_UL", levelStarsPF = "LV" + i + "_Stars", levelBestTime = "LV" + i + "_Best",
            };
        // First place earns 500, second 250, third and below 100, since Menu_Manager clamps the
        // rank to the last entry.
        mm.rankRewards = new[] { 500, 250, 100 };
        mm.riderSkins = Array.ConvertAll(riderSkins, s => new Material(s));
        mm.gameOverScreen = Obj("gameOverScreen", hud.transform);
        mm.resultText = Add<Text>("resultText", mm.gameOverScreen.transform);
        mm.rewardedScreen = Obj("rewardedScreen", hud.transform);
        Add<Text>("rewardedText", mm.rewardedScreen.transform).text = "Time up! Watch a video to go on?";
        // Fills the remaining race UI and then the rank texts under the HUD; resultText already
        // exists, so it keeps its place.
        Fill(mm, hud.transform);
        Fill(rm, hud.transform);

        var player = Obj("Player_Bike");
        player.AddComponent<BikeControl>();
        var pp = player.AddComponent<playerPosition>();
        pp.referencePath = path;
        pp.fallHieght = 5;
        pp.endIndex = NodeCount - 1;
        pp.mm = mm;
        Fill(pp, player.transform);
        // Fill returns its target, so the new cpText is hidden in the same statement, until
        // ShowCPText turns it on.
        Fill(player.AddComponent<Player_Bonuses>(), hud.transform).cpText.gameObject.SetActive(false);
        player.AddComponent<Collider>();
        mm.thePlayer = pp;
        // One model per bike in BikeNames order, so Menu_Manager.Start can show only the chosen
        // index.
        mm.bikeModels = Array.ConvertAll(BikeNames, n => Obj("Model_" + n, player.transform));
        mm.riderRen = Add<Renderer>("Rider", player.transform);
        rm.thePlayer = pp;
        // Two AI racers make the rank text read out of 3.
        rm.aiRacers = new AI_Movement[2];
        for (int i = 0; i < 2; i++)
        {
            var ai = Obj("AI_Rider_" + (i + 1));
            var bc = ai.AddComponent<BikeControl>();
            // Stops BikeControl reading the input axes, so the player's Vertical axis won't drive
            // this bike.
            bc.activeControl = false;
            var abs = ai.AddComponent<AI_Bike_Settings>();
            // Skill d + 1 scales top speed from 0.6 to 1.0 and engine power from 0.8 to 1.2, in
            // steps of 0.1.
            abs.difficultyLevels = new AI_Bike_Settings.difficultyVariables[5];
            for (int d = 0; d < 5; d++)
                abs.difficultyLevels[d] = new AI_Bike_Settings.difficultyVariables
                {
                    name = "Skill " + (d + 1), waitTime = 3, nodeFollowDistance = 3, maxSpeedMultiplier = 0.6f + 0.1f * d,
                    enginePowerMultiplier = 0.8f + 0.1f * d, tyresStiffnessMultiplier = 1,
                };
            abs.Steer_Less_4 = 0.9f;
            abs.Steer_Less_6 = 0.8f;
            abs.Steer_Less_8 = 0.7f;
            abs.Steer_Less_10 = 0.6f;
            abs.Steer_More_10 = 0.5f;
            var move = ai.AddComponent<AI_Movement>();
            move.myPath = path;
            move.endIndex = NodeCount - 1;
            move.Skill = i + 1;
            move.fallDistance = 5;
            rm.aiRacers[i] = move;
        }

        var ads = Add<Unity_Ads_Manager>("Unity_Ads_Manager");
        ads.gameIDAndroid = "unity-ads-stand-in";
        ads.GameMM = mm;
    }

    /// <summary>
    /// Without a parent the object sits at the scene root; an inactive object is switched off right
    /// after creation.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        if (!active) go.SetActive(false);
        return go;
    }

    static T Add<T>(string name, Transform parent = null) where T : Component, new() => Obj(name, parent).AddComponent<T>();

    /// <summary>
    /// A one-pixel texture named as given, with the pivot at its centre.
    /// </summary>
    static Sprite NewSprite(string name) => Sprite.Create(new Texture2D(1, 1) { name = name }, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));

    /// <summary>
    /// Parenting comes before the position, so position is in world space whatever the parent.
    /// </summary>
    static GameObject Trigger(string name, string tag, Vector3 position, float radius, Transform parent)
    {
        var go = Obj(name, parent);
        go.tag = tag;
        go.transform.position = position;
        var col = go.AddComponent<Collider>();
        col.isTrigger = true;
        col.radius = radius;
        return go;
    }

    /// <summary>
    /// Each toggle gets one Image and two Text children reading ON and OFF.
    /// </summary>
    static Transform ToggleButton(string name, Transform parent)
    {
        var button = Obj(name, parent).transform;
        Add<Image>("Image", button);
        Add<Text>("Text", button).text = "ON";
        Add<Text>("Text (1)", button).text = "OFF";
        return button;
    }

    /// <summary>Fills the engine-typed inspector fields that are still null with fresh objects named after the field.</summary>
    static T Fill<T>(T target, Transform parent = null)
    {
        if (parent == null && target is Component c) parent = c.transform;
        for (var t = target.GetType(); t != null && t.Assembly != typeof(GameObject).Assembly; t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Like the inspector, only public fields or those marked SerializeField count;
                // HideInInspector fields are public, so they count too.
                if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                var ft = f.FieldType;
                object value = f.GetValue(target);
                // Engine objects are tested with their own null comparison, other values with a
                // plain one.
                if (value is UnityEngine.Object o ? o != null : value != null)
                {
                    // A set nested serializable class, such as a settings block, is filled in turn
                    // under the same parent; arrays, strings and engine objects are not entered.
                    if (ft.IsClass && (ft.Attributes & TypeAttributes.Serializable) != 0 && !(value is UnityEngine.Object) && !ft.IsArray && ft != typeof(string)) Fill(value, parent);
                    continue;
                }
                // Null fields whose type isn't from the engine library, such as strings or game
                // classes, are left for the builder to set.
                if (ft.Assembly != typeof(GameObject).Assembly) continue;
                // Each new object is named after its field: an empty resultText would become an
                // object "resultText" carrying a Text.
                if (ft == typeof(GameObject)) value = Obj(f.Name, parent);
                else if (ft == typeof(Transform)) value = Obj(f.Name, parent).transform;
                else if (ft == typeof(Material)) value = new Material(f.Name);
                else if (ft == typeof(Sprite)) value = NewSprite(f.Name);
                else if (typeof(Component).IsAssignableFrom(ft))
                {
                    var go = Obj(f.Name, parent);
                    // A Button field gets an Image on its object before the Button itself is
                    // added.
                    if (ft == typeof(Button)) go.AddComponent<Image>();
                    // The type is known only at run time, so AddComponent<T> is made generic by
                    // reflection.
                    value = typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(ft).Invoke(go, null);
                }
                else continue;
                f.SetValue(target, value);
            }
        return target;
    }
}
