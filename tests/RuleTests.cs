// The rules and branches that the player's actions rest on.
using System;
using FENLANO;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// Covers prices, text formats, path rules, AI braking, saving and store purchases that the race
/// and menu flows depend on.
/// </summary>
public class RuleTests : Play
{
    [Fact]
    public void Upgrade_prices_follow_the_level_and_a_full_bike_reports_BIG_SHOT()
    {
        // Load rebuilds the menu so the garage reads the Free_Engine, Free_Brakes and Free_Tyres
        // values set just before it.
        ToMenu();
        PlayerPrefs.SetInt("Free_Engine", 1);
        PlayerPrefs.SetInt("Free_Brakes", 2);
        PlayerPrefs.SetInt("Free_Tyres", 3);
        Load("Main_Menu");
        Do("Main_Menu_Manger.Play");
        // With those stored values the engine costs $1000, the brakes $2000 and the tyres show $0.
        Assert.Equal("$1000", Shown("bikeEngineText"));
        Assert.Equal("$2000", Shown("bikeBrakesText"));
        Assert.Equal("$0", Shown("bikeTyresText"));
        // An upgrade shown at $0 leaves the upgrade window closed, even after 90 frames.
        Do("Garage_Manager.UpgradeTyres", "frames 90");
        Assert.False(Live<Garage_Manager>().updateUI.activeSelf);
        PlayerPrefs.SetInt("PL_Money", 10000);
        // With 10000 coins, two engine upgrades and one brake upgrade cost 1000, 2000 and 2000,
        // leaving 5000. Once these are bought, BIG_SHOT is reported at 100.
        Do("Garage_Manager.UpgradeEngine", "Garage_Manager.ConfirmUpgradation", "Garage_Manager.UpgradeEngine", "Garage_Manager.ConfirmUpgradation");
        Do("Garage_Manager.UpgradeBrakes", "Garage_Manager.ConfirmUpgradation");
        Assert.Equal(10000 - 1000 - 2000 - 2000, Money);
        Assert.Contains("Social.ReportProgress YOUR_ACHIEVEMENT_ID_BIG_SHOT 100", Log);
    }

    [Fact]
    public void Buying_a_rider_without_money_opens_the_store_prompt()
    {
        ToMenu();
        // On the rider screen DisplayPrevBike selects the 5000-coin Red rider. Without the money,
        // BuyBike opens the store prompt and RD_Red stays 0.
        Do("Main_Menu_Manger.Play", "Garage_Manager.GoNextToCharacterSelection", "Garage_Manager.DisplayPrevBike", "Garage_Manager.BuyBike");
        Assert.True(Live<Garage_Manager>().IAP_Prompt_Window.activeSelf);
        Assert.Equal("5000", Shown("riderPriceText"));
        Assert.Equal(0, PlayerPrefs.GetInt("RD_Red"));
    }

    [Fact]
    public void Best_time_text_for_seconds_tens_of_seconds_and_minutes()
    {
        PlayerPrefs.SetInt("LV1_UL", 1);
        // Best times show as minutes : seconds : hundredths. For example, 75.25 becomes "01 : 15 :
        // 25" and 605.75 becomes "10 : 05 : 75".
        PlayerPrefs.SetFloat("LV0_Best", 8.53f);
        PlayerPrefs.SetFloat("LV1_Best", 75.25f);
        PlayerPrefs.SetFloat("LV2_Best", 605.75f);
        Load("Main_Menu");
        var levels = Live<Level_Manager>().levelDetails;
        Assert.Equal("00 : 08 : 53", levels[0].bestTimeText.text);
        Assert.Equal("01 : 15 : 25", levels[1].bestTimeText.text);
        Assert.Equal("10 : 05 : 75", levels[2].bestTimeText.text);
        // Only LV1_UL is set, so level 1 is unlocked and level 2 is not.
        Assert.True(levels[1].isUnlocked && !levels[2].isUnlocked);
        // Whole and one-decimal times are padded to two digits each, so 5 gives "05 : 00" and 12.5
        // gives "12 : 50".
        PlayerPrefs.SetFloat("LV0_Best", 5f);
        PlayerPrefs.SetFloat("LV1_Best", 12.5f);
        PlayerPrefs.SetFloat("LV2_Best", 75f);
        PlayerPrefs.SetInt("LV2_UL", 1);
        Load("Main_Menu");
        levels = Live<Level_Manager>().levelDetails;
        Assert.Equal("00 : 05 : 00", levels[0].bestTimeText.text);
        Assert.Equal("00 : 12 : 50", levels[1].bestTimeText.text);
        Assert.Equal("01 : 15 : 00", levels[2].bestTimeText.text);
        Assert.True(levels[2].isUnlocked);
    }

