// The host example: it does the engine's part for the game's scripts. It loads "Home", then runs frames of 1/50 s and takes the player's input as typed commands, one a line.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Game
{
    const float Step = 0.02f;

    // The store's and the ad service's callbacks: no buttons, and neither service is here.
    static readonly string[] callbacks = { "TCS_LevelHandler.Purchase", "TCS_MenuHandlerMainMenu.EarnVirtualItem", "TCS_GameplayHandler.ContinueToGame" };

    public static void Main()
    {
        // The loop ends at the end of input or once Application.quitting is set, and each reply
        // goes out as it is, which for most commands is empty.
        Start();
        string line;
        while (!Application.quitting && (line = Console.ReadLine()) != null)
            Console.Write(Run(line));
    }

    public static void Start()
    {
        // Reset clears prefs, time and objects before anything is built. LoadScene only marks Home
        // as pending, so the frame after it is what builds and starts the scene.
        Engine.Reset();
        Scenes.Register();
        SceneManager.LoadScene("Home");
        Engine.Frame(Step);
    }

    public static void Wait(float seconds)
    {
        // Only whole frames run, because seconds / 0.02 is rounded: `wait 1` runs 50 frames and a
        // zero or negative time runs none. A missing number throws in Number, and Run reports it.
        for (int i = 0; i < Math.Round(seconds / Step); i++)
            Engine.Frame(Step);
    }

    // Runs one command, then a frame; gives what it has to say.
    public static string Run(string line)
    {
        // Only the first space splits, so the argument keeps any spaces after it.
        string[] words = line.Trim().Split(' ', 2);
        string argument = words.Length > 1 ? words[1] : null;
        try
        {
            // wait and screen return without the extra frame that every other command runs,
            // including an empty line.
            if (words[0] == "wait")
            {
                Wait(Number(argument));
                return "";
            }
            if (words[0] == "screen")
                return Screen();
            string said = words[0] == "" ? "" : Input(words[0], argument);
            Engine.Frame(Step);
            return said;
        }
        catch (Exception e)
        {
            // MethodInfo.Invoke wraps a script's exception, so its inner message is shown. Any
            // failure becomes one line of output and the session goes on.
            return (e.InnerException ?? e).Message + "\n";
        }
    }

    static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    static string Input(string command, string argument)
    {
        // The player car is looked up only while a gameplay handler exists, so in Home the
        // commands drive, touch and crash get the refusal below.
        TCS_PlayerHandler player = TCS_GameplayHandler.Instance ? Object.FindObjectOfType<TCS_PlayerHandler>() : null;
        if ((command == "drive" || command == "touch" || command == "crash") && player == null)
            return "no player car here\n";
        switch (command)
        {
            case "drive":
                // The typed km/h becomes m/s along the car's forward, so `drive 72` gives 20.
                // Nothing changes while the controller's canControl is off.
                if (player.GetComponent<RCC_CarControllerV3>().canControl)
                    player.GetComponent<Rigidbody>().velocity = player.transform.forward * (Number(argument) / 3.6f);
                return "";
            case "touch":
                // A trigger tagged with the argument is made at the car and handed to its
                // OnTriggerEnter, as a pickup or zone with that tag would be. The object is left
                // in the scene afterwards.
                GameObject touched = new GameObject(argument) { tag = argument };
                touched.transform.position = player.transform.position;
                touched.AddComponent<BoxCollider>().isTrigger = true;
                player.gameObject.Message("OnTriggerEnter", touched.GetComponent<BoxCollider>());
                return "";
            case "crash":
                // The relative speed goes to the car as typed: the script's threshold of 10 is read as km/h.
                GameObject trafficCar = new GameObject("Traffic Car") { layer = LayerMask.NameToLayer("TrafficCar") };
                player.gameObject.Message("OnCollisionEnter", new Collision { gameObject = trafficCar, relativeVelocity = -player.transform.forward * Number(argument) });
                return "";
            case "wreck":
                // Deactivating an AI car by name is what TCS_ArenaHandler counts as a loss for
                // that car. First throws when no object has the name, and Run prints the message.
                Engine.objects.First(g => g.name == argument).SetActive(false);
                return "";
        }
        // Anything else is taken as a button press.
        return Press(command, argument);
    }

    // A button press: that public method on the live component, with the argument as the method takes it.
    static string Press(string command, string argument)
    {
        if (callbacks.Contains(command))
            return command + " is the store's or the ad service's callback, and neither is here\n";
        string[] names = command.Split('.');
        // A command names Class.Method. The target is the first live behaviour whose class name
        // equals the part before the dot, and a command without exactly one dot is unknown.
        MonoBehaviour target = Engine.Live<MonoBehaviour>().FirstOrDefault(b => b.GetType().Name == names[0]);
        MethodInfo method = names.Length == 2 && target != null ? target.GetType().GetMethod(names[1]) : null;
        if (method == null)
            return "unknown command: " + command + "\n";
        // A GameObject parameter gets the object whose name is the argument, or null. Any other
        // parameter is converted from the text, so an int parameter given `2` gets 2.
        object[] arguments = method.GetParameters().Select(p => p.ParameterType == typeof(GameObject)
            ? Engine.objects.FirstOrDefault(g => g.name == argument)
            : Convert.ChangeType(argument, p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        method.Invoke(target, arguments);
        return "";
    }

    // What a player sees: the scene, each active text, slider, image and menu, and the menu switches.
    static string Screen()
    {
        StringBuilder screen = new StringBuilder("scene " + SceneManager.GetActiveScene().name + "\n");
        // Each active object gives at most one line, from the first it has of text, slider, image
        // or animator. A slider's 0.5 prints as 0.50. An object with none of these is listed by
        // name only if the builders put it in Scenes.shown.
        foreach (GameObject go in Engine.objects.Where(g => g.activeInHierarchy))
        {
            if (go.GetComponent<Text>() is Text text)
                screen.AppendLine("  " + go.name + ": " + text.text);
            else if (go.GetComponent<Slider>() is Slider slider)
                screen.AppendLine("  " + go.name + ": " + slider.value.ToString("0.00", CultureInfo.InvariantCulture));
            else if (go.GetComponent<Image>() is Image image)
                screen.AppendLine("  " + go.name + ": " + image.sprite.name);
            else if (go.GetComponent<Animator>() is Animator bar)
                screen.AppendLine("  " + go.name + (bar.GetBool("BarEnabled") ? ": shown" : ": hidden"));
            else if (Scenes.shown.Contains(go))
                screen.AppendLine("  " + go.name);
        }
        // After the objects, each true public field whose name ends in MenuOn, on any live
        // behaviour, is listed by its field name.
        foreach (MonoBehaviour behaviour in Engine.Live<MonoBehaviour>())
            foreach (FieldInfo field in behaviour.GetType().GetFields().Where(f => f.Name.EndsWith("MenuOn") && (bool)f.GetValue(behaviour)))
                screen.AppendLine("  " + field.Name);
        // A time scale of zero is what the game's pause leaves behind.
        if (Time.timeScale == 0f)
            screen.AppendLine("  (paused)");
        return screen.ToString();
    }
}
