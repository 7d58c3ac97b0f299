/*
 * Runs one gameplay session. Awake applies the configured time scale and turns on the summer,
 * desert or snow scenery named by the stored scene key. Start spawns the stored vehicle at the
 * spawn point and connects it to the camera, the highway pooling objects or the arena handler,
 * depending on the game type, then raises the static spawn event for listeners. GameOver clears
 * gameStarted and starts a delayed sequence that may offer a rewarded video, then raises the death
 * event, shows the result panel and freezes time and audio. ContinueToGame can stop that sequence
 * and restore the player.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;

public class TCS_GameplayHandler : MonoBehaviour
{
    /// <summary>
    /// Filled by the Instance getter with FindObjectOfType; Unity's null check is also true for a
    /// destroyed handler, so after a scene reload the getter looks the handler up again.
    /// </summary>
    private static TCS_GameplayHandler _Instance;

    public static TCS_GameplayHandler Instance
    {
        get
        {
            if (_Instance == null)
                _Instance = FindObjectOfType<TCS_GameplayHandler>();
            return _Instance;
        }
    }

    internal TCS_PlayerHandler playerHandler;

    public enum GameType { freeRoamMode, highwayMode, arenaMode }

    public GameType _gameType;

    public enum DayType { day, night }

    public DayType _dayType;

    public Transform spawnPoint;

    internal GameObject[] playerCars;

    internal RCC_Camera vehicleCamera;

    internal bool gameStarted;

    public GameObject mirror;

    private GameOverState gameOverState;

    public enum GameOverState { OutOfBattery, GameOver, Win }

    public delegate void onPlayerSpawned(TCS_PlayerHandler player);

    /// <summary>
    /// Raised by SpawnPlayer with the new vehicle's TCS_PlayerHandler; the gameplay menu listens to
    /// it to learn which player to show in the HUD.
    /// </summary>
    public static event onPlayerSpawned OnPlayerSpawned;

    public delegate void onPlayerDied();

    /// <summary>
    /// Raised by DelayedGameOver after its waits and before the result panel is shown.
    /// </summary>
    public static event onPlayerDied OnPlayerDied;

    /// <summary>
    /// Scenery groups switched in Awake, where only the group matching the stored scene key is left
    /// active.
    /// </summary>
    public GameObject[] Summer_env, Snow_env, Desert_env;

    public Material SnowSky;

    public Material GreenSky;

    public Light directional_light;

    public GameObject Rate_US_Dialogue;
    /// <summary>
    /// A missing or unknown SceneIndex value matches no case and leaves the scenery groups and the
    /// skybox as the scene has them. Desert mode keeps the scene's skybox, and only snow mode
    /// changes the ambient sky colour.
    /// </summary>
    void Awake()
    {
        // DelayedGameOver later sets the time scale to 0, and the menu's Resume restores this
        // configured value.
        Time.timeScale = TCS_Properties.Instance.timeScale;

        vehicleCamera = FindObjectOfType<RCC_Camera>();

        switch (PlayerPrefs.GetString("SceneIndex"))
        {
            case "summer_mode":

                foreach (GameObject holder in Snow_env)
                    holder.SetActive(false);
                foreach (GameObject holder in Desert_env)
                    holder.SetActive(false);
                foreach (GameObject holder in Summer_env)
                    holder.SetActive(true);

                RenderSettings.skybox = GreenSky;
                break;

            case "desert_mode":

                foreach (GameObject holder in Snow_env)
                    holder.SetActive(false);

                foreach (GameObject holder in Desert_env)
                {
                    holder.SetActive(true);
                }

                foreach (GameObject holder in Summer_env)
                    holder.SetActive(false);
                break;

            case "snow_mode":

                foreach (GameObject holder in Snow_env)
                {
                    holder.SetActive(true);
                }

                foreach (GameObject holder in Desert_env)
                    holder.SetActive(false);

                foreach (GameObject holder in Summer_env)
                    holder.SetActive(false);

                RenderSettings.ambientSkyColor = new Color(0.6528f, 0.765f, 0.8450f);

                RenderSettings.skybox = SnowSky;

                break;
        }

    }

    void Start()
    {
        // A missing SelectedVehicleIndex key reads as 0, so the first vehicle in the list is
        // spawned.
        SpawnPlayer(PlayerPrefs.GetInt("SelectedVehicleIndex"));
        // The hand tutorial appears only while the tutorial flag is not 1; the flag is saved at
        // once, so the tutorial shows in the first session and is destroyed after 5 seconds.
        if (PlayerPrefs.GetInt("tutorial") != 1)
        {
            Hand_Anim_Tutorial.SetActive(true);
            PlayerPrefs.SetInt("tutorial", 1);
            PlayerPrefs.Save();
            Destroy(Hand_Anim_Tutorial, 5f);
        }
    }

    /// <summary>
    /// Seconds since the last continue. It starts at 60, so the first game over can already offer
    /// the video when the configured cooldown is 60 or less; ContinueToGame sets it back to 0.
    /// </summary>
    float cooldownTimeForVideoAd = 60f;

    void Update()
    {
        // Uses scaled time, so the cooldown stops counting while Time.timeScale is 0.
        cooldownTimeForVideoAd += Time.deltaTime;
    }

    void SpawnPlayer(int carIndex)
    {
        // Vehicles whose prefab name contains Model_Truck spawn at height 1.79. The spawn point
        // itself is moved, so ResetCar and any later spawn in this scene also use that height.
        if (TCS_PlayerVehicles.Instance.vehicles[carIndex].vehicle.gameObject.name.Contains("Model_Truck"))
        {
            spawnPoint.transform.position = new Vector3(spawnPoint.transform.position.x, 1.79f, spawnPoint.transform.position.z);
        }
        GameObject instantiatedPlayer = Instantiate(TCS_PlayerVehicles.Instance.vehicles[carIndex].vehicle.gameObject, spawnPoint.position, spawnPoint.rotation);

        // DontRequireReceiver lets vehicles without these handlers spawn without a message error.
        instantiatedPlayer.SendMessage("EnableController", SendMessageOptions.DontRequireReceiver);

        if (_dayType == DayType.night)
            instantiatedPlayer.SendMessage("EnableLights", SendMessageOptions.DontRequireReceiver);

        // The event fires before playerHandler is assigned, so subscribers must use the handler
        // passed to them, not this field.
        OnPlayerSpawned(instantiatedPlayer.GetComponent<TCS_PlayerHandler>());

        playerHandler = instantiatedPlayer.GetComponent<TCS_PlayerHandler>();

        switch (_gameType)
        {
            case GameType.freeRoamMode:

                vehicleCamera.SetPlayerCar(instantiatedPlayer.gameObject);

                // Each mode counts its plays under its own key; TotalPlays, after the switch,
                // counts every spawn.
                int TotalFreeRoamPlays = PlayerPrefs.GetInt("FreeRoamPlays");
                TotalFreeRoamPlays += 1;
                PlayerPrefs.SetInt("FreeRoamPlays", TotalFreeRoamPlays);

                gameStarted = true;

                break;

            case GameType.highwayMode:

                // The road, traffic and coin pools are given the player's transform to track.
                TCS_RoadPooling.Instance.reference = instantiatedPlayer.transform;
                TCS_TrafficPooling.Instance.playerVehicle = instantiatedPlayer.transform;
                TCS_CoinsPooling.Instance.playerVehicle = instantiatedPlayer.transform;
                // An immediate velocity change of 100 makes the car enter the highway already
                // moving. The high-speed steer angle is then limited to 15.
                instantiatedPlayer.GetComponent<Rigidbody>().AddRelativeForce(instantiatedPlayer.transform.forward * 100f, ForceMode.VelocityChange);

                instantiatedPlayer.GetComponent<RCC_CarControllerV3>().highspeedsteerAngle = 15f;

                vehicleCamera.SetPlayerCar(instantiatedPlayer.gameObject);
                vehicleCamera.distance = 6.5f;
                vehicleCamera.height = 7.5f;

                int TotalHighwayPlays = PlayerPrefs.GetInt("TotalHighwayPlays");
                TotalHighwayPlays += 1;
                PlayerPrefs.SetInt("TotalHighwayPlays", TotalHighwayPlays);

                gameStarted = true;

                break;

            case GameType.arenaMode:

                // Arena mode needs a TCS_ArenaHandler in the scene to receive the player vehicle.
                TCS_ArenaHandler arenaHandler = GameObject.FindObjectOfType<TCS_ArenaHandler>();

                arenaHandler.playerVehicle = instantiatedPlayer.gameObject;

                int TotalArenaPlays = PlayerPrefs.GetInt("TotalArenaPlays");
                TotalArenaPlays += 1;
                PlayerPrefs.SetInt("TotalArenaPlays", TotalArenaPlays);

                gameStarted = true;

                break;
        }


        
        int TotalPlays = PlayerPrefs.GetInt("TotalPlays");
        TotalPlays += 1;
        PlayerPrefs.SetInt("TotalPlays", TotalPlays);

    }

    /// <summary>
    /// Starting the coroutine by its name is what allows ContinueToGame to stop it with
    /// StopCoroutine and the same name.
    /// </summary>
    public void GameOver(GameOverState state)
    {
        gameStarted = false;
        StartCoroutine("DelayedGameOver", state);
    }

    /// <summary>
    /// The video is offered only when continuing through ads is enabled, the cooldown has run out,
    /// a TCS_UAdsWatchVideoToContinue exists and the rewardedVideo placement is ready. With the
    /// video the wait is 6 seconds, giving the player time to continue; otherwise it is 2. Three
    /// more seconds follow once the mirror shows, so the panel appears 9 or 5 seconds after
    /// GameOver.
    /// </summary>
    IEnumerator DelayedGameOver(GameOverState state)
    {

        if (TCS_Properties.Instance.useUnityAdsForContinueTheGame && cooldownTimeForVideoAd >= TCS_Properties.Instance.coolDownTimeForSecondAd && FindObjectOfType<TCS_UAdsWatchVideoToContinue>() && Advertisement.IsReady("rewardedVideo"))
        {
            FindObjectOfType<TCS_UAdsWatchVideoToContinue>().ShowContent();
            yield return new WaitForSeconds(6f);
        }
        else
            yield return new WaitForSeconds(2f);

        mirror.SetActive(true);
        yield return new WaitForSeconds(3f);

        OnPlayerDied();

        switch (state)
        {
            case GameOverState.OutOfBattery:
                TCS_GameOverPanel.Instance.Show("Out Of Battery", playerHandler.totalCoins);
                playerHandler.gameObject.SendMessage("DisableEngine", SendMessageOptions.DontRequireReceiver);
                break;

            case GameOverState.GameOver:
                TCS_GameOverPanel.Instance.Show("Game Over", playerHandler.totalCoins);
                break;

            case GameOverState.Win:
                TCS_GameOverPanel.Instance.Show("You Win", playerHandler.totalCoins);
                break;
        }

        // Freezes physics and pauses all audio behind the result panel.
        Time.timeScale = 0f;
        AudioListener.pause = true;

        // Until Like_It saves rate_us, rate_us_check counts 1, 2, 3 over game overs and is reset
        // to 0 on the fourth. The dialogue opens at 1 and 3, so it appears on the first and third
        // of every four game overs.
        if (PlayerPrefs.GetInt("rate_us") != 1)
        {

            if (PlayerPrefs.GetInt("rate_us_check") < 3)
            {
                PlayerPrefs.SetInt("rate_us_check", PlayerPrefs.GetInt("rate_us_check") + 1);

                switch (PlayerPrefs.GetInt("rate_us_check"))
                {
                    case 1:

                        Rate_US_Dialogue.SetActive(true);

                        break;

                    case 3:

                        Rate_US_Dialogue.SetActive(true);

                        break;
                }
                Debug.Log("rate---" + PlayerPrefs.GetInt("rate_us_check"));
            }
            else
            {
                PlayerPrefs.SetInt("rate_us_check", 0);
                Debug.Log("rate-0--" + PlayerPrefs.GetInt("rate_us_check"));
            }

        }

        AdNetwork.Game_Over_Pause_Ads();
    }

    /// <summary>
    /// Stops the pending game-over sequence, refills energy to 100 and re-enables the controller
    /// and engine. The ad cooldown restarts from 0, so another video needs the full cooldown to
    /// pass.
    /// </summary>
    public void ContinueToGame()
    {
        StopCoroutine("DelayedGameOver");
        FindObjectOfType<TCS_PlayerHandler>().totalEnergy = 100f;
        FindObjectOfType<TCS_PlayerHandler>().SendMessage("EnableController", SendMessageOptions.DontRequireReceiver);
        playerHandler.gameObject.SendMessage("EnableEngine", SendMessageOptions.DontRequireReceiver);
        cooldownTimeForVideoAd = 0f;
        gameStarted = true;
    }

    public Ads_Manager ads_manager;

    public GameObject Hand_Anim_Tutorial;
}