    /// <summary>Puts the player on the track at z and runs the frames that check its triggers.</summary>
    static void PlaceOnTrack(playerPosition pp, float z, int frames)
    {
        // Moves the player to z and lets the given number of frames check the triggers there.
        pp.transform.position = new Vector3(0, 0, z);
        Do("frames " + frames);
    }

    [Fact]
    public void Path_index_moves_only_forward_and_a_checkpoint_counts_once()
    {
        ToRace();
        var pp = Live<playerPosition>();
        var rm = Live<Rank_Manager>();
        // At z 60 the index is 7. Going back to z 20 leaves it at 7, because the index does not
        // step back.
        PlaceOnTrack(pp, 60, 1);
        Assert.Equal(7, pp.currentIndex);
        PlaceOnTrack(pp, 20, 1);
        Assert.Equal(7, pp.currentIndex);
        // The player crosses the checkpoint between z 35 and 45 twice, but it adds 10 seconds only
        // once. The three frames run here each take 1/60 s off the clock, giving left + 10 − 3/60.
        float left = rm.timeLeft;
        PlaceOnTrack(pp, 35, 1);
        PlaceOnTrack(pp, 45, 1);
        PlaceOnTrack(pp, 35, 1);
        Assert.Equal(1, Live<Menu_Manager>().checkPointsPassed);
        Assert.Equal(left + 10 - 3 / 60f, rm.timeLeft, 3);
    }

    [Fact]
    public void Reverse_race_index_moves_only_backward()
    {
        ToRace();
        var pp = Live<playerPosition>();
        // A start index above the end index sets reverseRace and turns the player to face −z.
        pp.startIndex = 10;
        pp.endIndex = 1;
        pp.InitializeValues();
        Assert.True(pp.reverseRace);
        Assert.Equal(-1, pp.transform.forward.z, 3);
        // In reverse the index stays at 7 when the player moves back to z 90. Placing the player
        // at z 0, past end node 1, opens the result screen after 2 frames.
        PlaceOnTrack(pp, 80, 1);
        Assert.Equal(7, pp.currentIndex);
        PlaceOnTrack(pp, 90, 1);
        Assert.Equal(7, pp.currentIndex);
        PlaceOnTrack(pp, 0, 2);
        Assert.True(Live<Menu_Manager>().gameOverScreen.activeSelf);
    }

    [Fact]
    public void AI_brakes_by_speed_band_and_obeys_speed_nodes()
    {
        ToRace();
        // The second AI has a limit of 30 × 0.7. Speed is set again before each frame because a
        // frame changes it.
        var ai = Live<Rank_Manager>().aiRacers[1];
        var bc = ai.GetComponent<BikeControl>();
        float max = bc.bikeSetting.LimitForwardSpeed;
        bc.speed = 0.85f * max;
        bc.steer = 0.5f;
        Do("frames 1");
        // At 85% of the limit, steering of 0.5 in either direction makes the AI brake (accel −1),
        // while steering of 0.1 keeps full throttle.
        Assert.Equal(-1, bc.accel);
        bc.speed = 0.85f * max;
        bc.steer = 0.1f;
        Do("frames 1");
        Assert.Equal(1, bc.accel);
        bc.speed = 0.85f * max;
        bc.steer = -0.5f;
        Do("frames 1");
        Assert.Equal(-1, bc.accel);
        // Logging is turned on so the speed-boost and 0.5 s brake messages from speed nodes reach
        // Log during the 240 frames.
        ai.enablePositionLogging = true;
        Do("frames 240");
        Assert.Contains("Speed Boosted!", Log);
        Assert.Contains("Break applied for 0.5s", Log);
    }

    [Fact]
    public void AI_in_a_reverse_race_resets_from_either_end_node_and_finishes_at_node_0()
    {
        // With started false, ToRace stops before the race scripts start, so the indices set below
        // are in place when the next frame starts them.
        ToRace(0, false);
        var ais = Live<Rank_Manager>().aiRacers;
        ais[0].startIndex = 1;
        ais[0].endIndex = 0;
        ais[1].startIndex = Scenes.NodeCount - 1;
        ais[1].endIndex = 0;
        Do("frames 1");
        // The AI starting at the last node falls once, and the AI starting at node 1 falls twice.
        // Each must be reset rather than lost, and the assertion below checks the second AI is
        // back at height 1.
        ais[1].transform.position += new Vector3(0, -6, 0);
        for (int fall = 0; fall < 2; fall++)
        {
            ais[0].transform.position += new Vector3(0, -6, 0);
            Do("frames 1");
        }
        Assert.Equal(1, ais[1].transform.position.y, 3);
        // Within 500 frames both reverse riders should finish at node 0 without logging an error.
        Do("frames 500");
        Assert.All(ais, ai => Assert.True(ai.completedRace));
        Assert.DoesNotContain("ERROR", Log);
    }

