/*
 * Drives the main menu of "Home" through the game host's text commands: showroom, buying, starting
 * a scene, sound, graphics, menu toggles, rewards, loading and locked modes. Do prefixes a bare
 * command with TCS_MenuHandlerMainMenu, so "positiveCarIndex" runs as
 * "TCS_MenuHandlerMainMenu.positiveCarIndex", while an empty command or one whose first word holds
 * a dot passes unchanged, and each command must answer with empty text. The assembly attribute
 * stops xUnit running tests in parallel on the one static Game.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The main menu of scene "Home", as the host builds it and the player's commands drive it.
public class MenuTests
{
    TCS_MenuHandlerMainMenu menu;

    /// <summary>
    /// xUnit builds a new instance for every test, so the game starts afresh before each one.
    /// </summary>
    public MenuTests()
    {
        Game.Start();
        menu = Object.FindObjectOfType<TCS_MenuHandlerMainMenu>();
    }

    /// <summary>
    /// Only the first space-separated word is checked for a dot, so a spaced argument, as in
    /// "EnableMenu Get Coins Menu", stays whole and still gets the prefix.
    /// </summary>
    static void Do(params string[] commands)
    {
        foreach (string command in commands)
            Assert.Equal("", Game.Run(command == "" || command.Split(' ')[0].Contains('.') ? command : "TCS_MenuHandlerMainMenu." + command));
    }

    [Fact]
    public void ShowroomWrapsAtBothEndsPlacesTheVehicleAndOffersLockedOnesForSale()
    {
        // Three vehicles, as the three-element comparisons show; vehicle 0 starts shown at height
        // 1.86 with the orbit camera 10 away.
        GameObject[] cars = menu.New_Tcs_Players.vehicles.Select(v => v.vehicle).ToArray();
        TCS_OrbitCamera orbit = menu.Garage_cam.GetComponent<TCS_OrbitCamera>();
        Assert.True(cars[0].activeSelf);
        Assert.Equal(1.86f, cars[0].transform.position.y);
        Assert.Equal(10f, orbit.distance);

        // Back from index 0 wraps to the last vehicle, 2, which is owned; it widens the orbit to
        // 16 and scales the garage to 1.7.
        Do("negativeCarIndex");
        Assert.Equal(new[] { false, false, true }, cars.Select(c => c.activeSelf));
        Assert.Equal(16f, orbit.distance);
        Assert.Equal(1.7f, menu.Garage.transform.localScale.x);
        Assert.True(menu.selectButton.activeSelf);

        // Forward from 2 wraps to 0, then to 1, which is not owned, so the buy button and the
        // price 5000 replace the select button.
        Do("positiveCarIndex", "positiveCarIndex");
        Assert.Equal(1, menu.vehicleIndex);
        Assert.Equal(1.7f, cars[1].transform.position.y);
        Assert.Equal(1.7f, cars[1].transform.localScale.x);
        Assert.True(menu.buyThisVehicle.activeSelf);
        Assert.False(menu.selectButton.activeSelf);
        Assert.Equal("5000", menu.priceText.text);
    }

    [Fact]
    public void BuyingTakesThePriceOrSaysHowManyTokensAreMissing()
    {
        // 3000 tokens against 5000 leaves 2000 short: the error panel says so and no ownership key
        // is written.
        PlayerPrefs.SetInt("PlayerCoins", 3000);
        Do("positiveCarIndex", "BuyVehicle");
        Assert.True(Object.FindObjectOfType<TCS_Error>().errorPanel.activeSelf);
        Assert.Contains("You have to earn 2000 tokens too.", Game.Run("screen"));
        Assert.False(PlayerPrefs.HasKey("OwnedCarIndex1"));

        // Still on vehicle 1: 6000 minus 5000 leaves 1000.
        PlayerPrefs.SetInt("PlayerCoins", 6000);
        Do("BuyVehicle");
        Assert.Equal(1000, PlayerPrefs.GetInt("PlayerCoins"));
        Assert.True(menu.selectButton.activeSelf);
        Assert.False(menu.buyThisVehicle.activeSelf);
    }

    [Fact]
    public void ChosenVehicleSpawnsInTheChosenScenery()
    {
        // negativeCarIndex picks vehicle 2, Model_Truck; SelectMode 0 is stored as ModeIndex, and
        // desert_mode turns on the desert scenery instead of the summer one.
        Do("negativeCarIndex", "SelectCar", "SelectMode 0", "SelectScene desert_mode", "StartScene", "Load_Level FreeRoam");
        TCS_GameplayHandler gameplay = Object.FindObjectOfType<TCS_GameplayHandler>();
        Assert.Equal("FreeRoam", SceneManager.GetActiveScene().name);
        Assert.Equal("Model_Truck", Object.FindObjectOfType<TCS_PlayerHandler>().name);
        Assert.True(gameplay.Desert_env[0].activeSelf);
        Assert.False(gameplay.Summer_env[0].activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("ModeIndex"));
    }

    [Fact]
    public void CoinsLabelShowsThePlayersCoins()
    {
        PlayerPrefs.SetInt("PlayerCoins", 1234);
        Do("");
        Assert.Equal("1234", menu.coinsText.text);
    }

    [Fact]
    public void SoundSwitchIsKeptAndReadAgainInMenuAndPlay()
    {
        // PlayerVolume 1 goes with a muted listener, and both the reloaded main menu and the
        // gameplay menu read it back as sound off.
        Do("EnableSound");
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal(1, PlayerPrefs.GetInt("PlayerVolume"));

        Do("Load_Level Home");
        Assert.Equal("Sound Off", Object.FindObjectOfType<TCS_MenuHandlerMainMenu>().soundSprite.sprite.name);

        Do("Load_Level Arena");
        TCS_MenuHandlerGameplay gameplayMenu = Object.FindObjectOfType<TCS_MenuHandlerGameplay>();
        Assert.False(gameplayMenu.soundsOn);
        Do("TCS_MenuHandlerGameplay.EnableSound");
        Assert.Equal(1f, AudioListener.volume);
        Assert.Equal("Sound On", gameplayMenu.soundSprite.sprite.name);
    }

    [Fact]
    public void GraphicsLevelAndLensFlaresShowOnTheirIndicators()
    {
        Do("LowGraphics");
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        Assert.Contains("Low Graphics: On\n  Medium Graphics: Off\n  High Graphics: Off\n  Lens Flares: On", Game.Run("screen"));

        // GetInt defaults to 1 here, so the 0 seen must be a written value, not a missing key.
        Do("MedGraphics", "TCS_GraphicsLensFlares.Check");
        Assert.Equal(0, PlayerPrefs.GetInt("LensFlares", 1));
        Assert.Contains("Low Graphics: Off\n  Medium Graphics: On\n  High Graphics: Off\n  Lens Flares: Off", Game.Run("screen"));
    }

    [Fact]
    public void MenuTogglesFlipAndEnableMenuShowsOnlyTheOneMenu()
    {
        // Opening graphics turns options off and opening options turns graphics off; the showroom
        // flag is set independently.
        Do("OptionsMenu", "GraphicsMenu");
        Assert.True(menu.graphicsMenuOn);
        Assert.False(menu.optionsMenuOn);
        Do("OptionsMenu", "ShowroomMenu");
        Assert.True(menu.optionsMenuOn);
        Assert.False(menu.graphicsMenuOn);
        Assert.True(menu.showroomMenuOn);

        Do("EnableMenu Get Coins Menu");
        Assert.True(menu.getCoinsMenu.activeSelf);
        Assert.False(menu.selectVehicleMenu.activeSelf);
    }

    [Fact]
    public void FreeCoinsComeOnlyForAFinishedVideo()
    {
        // The host answers this command with text about a callback, so the test calls the method
        // directly: no coins for an unfinished video, 1500 for a finished one.
        Assert.Contains("callback", Game.Run("TCS_MenuHandlerMainMenu.EarnVirtualItem true"));
        menu.EarnVirtualItem(false);
        Assert.Equal(0, menu.playerCoins);
        menu.EarnVirtualItem(true);
        Assert.Equal(1500, menu.playerCoins);
    }

    [Fact]
    public void LoadingShowsTheLoadingMenuThenTheScene()
    {
        // The loading menu shows first; the scene is Arena only after the empty command.
        menu.Ads_Show_Call_Load_Level("Arena");
        Assert.True(menu.loadingMenu.activeSelf);
        Do("");
        Assert.Equal("Arena", SceneManager.GetActiveScene().name);

        Do("TCS_MenuHandlerGameplay.MainMenu", "Load_Level Highway");
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void ExitQuitsTheGame()
    {
        Do("Exit");
        Assert.True(Application.quitting);
    }

    [Fact]
    public void FirstTwoModesAreOwnedAndPurchaseUnlocksTheThird()
    {
        TCS_LevelHandler levels = Object.FindObjectOfType<TCS_LevelHandler>();
        // Modes 0 and 1 start selectable with no price label; mode 2 keeps its collider off and
        // price label on until Purchase(2).
        Assert.Equal(new[] { true, true, false }, levels.modes.Select(m => m.GetComponent<BoxCollider>().enabled));
        Assert.Equal(new[] { false, false, true }, levels.modes.Select(m => m.transform.Find("Price Label").gameObject.activeSelf));

        Assert.Contains("callback", Game.Run("TCS_LevelHandler.Purchase 2"));
        levels.Purchase(2);
        Assert.True(levels.modes[2].GetComponent<BoxCollider>().enabled);
        Assert.False(levels.modes[2].transform.Find("Price Label").gameObject.activeSelf);
    }

    [Fact]
    public void ShowroomLightsDriftToANewColourAndTheCameraCircles()
    {
        TCS_LightsShowroom lights = Object.FindObjectOfType<TCS_LightsShowroom>();
        Transform camera = menu.Garage_cam.transform;
        // At 2.9 seconds red and green are still equal; three seconds on they differ, the light's
        // green follows the material's, and the camera has circled while staying 10 from the spawn
        // point.
        Game.Wait(2.9f);
        Assert.Equal(lights.illuminMaterial.color.r, lights.illuminMaterial.color.g);
        Vector3 before = camera.position;

        Game.Wait(3f);
        Color color = lights.illuminMaterial.color;
        Assert.NotEqual(color.r, color.g);
        Assert.Equal(color.g, lights.GetComponentInChildren<Light>().color.g, 0.01);
        Assert.NotEqual(before.x, camera.position.x);
        Assert.Equal(10f, Vector3.Distance(camera.position, menu.spawnTransform.position), 3);
    }
}
