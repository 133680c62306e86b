// One test per thing a player does in the race scene, reached through the menu as a player would.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Every test begins in the Play constructor, which resets the engine and loads Main_Menu. Each
/// test then reaches the race either with explicit Do commands or with the ToRace helper, which
/// starts level 0.
/// </summary>
public class RaceTests : Play
{
    [Fact]
    public void Race_starts_with_the_chosen_level_bike_and_rider_on_the_start_node()
    {
        // Gives money, shows the next bike and buys it, so the bike at index 1 of the five models
        // is owned before the garage moves on.
        Do("Main_Menu_Manger.Play", "Main_Menu_Manger.GiveMoney", "Garage_Manager.DisplayNextBike", "Garage_Manager.BuyBike", "Garage_Manager.ConfirmBuying");
        // The first GoNextToCharacterSelection leaves the bikes. DisplayPrevBike then steps the
        // rider choice, which the assertion below expects to land on Rider_Red.
        Do("Garage_Manager.GoNextToCharacterSelection", "Garage_Manager.DisplayPrevBike", "Garage_Manager.GoNextToCharacterSelection");
        // Saves level 1 as unlocked, then has the Level_Manager reread its stats, because it
        // already read them when the menu loaded.
        PlayerPrefs.SetInt("LV1_UL", 1);
        Live<Level_Manager>().InitializeLevelStats();
        Do("Level_Manager.ApplyLevel 1", "frames 5");
        var mm = Live<Menu_Manager>();
        Assert.Equal(1, mm.currentLevelIndex);
        // Only the bike bought above, at index 1, may be active.
        Assert.Equal(new[] { false, true, false, false, false }, mm.bikeModels.Select(b => b.activeSelf));
        Assert.Equal("Rider_Red", mm.riderRen.material.name);
        Assert.False(mm.gameOverScreen.activeSelf || mm.rewardedScreen.activeSelf);
        var player = Live<playerPosition>().transform;
        // The start node sits at z 0 and the player faces +z, checked to 1 and 3 decimals.
        Assert.Equal(0, player.position.z, 1);
        Assert.Equal(1, player.forward.z, 3);
    }

    [Fact]
    public void Riding_passes_nodes_and_checkpoints_to_the_finish()
    {
        ToRace();
        var pp = Live<playerPosition>();
        var mm = Live<Menu_Manager>();
        // About 150 frames at full throttle should carry the player past more than three nodes and
        // through the first checkpoint. That checkpoint shows "+10s" and plays the checkpoint
        // sound.
        Do("axis Vertical 1", "frames 150");
        Assert.True(pp.currentIndex > 3);
        Assert.Equal(1, mm.checkPointsPassed);
        Assert.Equal("+10s", Shown("cpText"));
        Assert.True(pp.cpAS.isPlaying);
        // RideToFinish gives up after 900 frames, so a race that never ends fails these asserts
        // instead of hanging.
        RideToFinish();
        Assert.Equal(2, mm.checkPointsPassed);
        Assert.True(pp.currentIndex >= pp.endIndex);
        Assert.True(mm.gameOverScreen.activeSelf);
    }

