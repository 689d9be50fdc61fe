/*
 * Drives the game scripts from a text script. Main builds the MainMenu scene, then hands each line
 * of standard input to Do until input ends or Application.Quit sets Engine.quit. Do either runs a
 * built-in command (drive, enter, leave, show, wait) or treats the word as Type.Method and calls
 * that public method by reflection on the first active component of that type. Each non-blank line
 * is followed by one 0.02 s frame. Build is installed as Engine.build, so every scene load,
 * including one the game requests through SceneManager.LoadScene, rebuilds the object tree by hand
 * with Make and fills in the fields the game's components read.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The engine's part: builds the scenes "MainMenu" and "GamePlay" from the game's scripts and reads
/// the player's actions from standard input, one a line, running a frame after each.
/// </summary>
public static class Program {

    public static void Main()
    {
        Begin("MainMenu");
        string line;
        // Engine.quit is tested before ReadLine, so once a line has called Application.Quit no
        // further input is read.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Do(line);
        }
    }

    public static void Begin(string scene)
    {
        // Load calls Engine.build, so the callback must be set before the first Load; later scene
        // loads requested by the game reuse it.
        Engine.build = Build;
        Engine.Load(scene);
        // This first frame runs Start on every component the build created before any action is
        // read.
        Engine.Frame();
    }

    public static void Do(string line)
    {
        // The split makes at most two parts, so an argument may contain spaces:
        // "CanvasPanelHandler.PlayLevel 3" gives the action "CanvasPanelHandler.PlayLevel" and the
        // argument "3".
        string[] words = line.Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1] : null;
        // Blank lines and lines starting with # return before the frame at the end, so they
        // consume no game time.
        if (words[0] == "" || words[0].StartsWith("#")) return;
        try
        {
            switch (words[0])
            {
                case "drive": RCCCarControllerV2.Instance.speed = float.Parse(arg); break;
                case "enter": Engine.Enter(Find(arg)); break;
                case "leave": Engine.Leave(Find(arg)); break;
                case "show": Show(); break;
                case "wait":
                    // The loop runs round(seconds / 0.02) - 1 frames, and the frame at the end of
                    // Do brings the total to round(seconds / 0.02). For example, wait 0.1 gives 5
                    // frames and wait 7.9 gives 395. Any argument below 0.03 still gets the one
                    // trailing frame.
                    for (int i = 1; i < Math.Round(float.Parse(arg) / 0.02f); i++) Engine.Frame();
                    break;
                default: Click(words[0], arg); break;
            }
        }
        catch (Exception e)
        {
            // Reflection wraps the exception a game method throws in a TargetInvocationException,
            // so the inner message is printed when there is one. The frame below still runs after
            // an error.
            Console.WriteLine($"error: {line}: {(e.InnerException ?? e).Message}");
        }
        Engine.Frame();
    }

    public static GameObject Find(string name)
    {
        // Inactive objects are searched too, unlike in Click, so enter and leave can name a zone
        // that is switched off. When names repeat, the object created first wins.
        return Engine.objects.FirstOrDefault(o => o.name == name) ?? throw new ArgumentException("no object " + name);
    }

    // Type.Method [arg]: a click, on the first active object that holds the component.
    static void Click(string action, string arg)
    {
        // Anything other than exactly one dot is rejected, so "a.b.c" and a bare word both fail.
        string[] parts = action.Split('.');
        if (parts.Length != 2) throw new ArgumentException("unknown action");
        // Objects are searched in creation order and components in the order they were added,
        // matching the short type name. For example, "ButtonScript.Next" in MainMenu hits the
        // ButtonScript on Canvas.
        Component target = Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Component>())
            .FirstOrDefault(c => c.GetType().Name == parts[0]) ?? throw new ArgumentException("no active " + parts[0]);
        // GetMethod by name finds public methods only and throws AmbiguousMatchException if the
        // name is overloaded.
        MethodInfo method = target.GetType().GetMethod(parts[1]) ?? throw new ArgumentException("no method " + parts[1]);
        // The text argument is converted to the type of the first parameter, so "false" becomes a
        // bool and "3" an int. With no argument the method is called with no parameters. An
        // argument given to a method that takes none fails on GetParameters()[0] and is printed as
        // an error by Do.
        method.Invoke(target, arg == null ? null : new[] { Convert.ChangeType(arg, method.GetParameters()[0].ParameterType) });
    }

    static void Show()
    {
        // Prints one state line, then the prefs in key order (the dictionary is sorted), then one
        // line per active object.
        Console.WriteLine($"scene {SceneManager.GetActiveScene().name}, time {Time.time:0.00}, timeScale {Time.timeScale}, volume {AudioListener.volume}");
        foreach (var entry in PlayerPrefs.entries)
            Console.WriteLine($"  {entry.Key} = {entry.Value}");
        foreach (GameObject o in Engine.objects.Where(o => o.activeInHierarchy))
            Console.WriteLine($"  {o.name} {o.transform.position}" + string.Concat(o.GetComponents<Component>().Select(State)));
    }

    /// <summary>
    /// Gives a text fragment only for the component types the tests inspect; every other component
    /// contributes an empty string.
    /// </summary>
    static string State(Component c)
    {
        switch (c)
        {
            case Text t: return $" text \"{t.text}\"";
            case Image i: return $" sprite {i.sprite?.name} colour {i.color}";
            case Toggle t: return " isOn " + t.isOn;
            case Button b: return " enabled " + b.enabled;
            case Animator a: return string.Concat(a.bools.Select(p => $" {p.Key} {p.Value}"));
            case RCCCarControllerV2 r: return $" speed {r.speed} Brake {r.Brake} handbrakeInput {r.handbrakeInput} engineRPM {r.engineRPM} steeringWheelControl {r.steeringWheelControl}";
            default: return "";
        }
    }

    /// <summary>
    /// SetActive comes first and the position is set only after parenting, so x and z are world
    /// coordinates. For example, "Waiting 1" at (4, 0, 20) under Terminal at (0, 0, 20) stores the
    /// local offset (4, 0, 0).
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true, float x = 0, float z = 0)
    {
        GameObject o = new GameObject(name);
        o.SetActive(active);
        if (parent) o.transform.parent = parent.transform;
        o.transform.position = new Vector3(x, 0, z);
        return o;
    }

    /// <summary>
    /// Ads is made first in every scene, so its constructor sets AlratoAds.instance before any game
    /// component starts.
    /// </summary>
    static void Build(string scene)
    {
        Make("Ads").AddComponent<AlratoAds>();
        if (scene == "MainMenu") MainMenu(); else GamePlay();
    }

    /// <summary>
    /// The panels start inactive. Each of the 16 level icons gets a Lock as its first child, which
    /// the tests read with GetChild(0).
    /// </summary>
    static void MainMenu()
    {
        GameObject canvas = Make("Canvas");
        CanvasPanelHandler handler = canvas.AddComponent<CanvasPanelHandler>();
        ButtonScript buttons = canvas.AddComponent<ButtonScript>();
        handler.MainMenu = Make("MainMenu", canvas, false);
        handler.LevelSelection = Make("LevelSelection", canvas, false);
        for (int n = 1; n <= 16; n++)
        {
            GameObject icon = Make("Level " + n, handler.LevelSelection);
            icon.AddComponent<Button>();
            icon.AddComponent<LevelIconController>().level = n;
            Make("Lock", icon);
        }
        handler.loadingPanel = Make("Loading", canvas, false);
        handler.loadingPanel.AddComponent<LoadingPanel>();
        handler.settingPanel = Make("Settings", canvas, false);
        handler.settingPanel.AddComponent<Animator>();
        handler.busSelectionPanel = Make("BusSelection", canvas, false);
        handler.PermissionPanelForMoreApps = Make("MoreAppsPermission", canvas, false);
        handler.soundToggle = Make("Sound", canvas).AddComponent<Toggle>();
        Make("Image", handler.soundToggle.gameObject).AddComponent<Image>();
        handler.buttons = Make("Buttons", canvas);
        handler.steering = Make("Steering", canvas);
        handler.tilt = Make("Tilt", canvas);
        foreach (GameObject control in new[] { handler.buttons, handler.steering, handler.tilt }) control.AddComponent<Image>();
        handler.toggleOn = new Sprite { name = "toggleOn" };
        handler.toggleoff = new Sprite { name = "toggleoff" };
        // Busses is an inactive root shared by CanvasPanelHandler and ButtonScript, so the bus
        // models are hidden until it is switched on.
        handler.bussParent = buttons.busParent = Make("Busses", null, false);
        handler.busses = new[] { 1, 2, 3 }.Select(n => Make("Bus " + n, handler.bussParent)).ToArray();
        handler.charactertics = new[] { 1, 2, 3 }.Select(n => Make("Characteristics " + n, handler.busSelectionPanel)).ToArray();
        handler.selectBusButton = Make("SelectBus", handler.busSelectionPanel);
        // Only buses 2 and 3 get a status text, and both start as "Locked".
        handler.bussStatus = new[] { 2, 3 }.Select(n => Make($"Bus {n} status", handler.busSelectionPanel).AddComponent<Text>()).ToArray();
        foreach (Text status in handler.bussStatus) status.text = "Locked";
    }

    static void GamePlay()
    {
        // The bus's Collider becomes Engine.bus, the argument of every trigger message. Door is
        // the bus's first child at x 1.5, which Passenger reads with GetChild(0).
        GameObject bus = Make("Bus");
        Engine.bus = bus.AddComponent<Collider>();
        bus.AddComponent<RCCCarControllerV2>();
        bus.AddComponent<RCCCarCameraConfig>();
        bus.AddComponent<TPassengers>();
        bus.AddComponent<Animator>();
        Make("Door", bus, true, 1.5f);

        GameObject terminal = Make("Terminal", null, true, 0, 20);
        BusStop start = terminal.AddComponent<BusStop>();
        start.StartingPoint = true;
        terminal.AddComponent<ParticleSystem>();
        Make("Waiting 1", terminal, true, 4, 20).AddComponent<Passenger>();
        Make("Waiting 2", terminal, true, 5, 22).AddComponent<Passenger>();
        GameObject busTerminal = Make("BusTerminal", null, true, 6, 60);
        GameObject stop = Make("Stop", null, true, 0, 60);
        BusStop dropOff = stop.AddComponent<BusStop>();
        dropOff.bussTerminal = busTerminal;
        stop.AddComponent<ParticleSystem>();
        // The passenger template sits under an inactive parent, so it runs no Start or Update.
        // Both stops receive it as their PassengerObj.
        GameObject prefabs = Make("Prefabs", null, false);
        Make("Passenger", prefabs).AddComponent<Passenger>();
        start.PassengerObj = dropOff.PassengerObj = new[] { prefabs.transform.GetChild(0).gameObject };

        // Only Stop_1 starts active. Each stop is tagged with its own name and refers to all three
        // stops and all three Out objects.
        GameObject[] stops = { Make("Stop_1", null, true, 0, 100), Make("Stop_2", null, false, 0, 200), Make("Stop_3", null, false, 0, 300) };
        GameObject[] outs = new[] { 1, 2, 3 }.Select(n => Make("Out " + n, null, false)).ToArray();
        foreach (GameObject s in stops)
        {
            s.tag = s.name;
            CityBusStop city = s.AddComponent<CityBusStop>();
            city.Stop_1 = stops[0];
            city.Stop_2 = stops[1];
            city.Stop_3 = stops[2];
            city.PssngerOut1 = outs[0];
            city.PssngerOut2 = outs[1];
            city.PssngerOut3 = outs[2];
        }

        GameObject hud = Make("Hud");
        GameOverAndCompleteHandler handler = hud.AddComponent<GameOverAndCompleteHandler>();
        hud.AddComponent<ButtonScript>();
        handler.GameOver = Make("GameOver", hud, false);
        handler.PausePanel = Make("Pause", hud, false);
        handler.LevelComplete = Make("Complete", hud, false);
        handler.PermissionPanelForMoreApps = Make("MoreAppsPermission", hud, false);
        handler.timer = Make("Timer", hud);
        // The Finish zone at z 400 shares the HUD's timer object with the handler.
        Make("Finish", null, true, 0, 400).AddComponent<LevelComplete>().timer = handler.timer;
    }
}
