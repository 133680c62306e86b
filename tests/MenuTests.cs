// One test per thing a player does in the menu scene, driven as a player would.
using System;
using System.IO;
using System.Linq;
using FENLANO;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test drives the game through Play's helpers, as the calls show: Do runs script methods by
/// name, and also "frames n" and "key X" steps, in the order given. Load switches scene. Live finds
/// the running script, and gives null once it is gone, as the splash test expects. Shown, Money and
/// Log read state back.
/// </summary>
public class MenuTests : Play
{
    [Fact]
    public void Splash_spins_up_then_tap_opens_the_menu_and_is_skipped_later()
    {
        var splash = Live<Splash_Script>();
        // Four hundred frames give the splash time to spin up; the tap-to-start prompt and the
        // background sound are expected only after that.
        Do("frames 400");
        Assert.True(splash.tapToStart.activeSelf);
        Assert.True(splash.bgSound.isPlaying);
        Do("Splash_Script.TapToStart");
        Assert.True(splash.normalCanvas.activeSelf);
        Assert.False(splash.thisCanvas.activeSelf);
        // Loading the menu a second time must skip the splash: no Splash_Script may be live, yet
        // the version text must still be filled in.
        Load("Main_Menu");
        Assert.Null(Live<Splash_Script>());
        Assert.Equal("v 1.0", Shown("versionText"));
    }

    [Fact]
    public void Menu_start_gives_first_coins_once_restores_switches_and_reports_KA_CHING()
    {
        ToMenu();
        // 200 is the first-coin grant. Setting PL_Money to 30000 and reloading then checks that
        // the grant is not paid again on top of saved money.
        Assert.Equal(200, Money);
        Assert.Equal("v 1.0", Shown("versionText"));
        // PP_Music 1 means music off here: after the reload the music objects are expected hidden
        // and the switch's "Image" child moved to x 52.
        PlayerPrefs.SetInt("PP_Music", 1);
        PlayerPrefs.SetInt("PL_Money", 30000);
        Load("Main_Menu");
        Assert.Equal(30000, Money);
        Assert.False(Live<Main_Menu_Manger>().musicObjs.activeSelf);
        Assert.Equal(new Vector3(52, 0.3f, 0), Live<Main_Menu_Manger>().musicBTN.Find("Image").localPosition);
        Assert.Contains("Social.ReportProgress YOUR_ACHIEVEMENT_ID_KACHING 100", Log);
        // A second load must not report KA_CHING again, so exactly one log line may mention it
        // across both loads.
        Load("Main_Menu");
        Assert.Single(Log.Split('\n').Where(l => l.Contains("KACHING")));
    }

    [Fact]
    public void Settings_toggles_flip_and_save()
    {
        var mmm = Live<Main_Menu_Manger>();
        // Each toggle starts from the default 0, so one call saves 1. Calling ToggleMusic once
        // more flips it back to 0 and shows the music objects again.
        Do("Main_Menu_Manger.ShowSettings true", "Main_Menu_Manger.ToggleMusic", "Main_Menu_Manger.ToggleSound", "Main_Menu_Manger.ToggleControls");
        Assert.True(mmm.settingsDialogue.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("PP_Music"));
        Assert.Equal(1, PlayerPrefs.GetInt("PP_Sound"));
        Assert.Equal(1, PlayerPrefs.GetInt("PP_Controls"));
        Assert.False(mmm.musicObjs.activeSelf);
        // Controls set to 1 are expected to swap the controls button's Image to the tilt sprite.
        Assert.Same(mmm.tiltSprite, mmm.controlsButton.image.sprite);
        Do("Main_Menu_Manger.ToggleMusic");
        Assert.Equal(0, PlayerPrefs.GetInt("PP_Music"));
        Assert.True(mmm.musicObjs.activeSelf);
    }

