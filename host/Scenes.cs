// The host's part of the editor: it makes the assets that the scripts load and builds the scenes, each field set as the editor would.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    // The menus, panels and scenery that `screen` lists when they are active.
    public static HashSet<GameObject> shown = new HashSet<GameObject>();

    public static void Register()
    {
        // Assets and scenes are made only on the first call, and later calls, such as a second
        // Start, keep what was registered.
        if (Engine.scenes.Count > 0)
            return;
        // The flag brackets MakeAssets so that the properties and the three cars made there are
        // assets and prefabs, not scene objects. It has to be false again before any scene builder
        // runs.
        Engine.makingAssets = true;
        MakeAssets();
        Engine.makingAssets = false;
        // The list order is the build index: Home 0, FreeRoam 1, Highway 2 and Arena 3.
        // SceneManager.LoadScene(int) indexes into this list.
        Engine.scenes.Add(new KeyValuePair<string, System.Action>("Home", Home));
        Engine.scenes.Add(new KeyValuePair<string, System.Action>("FreeRoam", () => Play(TCS_GameplayHandler.GameType.freeRoamMode, TCS_GameplayHandler.DayType.day)));
        Engine.scenes.Add(new KeyValuePair<string, System.Action>("Highway", () => Play(TCS_GameplayHandler.GameType.highwayMode, TCS_GameplayHandler.DayType.day)));
        // Arena is built with the night setting, and the other two play modes with day.
        Engine.scenes.Add(new KeyValuePair<string, System.Action>("Arena", () => Play(TCS_GameplayHandler.GameType.arenaMode, TCS_GameplayHandler.DayType.night)));
    }

    /// <summary>
    /// Every object the builders make goes through here, placed at the world point x, y, z with an
    /// optional parent.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, float x = 0f, float y = 0f, float z = 0f)
    {
        GameObject go = new GameObject(name);
        go.transform.position = new Vector3(x, y, z);
        go.transform.parent = parent;
        return go;
    }

    /// <summary>
    /// Gives a new object named `name` with one component T, and returns that component.
    /// </summary>
    static T Add<T>(string name, Transform parent = null) where T : Component, new()
    {
        return Make(name, parent).AddComponent<T>();
    }

    /// <summary>
    /// A menu is put in shown so that `screen` lists it by name while it is active, even though it
    /// has no text, slider or image.
    /// </summary>
    static GameObject Menu(string name, Transform parent, bool active)
    {
        GameObject menu = Make(name, parent);
        menu.SetActive(active);
        shown.Add(menu);
        return menu;
    }

    /// <summary>
    /// The image starts on the `off` sprite, and the script added to it gets its other sprite
    /// separately.
    /// </summary>
    static GameObject Indicator(string name, Transform parent, Sprite off)
    {
        Image image = Add<Image>(name, parent);
        image.sprite = off;
        return image.gameObject;
    }

    /// <summary>
    /// The centre is raised by half the height so the box's bottom sits at the object's origin. A
    /// height of 1 gives a centre at y 0.5 and a box from 0 to 1.
    /// </summary>
    static BoxCollider Box(GameObject go, float width, float height, float length)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.center = new Vector3(0f, height / 2f, 0f);
        box.size = new Vector3(width, height, length);
        return box;
    }

    static void MakeAssets()
    {
        // The traffic layer name is the same "TrafficCar" that the crash command and the Highway
        // traffic cars look up with NameToLayer.
        TCS_Properties properties = new TCS_Properties { name = "TCS_Properties", trafficCarsLayer = "TrafficCar" };
        // Every AudioClip field gets a one-second clip named after the field, so a sound the
        // scripts play is never null.
        foreach (FieldInfo field in typeof(TCS_Properties).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
            field.SetValue(properties, new AudioClip { name = field.Name, length = 1f });
        // The key is the name the scripts pass to Resources.Load.
        Resources.assets["TCS_Properties"] = properties;

        TCS_PlayerVehicles vehicles = new TCS_PlayerVehicles { name = "TCS_PlayerVehicles" };
        // The array order is the vehicle index: the police car and the truck are unlocked, and the
        // sport car is locked at a price of 5000.
        vehicles.vehicles = new[]
        {
            new TCS_PlayerVehicles.Vehicles { vehicle = Car("Police_Car", true), unlocked = true },
            new TCS_PlayerVehicles.Vehicles { vehicle = Car("Car43_Sport", false), price = 5000f },
            new TCS_PlayerVehicles.Vehicles { vehicle = Car("Model_Truck", false), unlocked = true }
        };
        Resources.assets["TCS_PlayerVehicles"] = vehicles;
    }

    static GameObject Car(string name, bool police)
    {
        GameObject car = Make(name);
        car.AddComponent<Rigidbody>().centerOfMass = new Vector3(0f, 0.5f, 0f);
        Box(car, 2f, 1f, 4f);
        car.AddComponent<RCC_CarControllerV3>();
        car.AddComponent<TCS_PlayerHandler>();
        // Each car has one wheel, offset to the front right.
        WheelCollider wheel = Add<WheelCollider>("Wheel", car.transform);
        wheel.transform.position = new Vector3(0.8f, 0.3f, 1.3f);
        wheel.radius = 0.35f;
        wheel.suspensionDistance = 0.2f;
        Add<TCS_ProjectorRotation>("Shadow Projector", car.transform);
        // Only the police car gets a siren, switched on with flashing lights and one light in each
        // group.
        if (police)
        {
            TCS_LightsSiren siren = car.AddComponent<TCS_LightsSiren>();
            siren.sirenOn = true;
            siren.flashLightsOn = true;
            siren.lightGroup1 = new[] { Add<Light>("Red Light", car.transform) };
            siren.lightGroup2 = new[] { Add<Light>("Blue Light", car.transform) };
            siren.headLights = new[] { Add<Light>("Flash Light", car.transform) };
        }
        return car;
    }

    static void Home()
    {
        Transform canvas = Make("Canvas").transform;
        TCS_MenuHandlerMainMenu menu = Make("Main Menu").AddComponent<TCS_MenuHandlerMainMenu>();
        menu.coinsText = Add<Text>("Coins", canvas);
        // Vehicle selection and its select button start visible. The other menus stay hidden until
        // the menu script shows them.
        menu.selectVehicleMenu = Menu("Select Vehicle Menu", canvas, true);
        menu.getCoinsMenu = Menu("Get Coins Menu", canvas, false);
        menu.loadingMenu = Menu("Loading Menu", canvas, false);
        menu.selectButton = Menu("Select Button", canvas, true);
        menu.cantSelectThisVehicle = Menu("Cant Select Button", canvas, false);
        menu.buyThisVehicle = Menu("Buy Button", canvas, false);
        menu.priceText = Add<Text>("Price", menu.buyThisVehicle.transform);
        menu.soundsONSprite = new Sprite { name = "Sound On" };
        menu.soundsOFFSprite = new Sprite { name = "Sound Off" };
        menu.soundSprite = Indicator("Sound", canvas, menu.soundsONSprite).GetComponent<Image>();
        // The showroom car sits at height 1.86, and the orbit camera below circles this point.
        menu.spawnTransform = Make("Spawn Transform", null, 0f, 1.86f, 0f).transform;
        menu.Garage = Make("Garage");
        menu.Garage_cam = Make("Garage Camera", null, 0f, 3f, -10f);
        menu.Garage_cam.AddComponent<TCS_OrbitCamera>().target = menu.spawnTransform;
        menu.ads_show = Make("Ads Manager").AddComponent<Ads_Manager>();
        menu.New_Tcs_Players = Make("Showroom Vehicles").AddComponent<TCS_Player_Vehicles_New>();
        // The showroom gets its own instantiated copies of the registered cars, with new entries
        // that copy price and unlock flag, so changing an entry leaves the asset's entries alone.
        // menu.cars holds the same copies in the same order.
        menu.New_Tcs_Players.vehicles = TCS_PlayerVehicles.Instance.vehicles.Select(v => new TCS_PlayerVehicles.Vehicles
        {
            vehicle = Object.Instantiate(v.vehicle, Vector3.zero, Quaternion.identity), price = v.price, unlocked = v.unlocked
        }).ToArray();
        menu.cars = menu.New_Tcs_Players.vehicles.Select(v => v.vehicle).ToArray();
        // The showroom cars are listed by name on the screen while they are active.
        shown.UnionWith(menu.cars);

        TCS_Error error = Make("Error").AddComponent<TCS_Error>();
        // The error panel stays hidden until TCS_Error.ShowError activates it.
        error.errorPanel = Menu("Error Panel", canvas, false);
        error.errorText = Add<Text>("Error Message", error.errorPanel.transform);

        // The four graphics indicators share one pair of sprites, and all of them start on Off.
        Sprite on = new Sprite { name = "On" }, off = new Sprite { name = "Off" };
        Indicator("Low Graphics", canvas, off).AddComponent<TCS_GraphicsLow>().onSprite = on;
        Indicator("Medium Graphics", canvas, off).AddComponent<TCS_GraphicsMedium>().onSprite = on;
        Indicator("High Graphics", canvas, off).AddComponent<TCS_GraphicsHigh>().onSprite = on;
        Indicator("Lens Flares", canvas, off).AddComponent<TCS_GraphicsLensFlares>().onSprite = on;

        TCS_LightsShowroom lights = Make("Showroom Lights").AddComponent<TCS_LightsShowroom>();
        lights.illuminMaterial = new Material { name = "Illumin" };
        // The main lights object is the handler's own object, and its MeshRenderer is there for
        // the illumination material.
        lights.lightsMain = lights.gameObject;
        lights.gameObject.AddComponent<MeshRenderer>();
        Add<Light>("Ceiling Light 1", lights.transform);
        Add<Light>("Ceiling Light 2", lights.transform);

        TCS_LevelHandler levels = Make("Level Handler").AddComponent<TCS_LevelHandler>();
        // There are no levels. The three modes are active menus, each with a collider and a price
        // label reading 10000.
        levels.levels = new GameObject[0];
        levels.modes = new[] { "Free Roam Mode", "Highway Mode", "Arena Mode" }.Select(n =>
        {
            GameObject mode = Menu(n, canvas, true);
            mode.AddComponent<BoxCollider>();
            Add<Text>("Price Label", mode.transform).text = "10000";
            return mode;
        }).ToArray();
    }

    static void Play(TCS_GameplayHandler.GameType gameType, TCS_GameplayHandler.DayType dayType)
    {
        // The ground is 50 by 50, and its box spans y -1 to 0, so its top lies at y 0.
        Box(Make("Ground", null, 0f, -1f, 0f), 50f, 1f, 50f);
        Make("Main Camera").AddComponent<RCC_Camera>();

        TCS_GameplayHandler handler = Make("Gameplay Handler").AddComponent<TCS_GameplayHandler>();
        handler._gameType = gameType;
        handler._dayType = dayType;
        // The spawn point sits at y 0.5, above the ground's top at 0.
        handler.spawnPoint = Make("Spawn Point", null, 0f, 0.5f, 0f).transform;
        handler.mirror = Menu("Mirror", null, false);
        // Each environment has one object: summer starts shown, desert and snow hidden.
        handler.Summer_env = new[] { Menu("Summer Env", null, true) };
        handler.Desert_env = new[] { Menu("Desert Env", null, false) };
        handler.Snow_env = new[] { Menu("Snow Env", null, false) };
        handler.GreenSky = new Material { name = "Green Sky" };
        handler.SnowSky = new Material { name = "Snow Sky" };
        handler.directional_light = Add<Light>("Directional Light");
        handler.ads_manager = Make("Ads Manager").AddComponent<Ads_Manager>();

        TCS_MenuHandlerGameplay menu = Make("Gameplay Menu").AddComponent<TCS_MenuHandlerGameplay>();
        menu.ads_manager = handler.ads_manager;
        // The gameplay canvas starts shown and the game over canvas hidden.
        menu.gameplayCanvas = Menu("Gameplay Canvas", null, true);
        menu.gameoverCanvas = Menu("Game Over Canvas", null, false);
        Transform hud = menu.gameplayCanvas.transform;
        menu.totalEnergyBar = Add<Slider>("Energy Bar", hud);
        menu.nosBar = Add<Slider>("NoS Bar", hud);
        menu.totalPointsLabel = Add<Text>("Points", hud);
        menu.enemiesLeftLabel = Add<Text>("Enemies", hud);
        // The enemies label is active only in Arena.
        menu.enemiesLeftLabel.gameObject.SetActive(gameType == TCS_GameplayHandler.GameType.arenaMode);
        // `screen` reads this animator's BarEnabled bool to print shown or hidden.
        menu.overSpeedBarAnimator = Add<Animator>("Over Speed Bar", hud);
        menu.overSpeedBarText = Add<Text>("Over Speed Coins", menu.overSpeedBarAnimator.transform);
        menu.tiltInfo = Menu("Tilt Info", hud, false);
        menu.optionsMenu = Menu("Options Menu", hud, false);
        menu.soundsONSprite = new Sprite { name = "Sound On" };
        menu.soundsOFFSprite = new Sprite { name = "Sound Off" };
        menu.soundSprite = Indicator("Sound", menu.optionsMenu.transform, menu.soundsONSprite).GetComponent<Image>();
        handler.Hand_Anim_Tutorial = Menu("Tutorial Hand", hud, false);
        // The rate-us dialogue sits under the game over canvas, so it can only appear once that
        // canvas is active.
        handler.Rate_US_Dialogue = Menu("Rate Us Dialogue", menu.gameoverCanvas.transform, false);

        TCS_Viewport viewport = Make("Viewport", hud).AddComponent<TCS_Viewport>();
        viewport.pointsText = Add<Text>("Points Earned", viewport.transform);
        TCS_GameOverPanel panel = Make("Game Over Panel", menu.gameoverCanvas.transform).AddComponent<TCS_GameOverPanel>();
        panel.titleText = Add<Text>("Title", panel.transform);
        panel.coinsText = Add<Text>("Run Coins", panel.transform);
        Make("Rewarded Video").AddComponent<TCS_UAdsWatchVideoToContinue>();

        // Only Highway gets road, traffic and coin pools.
        if (gameType == TCS_GameplayHandler.GameType.highwayMode)
        {
            TCS_RoadPooling roads = Make("Road Pooling").AddComponent<TCS_RoadPooling>();
            // With the default length of 100, the roads start at z 0, 100 and 200. Until reference
            // is set, Recycle returns at once.
            roads.roads = Enumerable.Range(0, 3).Select(i => Make("Road " + i, null, 0f, 0f, i * roads.roadLength)).ToArray();

            TCS_TrafficPooling traffic = Make("Traffic Pooling").AddComponent<TCS_TrafficPooling>();
            // The four lanes are 4.4 apart and symmetric about x 0.
            traffic.lanes = new[] { -6.6f, -2.2f, 2.2f, 6.6f };
            traffic.trafficCars = Enumerable.Range(0, 8).Select(i =>
            {
                // The cars cycle through the lanes at z 25, 50 … 200 with the default spacing of
                // 25, so car 5 starts at x -2.2, z 150.
                GameObject trafficCar = Make("Traffic Car " + i, null, traffic.lanes[i % 4], 0.75f, (i + 1) * traffic.spacing);
                trafficCar.layer = LayerMask.NameToLayer("TrafficCar");
                Box(trafficCar, 2f, 1f, 4f);
                return trafficCar;
            }).ToArray();

            // All coins share one lane at x 0 and start at z 30, 60, 90 and 120, each with its own
            // value tag and a trigger box.
            TCS_CoinsPooling coins = Make("Coins Pooling").AddComponent<TCS_CoinsPooling>();
            coins.lanes = new[] { 0f };
            string[] tags = { "TwentyFiveCoins", "FiftyCoins", "HundredCoins", "FiveHundredCoins" };
            coins.coins = Enumerable.Range(0, 4).Select(i =>
            {
                GameObject coin = Make("Coin " + i, null, 0f, 1f, (i + 1) * coins.spacing);
                coin.tag = tags[i];
                Box(coin, 1f, 1f, 1f).isTrigger = true;
                return coin;
            }).ToArray();
        }

        if (gameType == TCS_GameplayHandler.GameType.arenaMode)
            Make("Arena Handler").AddComponent<TCS_ArenaHandler>().aiCars = Enumerable.Range(1, 3).Select(i => Make("AI_Car_" + i, null, i * 10f, 0.75f, 30f)).ToArray();
    }
}