    [Fact]
    public void Time_out_opens_the_rewarded_screen_and_a_video_resumes_the_race()
    {
        ToRace();
        var mm = Live<Menu_Manager>();
        var rm = Live<Rank_Manager>();
        // With no throttle for 600 frames the timer runs out. The player is still last of three,
        // and the game runs at 0.02 timeScale while the rewarded screen is open.
        Do("frames 600");
        Assert.Equal("3/3", Shown("rankText"));
        Assert.True(mm.rewardedScreen.activeSelf);
        Assert.Equal(0.02f, Time.timeScale);
        Assert.True(Live<playerPosition>().timedOut);
        // The rewarded video closes the screen, restores timeScale 1, re-enables ranking and bike
        // control, and leaves 10 seconds on the clock (checked to 0 decimals).
        Do("Unity_Ads_Manager.RewardedAdInGame");
        Assert.False(mm.rewardedScreen.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.True(rm.enabled && Live<BikeControl>().activeControl);
        Assert.Equal(10, rm.timeLeft, 0);
        RideToFinish();
        Assert.Contains("Coins: 100", Shown("resultText"));
    }

    [Fact]
    public void Ending_a_timed_out_race_saves_and_pays_nothing()
    {
        ToRace();
        // RewardedEndRace ends the timed-out race without the video. Money stays at 200, the
        // amount the other tests start from, since 700 after a win is 200 plus 500.
        Do("frames 600", "playerPosition.RewardedEndRace");
        Assert.True(Live<Menu_Manager>().gameOverScreen.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(200, Money);
        Assert.Equal(0, PlayerPrefs.GetInt("LV0_Stars"));
        Assert.Equal(0, PlayerPrefs.GetInt("LV1_UL"));
    }

    [Fact]
    public void Result_pays_by_rank_saves_stars_and_time_doubles_once_and_shows_in_level_selection()
    {
        ToRace();
        RideToFinish();
        var rm = Live<Rank_Manager>();
        Assert.Equal(1, rm.currentRank);
        Assert.Equal(700, Money);
        Assert.Equal(3, PlayerPrefs.GetInt("LV0_Stars"));
        Assert.Equal(rm.raceTime, PlayerPrefs.GetFloat("LV0_Best"));
        Assert.Equal(1, PlayerPrefs.GetInt("LV1_UL"));
        // The expected 1200 is 700 plus 500, so the first call doubles the prize once and the
        // second call adds nothing.
        Do("Unity_Ads_Manager.RewardedAdDoubleEnd", "Unity_Ads_Manager.RewardedAdDoubleEnd");
        Assert.Equal(1200, Money);
        Do("Menu_Manager.BackToMainMenu", "frames 2");
        var level = Live<Level_Manager>().levelDetails;
        Assert.Equal(3, level[0].Stars.Count(s => s.gameObject.activeSelf));
        // "00 : 0x : xx" means the level-0 race is expected to take under ten seconds.
        Assert.Matches(@"^00 : 0\d : \d\d$", level[0].bestTimeText.text);
        Assert.False(level[1].lockImage.gameObject.activeSelf);
    }

    [Fact]
    public void AI_riders_follow_the_path_with_their_skill_and_finish()
    {
        ToRace();
        var ais = Live<Rank_Manager>().aiRacers;
        // Skill scales the forward limit: 30 × 0.6 = 18 for the first rider and 30 × 0.7 = 21 for
        // the second.
        Assert.Equal(30 * 0.6f, ais[0].GetComponent<BikeControl>().bikeSetting.LimitForwardSpeed, 3);
        Assert.Equal(30 * 0.7f, ais[1].GetComponent<BikeControl>().bikeSetting.LimitForwardSpeed, 3);
        Do("frames 200");
        // After 200 frames each AI should sit between nodes 4 and 10, and none should have been
        // reset.
        Assert.All(ais, ai => Assert.InRange(ai.currentIndex, 4, 10));
        Assert.DoesNotContain("We resetted AI", Log);
        Do("frames 400");
        Assert.All(ais, ai => Assert.True(ai.completedRace));
    }

    [Fact]
    public void A_fall_or_a_forced_reset_puts_the_player_one_node_back()
    {
        ToRace();
        var pp = Live<playerPosition>();
        // Throttle is released before the drop so the bike does not keep moving while its position
        // is checked.
        Do("axis Vertical 1", "frames 90", "axis Vertical 0");
        int index = pp.currentIndex;
        // A 6-unit drop triggers the fall reset. Nodes sit 10 units apart on z, so the player
        // lands one node back at (index − 1) × 10, at height 1.
        pp.transform.position += new Vector3(0, -6, 0);
        Do("frames 1");
        Assert.Equal((index - 1) * 10, pp.transform.position.z, 3);
        Assert.Equal(1, pp.transform.position.y, 3);
        Assert.Equal(1, pp.lastTop);
        Assert.Contains("Resetted the player due to hieght falling", Log);
        pp.GetComponent<BikeControl>().speed = 0;
        // Puts the stopped bike 4 units off the line at z 33. The forced reset must bring x back
        // to 0 and z one node behind the current index.
        pp.transform.position = new Vector3(4, 0, 33);
        Do("playerPosition.ForcedResetPosition");
        Assert.Equal((pp.currentIndex - 1) * 10, pp.transform.position.z, 3);
        Assert.Equal(0, pp.transform.position.x, 3);
        // InitializeValues returns the player to the start node, which has no node behind it. A
        // fall there keeps the player active at (0, 1, 0).
        pp.InitializeValues();
        pp.transform.position += new Vector3(0, -6, 0);
        Do("frames 1");
        Assert.True(pp.gameObject.activeSelf);
        Assert.Equal(new Vector3(0, 1, 0), pp.transform.position);
        // Starting at the last node and ending at node 1 makes a reverse race. A forced reset at
        // its start keeps the player on the last node, facing −z.
        pp.startIndex = Scenes.NodeCount - 1;
        pp.endIndex = 1;
        pp.InitializeValues();
        Do("playerPosition.ForcedResetPosition");
        Assert.Equal(new Vector3(0, 1, (Scenes.NodeCount - 1) * 10), pp.transform.position);
        Assert.Equal(-1, pp.transform.forward.z, 1);
    }
}
