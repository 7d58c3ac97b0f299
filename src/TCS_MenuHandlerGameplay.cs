/*
 * Drives the in-game HUD and menus. It learns of the player through the gameplay handler's static
 * spawn and death events, subscribing in OnEnable and unsubscribing in OnDisable. A coroutine
 * polls the player every 0.04 seconds to update the energy, NOS, coin, enemy and overspeed
 * displays. Button methods pause, resume, toggle sound, reset the car, reload scenes and record
 * the rating. The sound choice persists under PlayerVolume, where 0 or a missing key means sound
 * on and 1 means muted.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TCS_MenuHandlerGameplay : MonoBehaviour
{

    private static TCS_MenuHandlerGameplay _Instance;

    public static TCS_MenuHandlerGameplay Instance
    {
        get
        {
            if (_Instance == null)
                _Instance = FindObjectOfType<TCS_MenuHandlerGameplay>();

            return _Instance;
        }
    }

    /// <summary>
    /// Set only by the spawn event; until then the HUD coroutine updates nothing.
    /// </summary>
    internal TCS_PlayerHandler playerHandler;
    /// <summary>
    /// Stays null for players without an RCC_CarControllerV3, such as the chopper, and then the NOS
    /// bar reads 0.
    /// </summary>
    RCC_CarControllerV3 playerCar;

    public Slider totalEnergyBar;
    public Text totalPointsLabel;
    public Slider nosBar;
    public Text enemiesLeftLabel;
    public Animator overSpeedBarAnimator;
    public Text overSpeedBarText;
    public GameObject gameplayCanvas;
    public GameObject gameoverCanvas;
    public GameObject optionsMenu;
    public Image soundSprite;
    public Sprite soundsONSprite;
    public Sprite soundsOFFSprite;
    public bool optionsMenuOn;
    public bool soundsOn;
    public GameObject tiltInfo;
    public Ads_Manager ads_manager;

    void Start()
    {
        if (!PlayerPrefs.HasKey("PlayerVolume"))
        {
            AudioListener.volume = 1;
            soundSprite.sprite = soundsONSprite;
            soundsOn = true;
        }
        else if (PlayerPrefs.GetInt("PlayerVolume") == 0)
        {
            AudioListener.volume = 1;
            soundSprite.sprite = soundsONSprite;
            soundsOn = true;
        }
        else
        {
            AudioListener.volume = 0;
            soundSprite.sprite = soundsOFFSprite;
            soundsOn = false;
        }

        // AudioListener.pause is global, so this clears any pause left from a game over or a pause
        // menu before the scene was loaded.
        AudioListener.pause = false;

        StartCoroutine("LateDisplay");
    }

    /// <summary>
    /// Subscribing here, before TCS_GameplayHandler.Start raises the spawn event, is what lets the
    /// HUD learn of the player. The coroutine is restarted because deactivating the object stops
    /// its coroutines.
    /// </summary>
    void OnEnable()
    {
        TCS_GameplayHandler.OnPlayerSpawned += GameplayHandler_OnPlayerSpawned;
        TCS_GameplayHandler.OnPlayerDied += GameplayHandler_OnPlayerDied;

        StopAllCoroutines();
        StartCoroutine("LateDisplay");
    }

    void GameplayHandler_OnPlayerSpawned(TCS_PlayerHandler player)
    {
        playerHandler = player;

        if (player.GetComponent<RCC_CarControllerV3>())
        {
            playerCar = player.GetComponent<RCC_CarControllerV3>();
        }

        // A chopper player shows the tilt hint and hides the object named platform02.
        // GameObject.Find sees only active objects, so an already hidden platform is skipped.
        if (player.GetComponent<ChopperController>())
        {
            if (tiltInfo)
            {

                tiltInfo.SetActive(true);

            }

            if (GameObject.Find("platform02"))
            {

                GameObject.Find("platform02").SetActive(false);

            }

        }
    }

    void GameplayHandler_OnPlayerDied()
    {
        gameplayCanvas.SetActive(false);
        gameoverCanvas.SetActive(true);
    }

    /// <summary>
    /// Waits in scaled time, about 25 updates a second, so the HUD stops updating while
    /// Time.timeScale is 0. Energy and NOS are divided by 100 for the sliders, so an energy of 40
    /// shows as 0.4.
    /// </summary>
    IEnumerator LateDisplay()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.04f);

            if (playerHandler)
            {
                totalEnergyBar.value = playerHandler.totalEnergy / 100;

                if (playerCar)
                {

                    nosBar.value = playerCar.NoS / 100;

                }
                else
                {

                    nosBar.value = 0;

                }

                totalPointsLabel.text = playerHandler.totalCoins.ToString();

                // In arena scenes the label shows defeated and total AI cars, for example 2/5.
                if (TCS_ArenaHandler.Instance)
                {
                    enemiesLeftLabel.text = TCS_ArenaHandler.Instance.diedAICars.ToString() + "/" + TCS_ArenaHandler.Instance.aiCars.Length.ToString();
                }

                // The overspeed bar shows overspeed coins only while speed is at or above the
                // configured minimum.
                if (playerHandler.speed >= TCS_Properties.Instance.minimumSpeedForOverSpeed)
                {
                    overSpeedBarAnimator.SetBool("BarEnabled", true);
                    overSpeedBarText.text = playerHandler.overSpeedCoins.ToString();
                }
                else
                {
                    overSpeedBarAnimator.SetBool("BarEnabled", false);
                }
            }

        }

    }

    /// <summary>
    /// The options menu is hidden first in every case. Passing null only hides it, and passing
    /// optionsMenu itself shows it again.
    /// </summary>
    public void EnableMenu(GameObject activeMenu)
    {

        if (activeMenu == null)
        {

            optionsMenu.SetActive(false);
            return;

        }

        optionsMenu.SetActive(false);
        activeMenu.SetActive(true);

    }

    /// <summary>
    /// Opening the options menu pauses time and audio; closing it restores the configured time
    /// scale and audio.
    /// </summary>
    public void OptionsMenu()
    {

        if (!optionsMenuOn)
        {

            EnableMenu(optionsMenu);

            Time.timeScale = 0f;
            optionsMenuOn = true;

            AudioListener.pause = true;
        }
        else
        {

            EnableMenu(null);

            Time.timeScale = TCS_Properties.Instance.timeScale;

            optionsMenu.SetActive(false);
            optionsMenuOn = false;

            AudioListener.pause = false;

        }

    }

    /// <summary>
    /// Pauses time and audio like the options menu but leaves optionsMenuOn unchanged, so Resume
    /// must undo it.
    /// </summary>
    public void PauseMenu()
    {

        Time.timeScale = 0f;
        AudioListener.pause = true;

        AdNetwork.Game_Over_Pause_Ads();
    }

    public void Resume()
    {

        Time.timeScale = TCS_Properties.Instance.timeScale;
        AudioListener.pause = false;

    }

    /// <summary>
    /// Flips the stored PlayerVolume: 0 becomes 1 and mutes, and any other value becomes 0 and
    /// unmutes, matching how Start reads the key.
    /// </summary>
    public void EnableSound()
    {
        if (PlayerPrefs.GetInt("PlayerVolume") == 0)
        {
            PlayerPrefs.SetInt("PlayerVolume", 1);
            AudioListener.volume = 0;

            soundSprite.sprite = soundsOFFSprite;
            soundsOn = false;
        }
        else
        {
            PlayerPrefs.SetInt("PlayerVolume", 0);
            AudioListener.volume = 1;

            soundSprite.sprite = soundsONSprite;
            soundsOn = true;
        }

    }

    /// <summary>
    /// Moves the player back to the gameplay handler's spawn point and zeroes both velocities, so
    /// the car does not keep its old motion after the move.
    /// </summary>
    public void ResetCar()
    {

        FindObjectOfType<TCS_PlayerHandler>().transform.position = TCS_GameplayHandler.Instance.spawnPoint.transform.position;
        FindObjectOfType<TCS_PlayerHandler>().transform.rotation = TCS_GameplayHandler.Instance.spawnPoint.transform.rotation;

        FindObjectOfType<TCS_PlayerHandler>().GetComponent<Rigidbody>().velocity = Vector3.zero;
        FindObjectOfType<TCS_PlayerHandler>().GetComponent<Rigidbody>().angularVelocity = Vector3.zero;

    }

    public void RestartScene()
    {

        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);

    }

    public void MainMenu()
    {

        SceneManager.LoadScene("Home");

    }

    /// <summary>
    /// The events are static, so without this they would keep calling this object after it is
    /// destroyed.
    /// </summary>
    void OnDisable()
    {
        TCS_GameplayHandler.OnPlayerSpawned -= GameplayHandler_OnPlayerSpawned;
        TCS_GameplayHandler.OnPlayerDied -= GameplayHandler_OnPlayerDied;
    }

    /// <summary>
    /// Saving rate_us as 1 stops the gameplay handler from opening the rate dialogue again.
    /// </summary>
    public void Like_It()
    {
        PlayerPrefs.SetInt("rate_us", 1);

        PlayerPrefs.Save();
        Application.OpenURL(AdNetwork.rateUsLink());
    }


}