    [Fact]
    public void Play_opens_the_garage_with_an_interstitial_unless_ads_are_off()
    {
        Do("Main_Menu_Manger.Play");
        Assert.True(Live<Main_Menu_Manger>().garageOBJ.activeSelf);
        Assert.True(Live<Main_Menu_Manger>().garageAnime.GetCurrentAnimatorStateInfo(0).IsName("Menu_Garage_Opening"));
        Assert.Contains("AdMob: showing interstitial", Log);
        // Engine.Reset and a reload with ADS_OFF set to 1 give a menu whose Play must show no
        // interstitial.
        Engine.Reset();
        PlayerPrefs.SetInt("ADS_OFF", 1);
        Load("Main_Menu");
        Do("Main_Menu_Manger.Play");
        // Only the part of the log after the last "Press F9" text is searched, so any interstitial
        // logged earlier is left out. That text must appear during the second load, since a
        // LastIndexOf of -1 would make Substring throw.
        Assert.DoesNotContain("AdMob", Log.Substring(Log.LastIndexOf("Press F9")));
    }

    [Fact]
    public void Exit_prompt_shows_a_campaign_opens_its_link_and_quits()
    {
        var mmm = Live<Main_Menu_Manger>();
        Do("Main_Menu_Manger.ShowExitPromptScreen true");
        Assert.Equal("Default_Exit_Ad", mmm.exitAdImg.sprite.name);
        // Before any campaign has loaded, the prompt shows the default exit ad and link, and the
        // menu sound is muted while the prompt is open.
        Assert.Equal("http://games.example/more-games", mmm.adGameURL);
        Assert.False(mmm.mmSound.enabled);
        Assert.Contains("AdMob: showing interstitial", Log);
        // Five frames let the downloaded campaigns take the default's place, so after reopening
        // the link is checked only for the games host prefix.
        Do("frames 5", "Main_Menu_Manger.ShowExitPromptScreen false");
        Assert.False(mmm.exitPromptScreen.activeSelf);
        Do("Main_Menu_Manger.ShowExitPromptScreen true", "Main_Menu_Manger.ExitAdURL");
        Assert.StartsWith("http://games.example/", mmm.adGameURL);
        Assert.Contains("Application.OpenURL " + mmm.adGameURL, Log);
        // The WWW stub's LoadImageIntoTexture takes the width from the PNG header, so 320 is the
        // width written in the served campaign image.
        Assert.Equal(320, mmm.exitAdImg.sprite.texture.width);
        Do("Main_Menu_Manger.ConfirmExit");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void Exit_ads_register_once_fetch_campaigns_and_count_clicks()
    {
        // Five frames let the exit ads register and download. The game id kept in gameID_pref
        // carries the server's "game-" prefix.
        Do("frames 5");
        var saver = Sprite_Saver._Instance;
        var ads = Live<Exit_Ads>();
        string gameId = PlayerPrefs.GetString("gameID_pref");
        Assert.StartsWith("game-", gameId);
        // Three campaign images are expected, each 100 pixels high as read from their PNG headers,
        // in the same order as the creative ids cr-101 to cr-103.
        Assert.Equal(3, saver.s.Count(s => s != null && s.texture.height == 100));
        Assert.Equal(new[] { "cr-101", "cr-102", "cr-103" }, ads.creativeID);
        Assert.Equal("http://games.example/harbour-parking", saver.sLinks[1]);
        Assert.Equal("http://games.example/desert-rally", saver.s3Link);
        Assert.NotNull(saver.s3);
        Assert.EndsWith("/images/cr-101.png", ads.imageURLs[0]);
        int clicks = server.ClickCount("cr-102");
        // Setting currentIndex to 1 makes the click count against cr-102, the second campaign, and
        // the server's own counter must rise by exactly one.
        saver.currentIndex = 1;
        Do("Exit_Ads.ClickExitAd");
        Assert.Equal(clicks + 1, server.ClickCount("cr-102"));
        // After a race and the way back, the same game id must be reused and "Downloaded Exit Ads"
        // logged only once, so neither registration nor download is repeated.
        ToRace();
        Do("Menu_Manager.BackToMainMenu", "frames 3", "Main_Menu_Manger.ShowExitPromptScreen true");
        Assert.Equal(gameId, Live<Exit_Ads>().gameid);
        Assert.Single(Log.Split('\n').Where(l => l.StartsWith("Downloaded Exit Ads")));
        string shown = Live<Exit_Ads>().creativeID[saver.currentIndex];
        clicks = server.ClickCount(shown);
        Do("Exit_Ads.ClickExitAd");
        Assert.Equal(clicks + 1, server.ClickCount(shown));
        // campaigns.json is rewritten for two edge cases and restored in finally, so other tests
        // still read the full list. The first case is an empty list, where opening the prompt and
        // clicking must still work. The second is one campaign whose image is a .jpg.
        string file = Path.Combine(AppContext.BaseDirectory, "campaigns.json"), all = File.ReadAllText(file);
        try
        {
            File.WriteAllText(file, "[]");
            Engine.Reset();
            Load("Main_Menu");
            Do("frames 5", "Main_Menu_Manger.ShowExitPromptScreen true", "Exit_Ads.ClickExitAd");
            File.WriteAllText(file, "[[\"1\", \"Gone\", \"android\", \"http://games.example/gone\", \"cr-201\", \"{server}/images/cr-201.jpg\"]]");
            Engine.Reset();
            Load("Main_Menu");
            Do("frames 5");
        }
        finally { File.WriteAllText(file, all); }
        // For that .jpg campaign the link must still be taken while s1 stays null.
        // Debug.LogError's "ERROR " prefix must appear nowhere in the log.
        Assert.Null(Sprite_Saver._Instance.s1);
        Assert.Equal("http://games.example/gone", Sprite_Saver._Instance.s1Link);
        Assert.DoesNotContain("ERROR", Log);
    }

    [Fact]
    public void Menu_links_open_pages_and_dialogs_show()
    {
        var mmm = Live<Main_Menu_Manger>();
        // The three link calls only log through the Application stub's OpenURL. GiveMoney takes
        // Money from 200 to 10200.
        Do("Main_Menu_Manger.MoreGames", "Main_Menu_Manger.OpenPPCompany", "Main_Menu_Manger.OpenUnityPP",
            "Main_Menu_Manger.ShowPPScreen true", "Main_Menu_Manger.ShowGDPRConcent", "Main_Menu_Manger.ShowIAP true",
            "Main_Menu_Manger.ShowVideoAdWarning true", "Main_Menu_Manger.GiveMoney");
        Assert.Contains("Application.OpenURL http://studio.example/more-games", Log);
        Assert.Contains("Application.OpenURL http://studio.example/privacy-policy.html", Log);
        Assert.Contains("Application.OpenURL https://unity3d.com/legal/privacy-policy", Log);
        Assert.True(mmm.privacyPolicyObj.activeSelf && mmm.GDPRConcent.activeSelf && mmm.iapDialogue.activeSelf && mmm.videoAdUnavailUI.activeSelf);
        Assert.Equal(10200, Money);
    }

    [Fact]
    public void Garage_browsing_wraps_and_shows_each_bike()
    {
        ToMenu();
        // From bike 0, Next shows Scooter at index 1. Prev twice wraps from 1 to 0 to 4 (R1), and
        // Next from 4 wraps to 0, the unlocked Free bike.
        Do("Main_Menu_Manger.Play", "Garage_Manager.DisplayNextBike");
        var gm = Live<Garage_Manager>();
        Assert.Equal("Scooter", Shown("bikeNameHeading"));
        Assert.Equal("5000", Shown("bikeCostText"));
        Assert.Equal("$750", Shown("bikeEngineText"));
        Assert.True(gm.lockIMG.activeSelf && gm.buyBTN.activeSelf);
        Assert.Equal(1, Live<Player_DB>().bikeChoice);
        Do("Garage_Manager.DisplayPrevBike", "Garage_Manager.DisplayPrevBike");
        Assert.Equal("R1", Shown("bikeNameHeading"));
        Assert.Equal(4, Live<Player_DB>().bikeChoice);
        Do("Garage_Manager.DisplayNextBike");
        Assert.Equal("Free", Shown("bikeNameHeading"));
        Assert.False(gm.lockIMG.activeSelf);
    }

    [Fact]
    public void Upgrade_spends_raises_saves_and_refuses_without_money()
    {
        ToMenu();
        var gm = Live<Garage_Manager>();
        // Ninety frames let the upgrade view open. With only 200 coins, the 500$ engine upgrade
        // must be refused.
        Do("Main_Menu_Manger.Play", "Garage_Manager.UpgradeEngine", "frames 90");
        Assert.True(gm.updateUI.activeSelf);
        Assert.Equal("Would you like to upgrade the engine for 500$ ?", Shown("upadteUIText"));
        Do("Garage_Manager.ConfirmUpgradation");
        Assert.Contains("Not enough money", Log);
        // After GiveMoney (10200), the 500 tyre upgrade leaves 9700, saves Free_Tyres as 1 and
        // sets the bar to 0.33. A reload then checks that the $1000 text comes back from the saved
        // level.
        Do("Garage_Manager.ResetCamera", "frames 90", "Main_Menu_Manger.GiveMoney", "Garage_Manager.UpgradeTyres", "Garage_Manager.ConfirmUpgradation");
        Assert.Equal(9700, Money);
        Assert.Equal(1, PlayerPrefs.GetInt("Free_Tyres"));
        Assert.Equal(0.33f, gm.bikeTexts.bikeTyresBar.transform.localScale.x, 3);
        Assert.Equal("$1000", gm.bikeTexts.bikeTyresText.text);
        Load("Main_Menu");
        Do("Main_Menu_Manger.Play");
        Assert.Equal("$1000", Live<Garage_Manager>().bikeTexts.bikeTyresText.text);
    }

    [Fact]
    public void Buying_a_bike_asks_spends_and_keeps_it_unlocked()
    {
        ToMenu();
        var gm = Live<Garage_Manager>();
        // With 200 coins, BuyBike opens the IAP prompt instead of the purchase window. After
        // GiveMoney it asks, Cancel closes the window, and Confirm takes 5000, leaving 5200.
        Do("Main_Menu_Manger.Play", "Garage_Manager.DisplayNextBike", "Garage_Manager.BuyBike");
        Assert.True(gm.IAP_Prompt_Window.activeSelf);
        Assert.False(gm.purchaseWindow.activeSelf);
        Do("Main_Menu_Manger.GiveMoney", "Garage_Manager.BuyBike", "Garage_Manager.CancelBuying");
        Assert.False(gm.purchaseWindow.activeSelf);
        Do("Garage_Manager.BuyBike");
        Assert.Equal("Would you like to buy Bike_Scooter for 5000$ ?", Shown("purchaseText"));
        Do("Garage_Manager.ConfirmBuying");
        Assert.Equal(5200, Money);
        Assert.Equal(1, PlayerPrefs.GetInt("UL_Scooter"));
        Assert.False(gm.lockIMG.activeSelf);
        Assert.Contains("Completed Achievement BIKE KEEPER", Log);
        Load("Main_Menu");
        Do("Main_Menu_Manger.Play", "Garage_Manager.DisplayNextBike");
        Assert.False(Live<Garage_Manager>().lockIMG.activeSelf);
    }

    [Fact]
    public void Riders_cycle_buy_and_lead_to_level_selection()
    {
        ToMenu();
        var gm = Live<Garage_Manager>();
        // In rider selection the bike arrows cycle through riders. Green costs 2000, and buying
        // Green and then Blue must save both RD_ keys.
        Do("Main_Menu_Manger.Play", "Main_Menu_Manger.GiveMoney", "Garage_Manager.GoNextToCharacterSelection", "Garage_Manager.DisplayNextBike");
        Assert.True(gm.rig.enabled);
        Assert.Equal("Rider_Green", gm.riderRen.material.name);
        Assert.Equal("2000", Shown("riderPriceText"));
        Do("Garage_Manager.BuyBike", "Garage_Manager.ConfirmBuying", "Garage_Manager.DisplayNextBike", "Garage_Manager.BuyBike", "Garage_Manager.ConfirmBuying");
        // The bitwise & gives 1 only when both keys hold odd values, so with 0/1 flags both riders
        // must be saved as bought.
        Assert.Equal(1, PlayerPrefs.GetInt("RD_Green") & PlayerPrefs.GetInt("RD_Blue"));
        Assert.False(gm.buyBTN.activeSelf);
        Assert.Contains("Completed Achievement MARVELLOUS MALES", Log);
        Do("Garage_Manager.GoBack");
        Assert.True(gm.upgradeStatsHud.activeSelf);
        // Going next twice from the garage passes through rider selection to level selection,
        // keeping the last rider shown, index 2.
        Do("Garage_Manager.GoNextToCharacterSelection", "Garage_Manager.GoNextToCharacterSelection");
        Assert.Equal(2, Live<Player_DB>().skinChoice);
        Assert.True(gm.levelSelectionInterface.activeSelf);
        Do("Garage_Manager.LevelsBack", "frames 30");
        Assert.False(gm.levelSelectionInterface.activeSelf);
    }

    [Fact]
    public void Level_selection_shows_stats_and_loads_only_open_levels()
    {
        // A best time of 23.45 is shown as minutes, seconds and hundredths: 00 : 23 : 45. Level 1
        // has no saved best and stays locked, so ApplyLevel 1 must not open the loading screen.
        PlayerPrefs.SetInt("LV0_Stars", 2);
        PlayerPrefs.SetFloat("LV0_Best", 23.45f);
        Load("Main_Menu");
        var lm = Live<Level_Manager>();
        Assert.Equal("00 : 23 : 45", lm.levelDetails[0].bestTimeText.text);
        Assert.Equal(2, lm.levelDetails[0].Stars.Count(s => s.gameObject.activeSelf));
        Assert.Equal("-- : -- : --", lm.levelDetails[1].bestTimeText.text);
        Assert.True(lm.levelDetails[1].lockImage.gameObject.activeSelf);
        Do("Level_Manager.ApplyLevel 1");
        Assert.False(lm.loadingScreen.activeSelf);
        Do("Level_Manager.ApplyLevel 0");
        Assert.True(lm.loadingScreen.activeSelf);
        Assert.Contains(lm.loadingTipTxt.text, lm.allTips);
        // In the SceneManagement stub an async load climbs 0.3 per tick up to 0.9, and the scene
        // is built on the tick after that. If each frame ticks once, the bar has moved after one
        // frame and the race scene is up within five.
        Do("frames 1");
        Assert.True(lm.loadingBar.fillAmount > 0);
        Do("frames 4");
        Assert.NotNull(Live<Menu_Manager>());
        Assert.Equal(0, Live<Player_DB>().levelChoice);
    }

    [Fact]
    public void Debug_keys_give_money_clear_data_and_reset_upgrades()
    {
        PlayerPrefs.SetInt("Free_Engine", 2);
        PlayerPrefs.SetInt("ADS_OFF", 1);
        Load("Main_Menu");
        // The keys run in an order that proves each one alone. F9 is checked before F2 because
        // clearing all data would zero ADS_OFF anyway; F2 comes last and leaves Money at 0.
        Do("key F1");
        Assert.Equal(10200, Money);
        Do("key F3");
        Assert.Equal(0, PlayerPrefs.GetInt("Free_Engine"));
        Assert.Equal(0, Live<Garage_Manager>().currentBike.Prices_Upgrades.bikeEngineLevel);
        Do("key F9");
        Assert.Equal(0, PlayerPrefs.GetInt("ADS_OFF"));
        Do("key F2");
        Assert.Equal(0, Money);
    }

    [Fact]
    public void Store_initializes_and_answers_every_purchase_unpaid()
    {
        var iap = Live<In_App_Purchase_Manager>();
        Assert.True(Live<Special_Offer_Manager>().offerWindow.activeSelf);
        // Every purchase is expected to fail and leave Money at 200. An unknown id and
        // RestorePurchases on Android, the stub's fixed platform, each log their own message.
        Do("In_App_Purchase_Manager.BuyProductID pack6_sedan", "In_App_Purchase_Manager.BuyProductID no_such_pack", "In_App_Purchase_Manager.RestorePurchases");
        Assert.Contains("OnPurchaseFailed: FAIL. Product: 'pack6_sedan'", Log);
        Assert.Equal(200, Money);
        Assert.Contains("either is not found or is not available for purchase : no_such_pack", Log);
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform. Current = Android", Log);
        Assert.Equal("0", iap.GetLocalizedPrice("remove_ads"));
    }

    [Fact]
    public void Rewarded_videos_pay_coins_and_open_a_bike_trial()
    {
        // A rewarded video pays 200, taking Money from 200 to 400. The bike trial then starts on
        // the bike shown, index 1.
        Do("Unity_Ads_Manager.RewardedAd");
        Assert.Equal(400, Money);
        Do("Main_Menu_Manger.Play", "Garage_Manager.DisplayNextBike", "Unity_Ads_Manager.RewardedAdBikeTrial");
        Assert.True(Live<Garage_Manager>().rig.enabled);
        Assert.True(Info_Prompter.myInfoPrompterInstance.bikeTrialUsed);
        Assert.Equal(1, Info_Prompter.myInfoPrompterInstance.trialBikeIndex);
    }

    [Fact]
    public void Chartboost_shows_on_start_and_on_request_unless_ads_are_off()
    {
        Assert.Contains("Chartboost: showing interstitial", Log);
        Do("chart_Ads.ShowAds");
        // The start-up interstitial plus the requested one make 2. The count staying at 2 after
        // the reset and the ADS_OFF reload requires the earlier lines to remain in Log and no new
        // one to be shown.
        Assert.Equal(2, Log.Split('\n').Count(l => l.StartsWith("Chartboost: showing")));
        Engine.Reset();
        PlayerPrefs.SetInt("ADS_OFF", 1);
        Load("Main_Menu");
        Assert.Equal(2, Log.Split('\n').Count(l => l.StartsWith("Chartboost: showing")));
    }

    [Fact]
    public void Permissions_are_asked_once_then_the_interface_stays_off()
    {
        var pa = Live<Permission_Adder>();
        Assert.True(pa.permissionInterface.activeSelf);
        // After the permission request and 120 frames, WRITE_EXTERNAL is asked exactly once and
        // PermissionsAsked is saved, so a reload keeps the interface hidden.
        Do("Permission_Adder.ShowPermissions", "frames 120");
        Assert.True(UniAndroidPermission.IsPermitted(AndroidPermission.CALL_PHONE));
        Assert.Single(Log.Split('\n'), l => l.StartsWith("requesting WRITE_EXTERNAL"));
        Assert.False(pa.permissionInterface.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("PermissionsAsked"));
        Load("Main_Menu");
        Assert.False(Live<Permission_Adder>().permissionInterface.activeSelf);
    }

    [Fact]
    public void Bike_trial_on_a_later_visit_returns_to_the_garage_on_that_bike()
    {
        ToRace();
        Do("Menu_Manager.BackToMainMenu", "frames 2");
        // Two Next presses reach index 2. The trial bike must ride in the race and, on the way
        // back, the menu skips straight to the garage on that bike, still locked, so Buy stays
        // visible.
        Do("Main_Menu_Manger.Play", "Garage_Manager.DisplayNextBike", "Garage_Manager.DisplayNextBike", "Unity_Ads_Manager.RewardedAdBikeTrial",
            "Garage_Manager.GoNextToCharacterSelection", "Level_Manager.ApplyLevel 0", "frames 5");
        Assert.True(Live<Menu_Manager>().bikeModels[2].activeSelf);
        Do("Menu_Manager.BackToMainMenu", "frames 2");
        var gm = Live<Garage_Manager>();
        Assert.Contains("Going directly to garage !", Log);
        Assert.True(Live<Main_Menu_Manger>().garageOBJ.activeSelf);
        Assert.Equal(2, gm.currentBikeIndex);
        Assert.True(gm.buyBTN.activeSelf);
    }
}
