// The host: does for the scripts what Unity does. It builds the scenes in code, runs the frames and takes typed input.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Host
{
    /// <summary>
    /// Runs typed commands until the engine is quitting or input ends, printing only non-empty
    /// output.
    /// </summary>
    public static void Main()
    {
        Start();
        string line;
        while (!Engine.quitting && (line = Console.ReadLine()) != null)
        {
            string output = Command(line);
            if (output.Length > 0) Console.Write(output);
        }
    }

    /// <summary>A fresh start of the game at the menu.</summary>
    public static void Start()
    {
        // Start can run again: Engine.Reset and Resources.Clear run before the prefabs are
        // rebuilt, and the layers are added before any scene because Ground looks "ground" up by
        // name.
        Engine.Reset();
        Resources.Clear();
        LayerMask.Add(8, "ground");
        LayerMask.Add(9, "hands");
        Screen.width = 1920;
        Screen.height = 1080;
        RegisterPrefabs();
        // Scenes are registered by name; "game" is the name the loading screen is given to load.
        SceneManager.Register("menu", Menu);
        SceneManager.Register("loading-screen", LoadingScreen);
        SceneManager.Register("game", GameScene);
        SceneManager.LoadScene("menu");
        // Runs one frame after loading the menu, before the first command is read.
        Engine.Frame();
    }

    /// <summary>One typed command; returns what it prints.</summary>
    public static string Command(string line)
    {
        // Words are split on spaces and a blank line returns nothing; commands that need an
        // argument read it without a length check, so a missing one throws.
        var w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return "";
        switch (w[0])
        {
            // A key gets one frame pressed and one released, so each state has its own frame.
            case "key":
                Input.Press(Key(w[1]));
                Engine.Frame();
                Input.Release(Key(w[1]));
                Engine.Frame();
                break;
            // hold keeps the key down for the given seconds of frames, then runs one more frame
            // released.
            case "hold":
                Input.Press(Key(w[1]));
                Engine.Run(Seconds(w[2]));
                Input.Release(Key(w[1]));
                Engine.Frame();
                break;
            case "axis":
                // The axis name is every word between the command and the last, which is the
                // value: "axis Mouse X 0.5" sets "Mouse X" to 0.5; no frame runs.
                Input.SetAxis(string.Join(" ", w.Skip(1).SkipLast(1)), Seconds(w[w.Length - 1]));
                break;
            case "tilt":
                // Only the y of the acceleration is set.
                Input.acceleration = new Vector3(0, Seconds(w[1]), 0);
                break;
            case "point":
                // Without a name the pointer points at nothing.
                GvrPointerInputModule.instance.Point(w.Length > 1 ? GameObject.Find(string.Join(" ", w.Skip(1))) : null);
                break;
            case "wait":
                Engine.Run(Seconds(w[1]));
                break;
            case "show":
                // Every Text, by its full path, with its current text.
                return string.Concat(UnityEngine.Object.FindObjectsOfType<Text>().Select(t => Path(t.transform) + ": " + t.text + "\n"));
            case "look":
                var g = GameObject.Find(string.Join(" ", w.Skip(1)));
                // A missing object prints a note rather than failing.
                return g ? Look(g) : "nothing at " + string.Join(" ", w.Skip(1)) + "\n";
            default:
                return "unknown command: " + w[0] + "\n";
        }
        return "";
    }

    /// <summary>
    /// Case-insensitive, so "space" and "Space" both work; an unknown name throws.
    /// </summary>
    static KeyCode Key(string name) => (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
    /// <summary>
    /// Invariant culture so "0.5" parses the same under every locale.
    /// </summary>
    static float Seconds(string s) => float.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
    /// <summary>
    /// Full path from the root, e.g. "Menu/main/play/play_i18n".
    /// </summary>
    static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;

    /// <summary>An object's world position, scale and parent, then each script's public fields of plain kinds.</summary>
    static string Look(GameObject g) =>
        "position " + g.transform.position + " scale " + g.transform.localScale + " parent " + (g.transform.parent ? Path(g.transform.parent) : "none") + "\n" +
        string.Concat(g.GetComponents<MonoBehaviour>().Select(s => s.GetType().Name + ": " + string.Join(" ", s.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)
            .Where(f => f.FieldType.IsPrimitive || f.FieldType.IsEnum || f.FieldType == typeof(string)).Select(f => f.Name + "=" + f.GetValue(s))) + "\n"));

    // Scene-building helpers: what a scene file holds, written as code.
    static List<Text> i18n_texts = new List<Text>();

    /// <summary>
    /// position is local to the parent, or the world position with no parent; SetParent with false
    /// keeps that local placement. The layer is always set, 0 by default.
    /// </summary>
    static GameObject Go(string name, Transform parent = null, Vector3 position = default, string tag = null, int layer = 0)
    {
        var g = new GameObject(name);
        if (parent) g.transform.SetParent(parent, false);
        g.transform.localPosition = position;
        if (tag != null) g.tag = tag;
        g.layer = layer;
        return g;
    }

    /// <summary>
    /// setup runs before the component is returned, so the caller gets it configured.
    /// </summary>
    static T Add<T>(GameObject g, Action<T> setup = null) where T : Component
    {
        var c = g.AddComponent<T>();
        setup?.Invoke(c);
        return c;
    }

    /// <summary>
    /// Only labels named with "_i18n", as Btn makes them, go into the scene's translation list.
    /// </summary>
    static Text Label(string name, Transform parent, string text = "")
    {
        var t = Add<Text>(Go(name, parent));
        t.text = text;
        if (name.EndsWith("_i18n")) i18n_texts.Add(t);
        return t;
    }

    /// <summary>
    /// Every button gets an Image; a click listener is added only when a target is given, with arg
    /// passed on, and an i18n key adds a label named key + "_i18n", e.g. "play_i18n".
    /// </summary>
    static Button Btn(string name, Transform parent, Component target, string method, object arg = null, string i18n = null)
    {
        var b = Add<Button>(Go(name, parent));
        Add<Image>(b.gameObject);
        if (target) b.onClick.AddPersistentListener(target, method, arg);
        if (i18n != null) Label(i18n + "_i18n", b.transform);
        return b;
    }

    static Toggle Tog(string name, Transform parent, bool on = false)
    {
        var t = Add<Toggle>(Go(name, parent));
        t.isOn = on;
        return t;
    }

    static Slider Bar(string name, Transform parent) => Add<Slider>(Go(name, parent));

    /// <summary>Sets an inspector field, private [SerializeField] ones included.</summary>
    static void Set(object o, string field, object value) =>
        o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(o, value);

    /// <summary>
    /// Each scene's I18n starts with empty lists; the scene builder fills i18n_txt at its end.
    /// </summary>
    static I18n Translations(GameObject g)
    {
        Add<I18nData>(g);
        return Add<I18n>(g, i => { i.i18n_txt = new List<Text>(); i.i18n_auto = new List<Text>(); });
    }

    static ButtonsController Buttons(GameObject g) => Add<ButtonsController>(g, b =>
    {
        // Set reaches private fields by name, and an unknown name leaves GetField null so SetValue
        // throws; the five names match the preference names the controls buttons pass to
        // setButton, and both key lists start empty.
        Set(b, "button_names", new List<string> { "runButton", "jumpButton", "fire1Button", "startButton", "selectButton" });
        Set(b, "button_defalut_key", new List<KeyCode>());
        Set(b, "button_assign_key", new List<KeyCode>());
    });

    static EnableVR VR(GameObject g) => Add<EnableVR>(g, e => e.devices = UnityEngine.XR.XRSettings.supportedDevices);

    /// <summary>
    /// Each scene chooses the first selection: play in the menu, resume in the game, the start
    /// button on the loading screen.
    /// </summary>
    static GameObject Events(GameObject first_selected)
    {
        var g = Go("EventSystem");
        var es = Add<UnityEngine.EventSystems.EventSystem>(g);
        Add<GvrPointerInputModule>(g);
        Add<SelectOnInput>(g, s => { s.eventSystem = es; s.selectedGameObject = first_selected; });
        return g;
    }

    static void Menu()
    {
        // Cleared first and handed to I18n last, as in every scene builder.
        i18n_texts.Clear();
        var mc = Go("MenuController");
        Buttons(mc);
        var i18n = Translations(mc);
        Add<Purchaser>(mc);
        Add<UnityAds>(mc);
        var menu = Add<MenuController>(mc);

        var canvas = Go("Menu");
        Add<Canvas>(canvas);
        var main = Go("main", canvas.transform);
        var play = Btn("play", main.transform, menu, "play", null, "play");
        // showMenu gets the name of a panel: "settings", "controls", "key-tester" or "main".
        Btn("settings", main.transform, menu, "showMenu", "settings", "settings");
        Btn("controls", main.transform, menu, "showMenu", "controls", "controls");
        Btn("exit", main.transform, menu, "Exit", null, "exit");
        // Runs when only play, settings, controls and exit exist, so those four get StartButton;
        // key-tester and saved-game come after.
        foreach (Transform b in main.transform) Add<StartButton>(b.gameObject);
        Btn("key-tester", main.transform, menu, "showMenu", "key-tester", "key_tester");
        var world = Go("WorldController");
        var saved = Add<SavedGame>(world);
        // The world controller holds the one SavedGame, and the slot copies its file name now, at
        // build time.
        Add<WorldController>(world, w => w.saved_games = new List<SavedGame> { saved });
        var slot = Btn("saved-game", main.transform, null, null, null, "saved_game");
        Add<SavedGameSlot>(slot.gameObject, s => { s.saved_game_name = saved.file_name; s.button = slot; });

        var settings = Go("settings", canvas.transform);
        menu.fpsSwitch = Tog("fps", settings.transform);
        menu.inventorySwitch = Tog("inventory-hold", settings.transform);
        menu.naturalWalkSwitch = Tog("natural-walk", settings.transform);
        menu.joystickWalkSwitch = Tog("joystick-walk", settings.transform);
        // no-ads starts on; the other switches start off.
        menu.adsSwitch = Tog("no-ads", settings.transform, true);
        Btn("en", settings.transform, i18n, "SetLang", "en", "en");
        Btn("es", settings.transform, i18n, "SetLang", "es", "es");
        Btn("back", settings.transform, menu, "showMenu", "main", "back");

        var controls = Go("controls", canvas.transform);
        // Each key button passes its preference name to setButton, e.g. Fire1 passes
        // "fire1Button", and shows the key in a "key" label.
        Text KeyButton(string name, string pref) => Label("key", Btn(name, controls.transform, menu, "setButton", pref).transform);
        menu.fire1UI = KeyButton("Fire1", "fire1Button");
        menu.jumpUI = KeyButton("Jump", "jumpButton");
        menu.runUI = KeyButton("Run", "runButton");
        menu.startUI = KeyButton("Start", "startButton");
        menu.selectUI = KeyButton("Select", "selectButton");
        Btn("done-button", controls.transform, menu, "showMenu", "main", "done");
        menu.PopUp = Go("PopUp", controls.transform);
        Label("button_text", menu.PopUp.transform);
        Btn("default", menu.PopUp.transform, menu, "defaultButton", null, "default");
        menu.PopUp.SetActive(false);

        var tester = Go("key-tester", canvas.transform);
        Add<SettingsController>(tester, k => k.keypressed = Label("key", tester.transform));
        Btn("back", tester.transform, menu, "showMenu", "main", "back");

        // The menus in order main, settings, controls, key-tester; all but main start hidden.
        menu.menus = new List<GameObject> { main, settings, controls, tester };
        settings.SetActive(false);
        controls.SetActive(false);
        tester.SetActive(false);
        Events(play.gameObject);
        i18n.i18n_txt.AddRange(i18n_texts);
    }

    static void LoadingScreen()
    {
        i18n_texts.Clear();
        var g = Go("LoadingScreen");
        Buttons(g);
        Translations(g);
        VR(g);
        var loading = Add<LoadingScreenController>(g);
        // Must match a scene name registered in Start.
        loading.scene_name = "game";
        loading.title = Label("title", g.transform);
        loading.slider = Bar("slider", g.transform);
        loading.start_button = Btn("start", g.transform, loading, "StartGame", null, "start").gameObject;
        // The start button starts hidden, yet is the event system's first selection.
        loading.start_button.SetActive(false);
        loading.gvr = Go("GvrControllerMain");
        Events(loading.start_button);
        // The I18n that Translations added to this same object.
        g.GetComponent<I18n>().i18n_txt.AddRange(i18n_texts);
    }
}
