/*
 * Runs the main-menu garage and settings. Start moves each vehicle listed in New_Tcs_Players onto
 * spawnTransform and collects them in spawnedPlayerVehicles. It then seeds the coin and volume
 * PlayerPrefs keys and shows the vehicle at vehicleIndex through SpawnCar. The arrow handlers wrap
 * vehicleIndex and call SpawnCar again, which shows only that vehicle, adjusts its pose, the
 * garage scale and the orbit camera distance, and switches between the select and buy buttons.
 * Coins live only in the "PlayerCoins" PlayerPrefs key: Update copies them to coinsText, and
 * buying or rewarded items rewrite the key. Vehicle, scene and mode choices are only written to
 * PlayerPrefs here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;

public class TCS_MenuHandlerMainMenu : MonoBehaviour
{
    public enum GameType
    {
        freeRoamMode, highwayMode, arenaMode
    };

    /// <summary>
    /// Found with FindObjectOfType on first access and cached. It stays null if no instance is in
    /// the scene, and the search repeats on each access until one exists.
    /// </summary>
    static TCS_MenuHandlerMainMenu _Instance;
    public static TCS_MenuHandlerMainMenu Instance
    {
        get
        {
            if (_Instance == null)
                _Instance = GameObject.FindObjectOfType<TCS_MenuHandlerMainMenu>();

            return _Instance;
        }
    }

    /// <summary>
    /// Read straight from PlayerPrefs on every access, so it always reflects the latest write; a
    /// missing key reads as 0.
    /// </summary>
    public int playerCoins
    {
        get
        {
            return PlayerPrefs.GetInt("PlayerCoins");
        }
    }

    GameType _gameType;

    [Header("UI Texts")]
    public Text coinsText;
    public Text priceText;

    [Header("UI Menus")]
    public GameObject selectVehicleMenu;
    public GameObject getCoinsMenu;
    public GameObject loadingMenu;

    [Header("UI Buttons")]
    public GameObject selectButton;
    public GameObject cantSelectThisVehicle;
    public GameObject buyThisVehicle;

    [Header("UI Bools")]
    public bool optionsMenuOn = false;
    public bool graphicsMenuOn = false;
    public bool showroomMenuOn = false;
    public bool soundsOn = false;

    [Header("UI Sprites")]
    public Image soundSprite;
    public Sprite soundsONSprite;
    public Sprite soundsOFFSprite;

    public GameObject showroomCamera;
    public Transform spawnTransform;

    /// <summary>
    /// Index into spawnedPlayerVehicles and, by position, into New_Tcs_Players.vehicles; the arrow
    /// handlers keep it within 0..Count-1.
    /// </summary>
    internal int vehicleIndex;

    private bool rotate_;

    public GameObject[] cars;

    public Ads_Manager ads_show;

    public TCS_Player_Vehicles_New New_Tcs_Players;

    List<GameObject> spawnedPlayerVehicles = new List<GameObject>();

    public GameObject Garage_cam;
    public GameObject Garage;
    TCS_OrbitCamera orbit_cam;

    void Start()
    {
        orbit_cam = Garage_cam.GetComponent<TCS_OrbitCamera>();
        Time.timeScale = 1f;

        // Index i of spawnedPlayerVehicles matches index i of New_Tcs_Players.vehicles, which
        // SpawnCar and BuyVehicle rely on when they use vehicleIndex on both.
        if (New_Tcs_Players.vehicles.Length > 0)
        {
            for (int i = 0; i < New_Tcs_Players.vehicles.Length; i++)
            {
                New_Tcs_Players.vehicles[i].vehicle.gameObject.transform.position = spawnTransform.position;
                New_Tcs_Players.vehicles[i].vehicle.gameObject.transform.rotation = spawnTransform.rotation;
                spawnedPlayerVehicles.Add(New_Tcs_Players.vehicles[i].vehicle.gameObject);
            }
        }

        if (!PlayerPrefs.HasKey("PlayerCoins"))
            PlayerPrefs.SetInt("PlayerCoins", 0);

        // PlayerVolume stores 0 for sound on and 1 for muted. A first run writes 0 and sets
        // soundsOn, but leaves AudioListener.volume and the sprite as they are.
        if (!PlayerPrefs.HasKey("PlayerVolume"))
        {
            PlayerPrefs.SetInt("PlayerVolume", 0);
            soundsOn = true;
        }
        else
        {
            if (PlayerPrefs.GetInt("PlayerVolume") == 0)
            {
                AudioListener.volume = 1f;
                soundSprite.sprite = soundsONSprite;
                soundsOn = true;
            }
            else
            {
                AudioListener.volume = 0f;
                soundSprite.sprite = soundsOFFSprite;
                soundsOn = false;
            }
        }

        // SpawnCar indexes spawnedPlayerVehicles directly, so at least one vehicle must be listed;
        // with none it throws before the testing-coins check below runs.
        SelectMode(1);
        SpawnCar();

        // Runs after the defaults above, so with the testing flag on, the stored balance is
        // overwritten with 100000 on every menu start.
        if (TCS_Properties.Instance._1MMoneyForTesting)
            PlayerPrefs.SetInt("PlayerCoins", 100000);
    }

    IEnumerator Start_Delay()
    {
        yield return new WaitForSeconds(0.1f);

        for (int i = 0; i < spawnedPlayerVehicles.Count; i++)
        {
            spawnedPlayerVehicles[i].SetActive(false);
        }
    }

    #region Calling Functions

    void Update()
    {
        DisplayingUI();
    }

    /// <summary>
    /// Hides all three menus first, so exactly the passed one ends up visible even when it is one
    /// of the three.
    /// </summary>
    public void EnableMenu(GameObject activeMenu)
    {
        getCoinsMenu.SetActive(false);
        loadingMenu.SetActive(false);
        selectVehicleMenu.SetActive(false);
        activeMenu.SetActive(true);
    }

    /// <summary>
    /// The options and graphics panels are exclusive: opening one clears the other's flag, while
    /// closing leaves both off.
    /// </summary>
    public void OptionsMenu()
    {
        if (optionsMenuOn == false)
        {
            optionsMenuOn = true;
            graphicsMenuOn = false;
        }
        else
        {
            optionsMenuOn = false;
        }
    }

    public void GraphicsMenu()
    {
        if (graphicsMenuOn == false)
        {
            graphicsMenuOn = true;
            optionsMenuOn = false;
        }
        else
        {
            graphicsMenuOn = false;
        }
    }

    /// <summary>
    /// Toggles the stored PlayerVolume flag and applies it at once: 0 to 1 mutes the listener and
    /// shows the off sprite, and 1 to 0 restores volume 1.
    /// </summary>
    public void EnableSound()
    {
        if (PlayerPrefs.GetInt("PlayerVolume") == 0)
        {
            PlayerPrefs.SetInt("PlayerVolume", 1);
            AudioListener.volume = 0f;
            soundSprite.sprite = soundsOFFSprite;
            soundsOn = false;
        }
        else
        {
            PlayerPrefs.SetInt("PlayerVolume", 0);
            AudioListener.volume = 1f;
            soundSprite.sprite = soundsONSprite;
            soundsOn = true;
        }
    }

    public void EnableBackground()
    {
    }

    public void DisableBackground()
    {
    }

    /// <summary>
    /// Opening the showroom refreshes the displayed vehicle; closing only clears the flag.
    /// </summary>
    public void ShowroomMenu()
    {
        if (showroomMenuOn == false)
        {
            showroomMenuOn = true;
            SpawnCar();
        }
        else
        {
            showroomMenuOn = false;
        }
    }

    /// <summary>
    /// Saves the index as it is, whether or not the vehicle is owned; the gating is done by the
    /// button visibility that SpawnCar sets.
    /// </summary>
    public void SelectCar()
    {
        PlayerPrefs.SetInt("SelectedVehicleIndex", vehicleIndex);
    }

    public void SelectScene(string selectedLevelIndex)
    {
        PlayerPrefs.SetString("SceneIndex", selectedLevelIndex);
    }

    /// <summary>
    /// Indices 0, 1 and 2 map to the three game types. Any other value is still written to
    /// ModeIndex but leaves _gameType unchanged.
    /// </summary>
    public void SelectMode(int selectedModeIndex)
    {
        PlayerPrefs.SetInt("ModeIndex", selectedModeIndex);

        switch (selectedModeIndex)
        {
            case 0:
                _gameType = GameType.freeRoamMode;
                break;
            case 1:
                _gameType = GameType.highwayMode;
                break;
            case 2:
                _gameType = GameType.arenaMode;
                break;
        }
    }

    public void StartScene()
    {
        print(PlayerPrefs.GetString("SceneIndex") + "----SceneIndex----");
    }

    /// <summary>
    /// Called from Update each frame; the string compare avoids reassigning the Text when the
    /// balance has not changed.
    /// </summary>
    public void DisplayingUI()
    {
        if (coinsText.text != playerCoins.ToString())
        {
            coinsText.text = playerCoins.ToString();
        }
    }

    /// <summary>
    /// Levels 0, 1 and 2 are indices into the project's quality level list.
    /// </summary>
    public void LowGraphics()
    {
        QualitySettings.SetQualityLevel(0);
    }

    public void MedGraphics()
    {
        QualitySettings.SetQualityLevel(1);
    }

    public void HighGraphics()
    {
        QualitySettings.SetQualityLevel(2);
    }

    /// <summary>
    /// A successful reward adds a flat 1500 coins to the stored balance; a failure changes nothing.
    /// </summary>
    public void EarnVirtualItem(bool successful)
    {
        if (successful == true)
        {
            PlayerPrefs.SetInt("PlayerCoins", playerCoins + 1500);
        }
        else
        {
            // Failed;
        }
    }
    #endregion

    /// <summary>
    /// Shows only the vehicle at vehicleIndex and lays out the garage for it. vehicleIndex must lie
    /// inside spawnedPlayerVehicles, which the arrow handlers ensure.
    /// </summary>
    public void SpawnCar()
    {
        for (int i = 0; i < spawnedPlayerVehicles.Count; i++)
        {
            spawnedPlayerVehicles[i].SetActive(false);
        }

        spawnedPlayerVehicles[vehicleIndex].SetActive(true);

        // Keeps the vehicle's own local pitch and roll but takes its yaw from spawnTransform, so
        // every vehicle faces the same way.
        spawnedPlayerVehicles[vehicleIndex].gameObject.transform.localEulerAngles = new Vector3(spawnedPlayerVehicles[vehicleIndex].transform.localEulerAngles.x, spawnTransform.transform.localEulerAngles.y,
            spawnedPlayerVehicles[vehicleIndex].transform.localEulerAngles.z);

        // Vehicles whose object name contains "Model_Truck" get a fixed position, camera distance
        // 16 and a 1.7 garage scale. All others get a height chosen by name below.
        if (!spawnedPlayerVehicles[vehicleIndex].gameObject.name.Contains("Model_Truck"))
        {
            spawnedPlayerVehicles[vehicleIndex].transform.localScale = new Vector3(1.7f, 1.7f, 1.7f);

            if (spawnedPlayerVehicles[vehicleIndex].gameObject.name.Contains("Car47"))
            {
                spawnedPlayerVehicles[vehicleIndex].transform.position = new Vector3(
              spawnedPlayerVehicles[vehicleIndex].transform.position.x, 1.630005f, spawnedPlayerVehicles[vehicleIndex].transform.position.z);
            }
            else if (spawnedPlayerVehicles[vehicleIndex].gameObject.name.Contains("Car43")
             || spawnedPlayerVehicles[vehicleIndex].gameObject.name.Contains("Car45"))
            {
                spawnedPlayerVehicles[vehicleIndex].transform.position = new Vector3(
               spawnedPlayerVehicles[vehicleIndex].transform.position.x, 1.7f, spawnedPlayerVehicles[vehicleIndex].transform.position.z);
            }
            else
            {
                spawnedPlayerVehicles[vehicleIndex].transform.position = new Vector3(
           spawnedPlayerVehicles[vehicleIndex].transform.position.x, 1.86f, spawnedPlayerVehicles[vehicleIndex].transform.position.z);

            }
            // Resets what the truck branch changes, so stepping from a truck to a car does not
            // leave the garage enlarged or the camera at 16.
            Garage.transform.localScale = new Vector3(1, 1, 1);
            orbit_cam.distance = 10f;
        }
        else
        {
            spawnedPlayerVehicles[vehicleIndex].transform.position = new Vector3(
            1.31f, 4.440595f, -3.34f);
            spawnedPlayerVehicles[vehicleIndex].transform.localScale = new Vector3(1.7f, 1.7f, 1.7f);
            orbit_cam.distance = 16f;
            Garage.transform.localScale = new Vector3(1.7f, 1.7f, 1.7f);
        }

        // Starts from the select state; the checks below switch to the buy state only for vehicles
        // that are neither bought nor unlocked.
        buyThisVehicle.SetActive(false);
        selectButton.SetActive(true);
        cantSelectThisVehicle.SetActive(false);

        // Any stored value under "OwnedCarIndex" plus the index counts as owned; BuyVehicle writes
        // 1. For example, index 3 checks "OwnedCarIndex3".
        if (PlayerPrefs.HasKey("OwnedCarIndex" + vehicleIndex))
        {
            buyThisVehicle.SetActive(false);
        }
        else
        {
            if (New_Tcs_Players.vehicles[vehicleIndex].unlocked)
            {
                buyThisVehicle.SetActive(false);
            }
            else
            {
                buyThisVehicle.SetActive(true);
                selectButton.SetActive(false);
                cantSelectThisVehicle.SetActive(false);

                priceText.text = New_Tcs_Players.vehicles[vehicleIndex].price.ToString();
            }
        }

    }

    IEnumerator delay()
    {
        yield return new WaitForSeconds(0.1f);

        spawnedPlayerVehicles[vehicleIndex].gameObject.transform.Find("ChassisJoint(Clone)").gameObject.GetComponent<Rigidbody>().isKinematic = true;
        rotate_ = true;
    }

    /// <summary>
    /// Wraps at the end: with 5 vehicles, index 4 goes to 0.
    /// </summary>
    public void positiveCarIndex()
    {
        if (vehicleIndex < spawnedPlayerVehicles.Count - 1)
        {
            vehicleIndex += 1;
        }
        else
        {
            vehicleIndex = 0;
        }

        SpawnCar();
    }

    /// <summary>
    /// Wraps at the start: with 5 vehicles, index 0 goes to 4.
    /// </summary>
    public void negativeCarIndex()
    {
        if (vehicleIndex > 0)
        {
            vehicleIndex -= 1;
        }
        else
        {
            vehicleIndex = spawnedPlayerVehicles.Count - 1;
        }

        SpawnCar();
    }

    /// <summary>
    /// Price is a float. The check compares against it directly, while the deduction truncates it
    /// to int. For example, 2000 coins and a price of 1500 leave 500, mark the vehicle owned, and
    /// refresh the buttons through SpawnCar.
    /// </summary>
    public void BuyVehicle()
    {
        if (playerCoins >= New_Tcs_Players.vehicles[vehicleIndex].price)
        {
            PlayerPrefs.SetInt("OwnedCarIndex" + vehicleIndex, 1);
            PlayerPrefs.SetInt("PlayerCoins", (playerCoins - (int)New_Tcs_Players.vehicles[vehicleIndex].price));
            SpawnCar();
        }
        else
        {
            // The shortfall is price minus balance; for example, a price of 1500 with 400 coins
            // reports 1100.
            TCS_Error.Instance.ShowError("You have to earn " + (New_Tcs_Players.vehicles[vehicleIndex].price - playerCoins) + " tokens too. Or you can get free tokens by watching a video from here!", TCS_Error.ErrorType.NotEnoughCoins);
        }
    }

    public void Exit()
    {
        Application.Quit();
    }

    public void Load_Level(string SceneName)
    {
        SceneManager.LoadScene(SceneName);
    }

    /// <summary>
    /// Shows the loading menu first. The scene is loaded only through ads_show, so with none
    /// assigned the loading menu stays up and no scene loads.
    /// </summary>
    public void Ads_Show_Call_Load_Level(string SceneName)
    {
        loadingMenu.SetActive(true);

        if (ads_show)
        {
            ads_show.Show_Ad_Load_Level(SceneName);
        }
    }

}
