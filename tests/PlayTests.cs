/*
 * Plays the three driving scenes after starting them from "Home" as the player would. Play returns
 * to Home first when needed, stores the chosen vehicle in SelectedVehicleIndex, loads the scene
 * through the main menu handler, and then looks up the player, gameplay handler and gameplay menu
 * anew. Do passes commands unchanged, so calls into handlers carry their class name, while host
 * commands such as drive, wait, touch, crash, wreck and screen steer the car, advance time, fake
 * collisions and read the interface. Each command must answer with empty text.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Play in "FreeRoam", "Highway" and "Arena", started from "Home" as the player would.
public class PlayTests
{
    /// <summary>
    /// Refreshed by every Play, since a scene load replaces these objects.
    /// </summary>
    TCS_PlayerHandler player;
    TCS_GameplayHandler gameplay;
    TCS_MenuHandlerGameplay menu;

    public PlayTests()
    {
        Game.Start();
    }

    /// <summary>
    /// Scene loads go through the main menu handler, so a test already in a driving scene goes back
    /// to Home first.
    /// </summary>
    void Play(string scene, int car = 0)
    {
        if (SceneManager.GetActiveScene().name != "Home")
            Do("TCS_MenuHandlerGameplay.MainMenu");
        PlayerPrefs.SetInt("SelectedVehicleIndex", car);
        Do("TCS_MenuHandlerMainMenu.Load_Level " + scene);
        player = Object.FindObjectOfType<TCS_PlayerHandler>();
        gameplay = TCS_GameplayHandler.Instance;
        menu = TCS_MenuHandlerGameplay.Instance;
    }

    static void Do(params string[] commands)
    {
        foreach (string command in commands)
            Assert.Equal("", Game.Run(command));
    }

    [Fact]
    public void PlayStartsWithTheCarAtTheSpawnPointFollowedByTheCamera()
    {
        // The scenery chosen before Play carries into the loaded scene: snow objects and the Snow
        // Sky skybox.
        Do("TCS_MenuHandlerMainMenu.SelectScene snow_mode");
        Play("FreeRoam");
        Assert.Equal(gameplay.spawnPoint.position.z, player.transform.position.z);
        Assert.Equal(0.75f, player.transform.position.y, 3);
        Assert.True(gameplay.Snow_env[0].activeSelf);
        Assert.Equal("Snow Sky", RenderSettings.skybox.name);
        // The follow camera sits 6 behind the car, its default distance.
        Assert.Equal(player.transform.position.z - 6f, Object.FindObjectOfType<RCC_Camera>().transform.position.z, 3);
        Assert.False(player.GetComponent<RCC_CarControllerV3>().lightsOn);
        Assert.True(gameplay.Hand_Anim_Tutorial.activeSelf);
        Game.Wait(5f);
        // Unity's null check on a destroyed object gives false, so the tutorial hand is gone after
        // five seconds rather than hidden.
        Assert.False(gameplay.Hand_Anim_Tutorial);
        Assert.Equal(1, PlayerPrefs.GetInt("FreeRoamPlays"));

        // Lights come on in Arena; the hand stays hidden on a second play, and both plays count
        // towards TotalPlays.
        Play("Arena");
        Assert.True(player.GetComponent<RCC_CarControllerV3>().lightsOn);
        Assert.False(gameplay.Hand_Anim_Tutorial.activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt("TotalPlays"));
    }

    [Fact]
    public void FreeRoamDrainsEnergyAndBanksOverSpeedCoinsWhenSlowing()
    {
        Play("FreeRoam");
        // Two seconds at 80 drain energy below 97 and gather at least 20 over-speed coins.
        Do("drive 80", "wait 2");
        Assert.True(player.totalEnergy < 97f);
        int overSpeed = player.overSpeedCoins;
        Assert.True(overSpeed >= 20);
        // Slowing to 30 banks the over-speed coins into totalCoins, clears them and shows them as
        // "+N".
        Do("drive 30");
        Assert.Equal(overSpeed, player.totalCoins);
        Assert.Equal(0, player.overSpeedCoins);
        Assert.Equal("+" + overSpeed, TCS_Viewport.Instance.pointsText.text);
    }

    [Fact]
    public void HighwayRecyclesAheadCountsNearMissesAndEndsOnACrash()
    {
        Play("Highway");
        Assert.Equal(100f, player.GetComponent<Rigidbody>().velocity.z, 3);
        Game.Wait(2f);
        float z = player.transform.position.z;
        Assert.True(z > 150f);
        Assert.All(TCS_TrafficPooling.Instance.trafficCars, c => Assert.True(c.transform.position.z >= z - 30f));
        // Recycle lets a road fall one spacing behind before moving it ahead, so 105 allows five
        // units past the default spacing of 100.
        Assert.All(TCS_RoadPooling.Instance.roads, r => Assert.True(r.transform.position.z >= z - 105f));
        Assert.All(TCS_CoinsPooling.Instance.coins, c => Assert.True(c.activeSelf && c.transform.position.z >= z - 35f));
        Assert.True(player.nearMisses > 0);

        // A crash at speed 10 ends the highway run and stops the engine.
        Do("crash 10");
        Assert.False(gameplay.gameStarted);
        Assert.False(player.GetComponent<RCC_CarControllerV3>().engineRunning);
    }

    [Fact]
    public void NearMissNeedsOverSpeedAndTheTrafficLayerAndItsPointsStayWithinBounds()
    {
        Play("Highway");
        // Two lanes only, so traffic sits beside the car.
        TCS_TrafficPooling.Instance.lanes = new[] { -2.2f, 2.2f };
        Do("drive 50", "wait 5");
        // At 50 no near miss counts.
        Assert.Equal(0, player.nearMisses);

        Do("drive 200");
        foreach (GameObject trafficCar in TCS_TrafficPooling.Instance.trafficCars)
            trafficCar.layer = 0;
        Game.Wait(3f);
        Assert.Equal(0, player.nearMisses);

        foreach (GameObject trafficCar in TCS_TrafficPooling.Instance.trafficCars)
            trafficCar.layer = LayerMask.NameToLayer("TrafficCar");
        Do("drive 360");
        // With the TrafficCar layer back, the loop runs up to 100 frames until the first near
        // miss, so the test cannot hang.
        for (int i = 0; i < 100 && player.nearMisses == 0; i++)
            Do("");
        Assert.Equal("+100", TCS_Viewport.Instance.pointsText.text);
        for (int i = 0; i < 100 && player.nearMisses == 1; i++)
            Do("");
        // A second near miss in a row shows 133 and raises combo to 2.
        Assert.Equal("+133", TCS_Viewport.Instance.pointsText.text);
        Assert.Equal(2, player.combo);
    }

    [Fact]
    public void CrashBelowTenOrOutsideTheHighwayIsIgnored()
    {
        Play("Highway");
        // 9 stays below the threshold of 10, and FreeRoam ignores even 50.
        Do("crash 9");
        Assert.True(gameplay.gameStarted);
        Play("FreeRoam");
        Do("crash 50");
        Assert.True(gameplay.gameStarted);
    }

    [Fact]
    public void ArenaCountsDeadAICarsAndIsWonWhenAllHaveDied()
    {
        Play("Arena");
        Assert.Equal(player.gameObject, TCS_ArenaHandler.Instance.playerVehicle);
        // The label counts dead AI cars against all three; the short wait lets it update.
        Do("wreck AI_Car_2", "wait 0.1");
        Assert.Equal("1/3", menu.enemiesLeftLabel.text);
        // The last death ends play; the win title appears after the game-over delay.
        Do("wreck AI_Car_1", "wreck AI_Car_3");
        Assert.False(gameplay.gameStarted);
        Game.Wait(6f);
        Assert.Equal("You Win", TCS_GameOverPanel.Instance.titleText.text);
    }

    [Fact]
    public void PickupsAddCoinsAndEnergyAndAreIgnoredAfterGameOver()
    {
        Play("FreeRoam");
        player.totalEnergy = 50f;
        // 25 + 50 + 100 + 500 = 675 coins, and the Battery raises 50 energy to 83; an earnedCoin
        // child appears on the car.
        Do("touch TwentyFiveCoins", "touch FiftyCoins", "touch HundredCoins", "touch FiveHundredCoins", "touch Battery");
        Assert.Equal(675, player.totalCoins);
        Assert.Equal(83f, player.totalEnergy, 1);
        Assert.NotNull(player.transform.Find("earnedCoin"));

        // MagicBox adds 5000 and ends the game, so the next pickup adds nothing.
        Do("touch MagicBox");
        Assert.Equal(5675, player.totalCoins);
        Do("touch HundredCoins");
        Assert.Equal(5675, player.totalCoins);
        Game.Wait(6f);
        Assert.Equal("You Win", TCS_GameOverPanel.Instance.titleText.text);
    }

    [Fact]
    public void EmptyBatteryEndsTheGameAsOutOfBattery()
    {
        Play("Highway");
        // 0.1 energy runs out within the wait.
        player.totalEnergy = 0.1f;
        Game.Wait(6f);
        Assert.Equal("Out Of Battery", TCS_GameOverPanel.Instance.titleText.text);
        Assert.False(player.GetComponent<RCC_CarControllerV3>().engineRunning);
    }

    [Fact]
    public void GameOverShowsMirrorThenPanelAndStopsTime()
    {
        Play("FreeRoam");
        // Two seconds after DeadZone control is gone and the mirror shows, while the gameplay
        // canvas stays.
        Do("touch FiftyCoins", "touch DeadZone", "wait 2.1");
        Assert.False(player.GetComponent<RCC_CarControllerV3>().canControl);
        Assert.True(gameplay.mirror.activeSelf);
        Assert.True(menu.gameplayCanvas.activeSelf);
        // Three more seconds swap canvases, freeze time and list the 50 run coins.
        Game.Wait(3f);
        Assert.False(menu.gameplayCanvas.activeSelf);
        Assert.True(menu.gameoverCanvas.activeSelf);
        Assert.Contains("Title: Game Over\n  Run Coins: 50", Game.Run("screen"));
        Assert.Equal(0f, Time.timeScale);
        Assert.True(gameplay.Rate_US_Dialogue.activeSelf);
    }

    [Fact]
    public void RateUsShowsAtTheFirstAndThirdGameOverUntilRated()
    {
        bool[] shown = Enumerable.Range(0, 5).Select(i =>
        {
            Play("FreeRoam");
            Do("touch DeadZone", "wait 6");
            return gameplay.Rate_US_Dialogue.activeSelf;
        }).ToArray();
        // Five game overs show the dialogue on the first, third and fifth, since PlayerPrefs
        // outlast the reloads.
        Assert.Equal(new[] { true, false, true, false, true }, shown);

        // Like_It stops it for good.
        Do("TCS_MenuHandlerGameplay.Like_It");
        Play("FreeRoam");
        Do("touch DeadZone", "wait 6");
        Assert.False(gameplay.Rate_US_Dialogue.activeSelf);
    }

    [Fact]
    public void ContinueFillsTheEnergyAndPlayGoesOn()
    {
        Play("FreeRoam");
        player.totalEnergy = 10f;
        Do("touch DeadZone", "wait 1");
        // The host answers with a callback message, so ContinueToGame is called directly.
        Assert.Contains("callback", Game.Run("TCS_GameplayHandler.ContinueToGame"));
        gameplay.ContinueToGame();
        Game.Wait(6f);
        Assert.True(gameplay.gameStarted);
        Assert.Equal(100f, player.totalEnergy);
        Assert.True(player.GetComponent<RCC_CarControllerV3>().canControl);
        Assert.False(menu.gameoverCanvas.activeSelf);
        // Play runs at a time scale of 1.2, not 1.
        Assert.Equal(1.2f, Time.timeScale);
    }

    [Fact]
    public void HudShowsEnergyNoSPointsAndTheOverSpeedBar()
    {
        Play("FreeRoam");
        Do("touch HundredCoins", "drive 80", "wait 1");
        // The energy bar shows totalEnergy divided by 100.
        Assert.Equal(player.totalEnergy / 100f, menu.totalEnergyBar.value, 2);
        Assert.True(menu.totalEnergyBar.value < 1f);
        Assert.Contains("NoS Bar: 1.00\n  Points: 100\n  Over Speed Bar: shown\n  Over Speed Coins: 1", Game.Run("screen"));
        // At 30 the over-speed bar hides.
        Do("drive 30", "wait 0.1");
        Assert.Contains("Over Speed Bar: hidden", Game.Run("screen"));
    }

    [Fact]
    public void InGameMenuPausesResetsRestartsAndLeaves()
    {
        Play("FreeRoam");
        Do("TCS_MenuHandlerGameplay.OptionsMenu");
        // OptionsMenu toggles time between 0 and 1.2; PauseMenu also pauses audio.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(menu.optionsMenu.activeSelf);
        Do("TCS_MenuHandlerGameplay.OptionsMenu");
        Assert.Equal(1.2f, Time.timeScale);
        Assert.False(menu.optionsMenu.activeSelf);
        Do("TCS_MenuHandlerGameplay.PauseMenu");
        Assert.True(AudioListener.pause);
        Do("TCS_MenuHandlerGameplay.Resume");
        Assert.Equal(1.2f, Time.timeScale);

        // ResetCar puts the car back at z 0 with no velocity.
        Do("drive 50", "wait 1", "TCS_MenuHandlerGameplay.ResetCar");
        Assert.Equal(0f, player.transform.position.z, 1);
        Assert.Equal(0f, player.GetComponent<Rigidbody>().velocity.magnitude);

        Do("TCS_MenuHandlerGameplay.RestartScene");
        Assert.Equal("FreeRoam", SceneManager.GetActiveScene().name);
        // The restart destroys the old player, which Unity's null check reports as false.
        Assert.False(player);
        Do("TCS_MenuHandlerGameplay.Like_It", "TCS_MenuHandlerGameplay.MainMenu");
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
        Assert.Equal(1, PlayerPrefs.GetInt("rate_us"));
    }

    [Fact]
    public void RunCoinsAreBankedWhenThePlayerCarGoes()
    {
        PlayerPrefs.SetInt("PlayerCoins", 1000);
        Play("FreeRoam");
        Do("touch FiveHundredCoins", "TCS_MenuHandlerGameplay.MainMenu");
        // 1000 stored plus 500 picked up is saved on leaving.
        Assert.Equal(1500, PlayerPrefs.GetInt("PlayerCoins"));
    }

    [Fact]
    public void SirenFlashesAndProjectorPointsDownAlongTheHeading()
    {
        Play("Arena");
        TCS_LightsSiren siren = player.GetComponent<TCS_LightsSiren>();
        float[] intensities = Enumerable.Range(0, 100).Select(i =>
        {
            Do("");
            // Weights 1, 10 and 100 fold three lights into one number, so a change in any yields a
            // new value.
            return siren.lightGroup1[0].intensity + siren.lightGroup2[0].intensity * 10f + siren.headLights[0].intensity * 100f;
        }).Distinct().ToArray();
        Assert.True(intensities.Length > 10);
        Assert.Equal(player.transform, siren.lightGroup1[0].transform.parent);

        // A 45° heading leaves the projector at pitch 90, pointing down, with yaw 45.
        player.transform.eulerAngles = new Vector3(0f, 45f, 0f);
        Do("");
        Vector3 projector = player.GetComponentInChildren<TCS_ProjectorRotation>().transform.eulerAngles;
        Assert.Equal(90f, projector.x, 2);
        Assert.Equal(45f, projector.y, 2);
    }
}