    [Fact]
    public void A_worse_result_keeps_the_better_stars_and_time()
    {
        // The saved 3 stars and 3.5 s best beat this run, so both are kept. The money still rises
        // by the 500 prize to 700.
        PlayerPrefs.SetInt("LV0_Stars", 3);
        PlayerPrefs.SetFloat("LV0_Best", 3.5f);
        ToRace();
        RideToFinish();
        Assert.Equal(3, PlayerPrefs.GetInt("LV0_Stars"));
        Assert.Equal(3.5f, PlayerPrefs.GetFloat("LV0_Best"));
        Assert.Equal(700, Money);
    }

    [Fact]
    public void Purchased_coin_packs_add_their_coins()
    {
        var iap = Live<In_App_Purchase_Manager>();
        var packs = new[] { ("pack1_standard", 10000), ("pack2_touring", 35000), ("pack3_sports", 60000),
            ("pack4_cruiser", 95000), ("pack5_luxury", 150000), ("pack6_sedan", 250000) };
        // Each coin pack returns Complete and adds exactly its listed coins to PL_Money.
        foreach (var (id, coins) in packs)
        {
            int before = Money;
            Assert.Equal(PurchaseProcessingResult.Complete, iap.ProcessPurchase(new PurchaseEventArgs(new Product(id, ProductType.Consumable))));
            Assert.Equal(before + coins, Money);
        }
        Assert.True(iap.purchaseSuccessfulPrompt.activeSelf);
        // An unlisted product id is reported in the log.
        iap.ProcessPurchase(new PurchaseEventArgs(new Product("unknown", ProductType.Consumable)));
        Assert.Contains("Unknown Product Purchased!", Log);
    }

    [Fact]
    public void Remove_ads_and_the_special_offer_turn_ads_off()
    {
        var iap = Live<In_App_Purchase_Manager>();
        // The expected 5200 is the 200 starting coins plus 5000 from the offer. The offer also
        // unlocks UL_Harley and closes the offer window.
        iap.ProcessPurchase(new PurchaseEventArgs(new Product("specialoffer_1", ProductType.Consumable)));
        Assert.Equal(5200, Money);
        Assert.Equal(1, PlayerPrefs.GetInt("UL_Harley"));
        Assert.False(Live<Special_Offer_Manager>().offerWindow.activeSelf);
        // After the offer, pressing Play must not show an AdMob ad. A reloaded menu offers the
        // Duke instead.
        Do("Main_Menu_Manger.Play");
        Assert.DoesNotContain("AdMob: showing", Log);
        Load("Main_Menu");
        Assert.Equal("Duke", Live<Special_Offer_Manager>().specialOfferBike);
        Do("key F9");
        // remove_ads saves ADS_OFF as 1 and hides the remove-ads button.
        Live<In_App_Purchase_Manager>().ProcessPurchase(new PurchaseEventArgs(new Product("remove_ads", ProductType.Consumable)));
        Assert.Equal(1, PlayerPrefs.GetInt("ADS_OFF"));
        Assert.False(Live<In_App_Purchase_Manager>().adsIAP_Button.activeSelf);
    }

    [Fact]
    public void Unlock_products_open_bikes_riders_levels_and_the_whole_game()
    {
        var iap = Live<In_App_Purchase_Manager>();
        var gm = Live<Garage_Manager>();
        iap.ProcessPurchase(new PurchaseEventArgs(new Product("unlock_bikes", ProductType.Consumable)));
        // A bitwise & of the stored values equals 1 only when each has its low bit set, so one
        // assert checks several keys at once.
        Assert.Equal(1, PlayerPrefs.GetInt("UL_R1") & PlayerPrefs.GetInt("Unlocked_All_Bikes"));
        iap.ProcessPurchase(new PurchaseEventArgs(new Product("unlock_characters", ProductType.Consumable)));
        Assert.Equal(1, PlayerPrefs.GetInt("RD_Red") & PlayerPrefs.GetInt("PL_MM"));
        iap.ProcessPurchase(new PurchaseEventArgs(new Product("unlock_levels", ProductType.Consumable)));
        Assert.True(Live<Level_Manager>().levelDetails[2].isUnlocked);
        // The full-game purchase is processed on a freshly reset engine and reloaded menu.
        Engine.Reset();
        Load("Main_Menu");
        Live<In_App_Purchase_Manager>().ProcessPurchase(new PurchaseEventArgs(new Product("unlock_fullgame", ProductType.Consumable)));
        Assert.Equal(1, PlayerPrefs.GetInt("UL_Duke") & PlayerPrefs.GetInt("RD_Blue") & PlayerPrefs.GetInt("LV2_UL"));
        // After the full unlock, the garage hides its UAG button and shows the next bike without a
        // lock.
        Assert.False(Live<Garage_Manager>().UAG_Button.activeSelf);
        Do("Main_Menu_Manger.Play", "Garage_Manager.DisplayNextBike");
        Assert.False(Live<Garage_Manager>().lockIMG.activeSelf);
    }
}
