// The start: plays Unity's part for the game. It builds by hand the objects that the scenes would hold (scenes and
// prefabs are not written), runs the frame loop of the engine stand-in with a fixed step, and reads typed commands
// from standard input, one a line (see Help).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;

public static class Program
{
    /// <summary>The first scene: logo, preload and loading. The game itself loads "TheGame".</summary>
    public const string FirstScene = "Loading";
    public const string GameScene = "TheGame";

    /// <summary>Game time of one frame.</summary>
    public const float Dt = 1f / 30f;

    const string Help = "commands, one a line: wait SECONDS | tap NAME-OR-PATH | swipe left|right|up|down | key NAME (e.g. Escape) | show | quit";

    public static int Main(string[] args)
    {
        RegisterScenes();
        // The scene loads at the end of the first frame; the second runs its Start and first Update, as the first
        // frame a phone shows.
        Application.LoadLevel(FirstScene);
        Frame();
        Frame();

        bool prompt = !Console.IsInputRedirected;
        string line;
        while (!Engine.QuitRequested)
        {
            if (prompt) Console.Write("> ");
            if ((line = Console.ReadLine()) == null) break;
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            int space = line.IndexOf(' ');
            string command = (space < 0 ? line : line.Substring(0, space)).ToLowerInvariant();
            string arg = space < 0 ? "" : line.Substring(space + 1).Trim();
            if (command == "quit" || command == "exit") break;
            if (!Run(command, arg)) Console.WriteLine(Help);
        }
        return 0;
    }

    /// <summary>The scenes the game can load, by name; the first one registered is level 0.</summary>
    public static void RegisterScenes()
    {
        Engine.RegisterScene(FirstScene, BuildFirstScene);
        Engine.RegisterScene(GameScene, BuildTheGame);
    }

    // ---- the first scene: logos, then the loading screen while PreLoadController preloads and loads "TheGame"

    public static void BuildFirstScene()
    {
        Camera uiCamera;
        GameObject uiRoot = NewUIRoot(out uiCamera);
        Transform screen = uiCamera.transform;

        GameObject logo1 = Logo(screen, "Logo1", "logo1");
        GameObject logo2 = Logo(screen, "Logo2", "logo2");
        logo2.SetActive(false);

        // The loading screen: background, the progress bar that Loading eases, and the hopping letters.
        GameObject loadingUI = Child(screen, "LoadingUI");
        loadingUI.AddComponent<UIPanel>();
        Sprite(loadingUI.transform, "Background", "loading_bg");
        GameObject bar = Child(loadingUI.transform, "ProgressBar");
        UISlider slider = bar.AddComponent<UISlider>();
        slider.value = 0f;
        Sprite(bar.transform, "Foreground", "loading_bar");
        Loading loading = loadingUI.AddComponent<Loading>();
        loading.mProgressSprite = slider;

        GameObject letters = Child(loadingUI.transform, "LoadingLetters");
        var letterSprites = new List<UISprite>();
        string word = "LOADING";
        for (int i = 0; i < word.Length; i++)
        {
            UISprite letter = Sprite(letters.transform, word[i].ToString(), "loading_" + word[i]);
            letter.transform.localPosition = new Vector3((i - word.Length / 2) * 40f, 0f, 0f);
            letterSprites.Add(letter);
        }
        LoadingLabelController labelController = letters.AddComponent<LoadingLabelController>();
        SetField(labelController, "mLetters", letterSprites.ToArray());
        SetField(labelController, "upSpeed", 120f);
        SetField(labelController, "downSpeed", 120f);
        SetField(labelController, "maxY", 15f);
        SetField(labelController, "minY", 0f);
        loadingUI.SetActive(false);

        // The objects that do the loading; ShowLogoMgr switches them on once the loading screen is up.
        var controllers = new List<GameObject>();
        GameObject preLoad = new GameObject("PreLoadController");
        preLoad.AddComponent<PreLoadController>();
        controllers.Add(preLoad);
        GameObject atlas = new GameObject("PreLoadAtlasController");
        atlas.AddComponent<PreLoadAtlasController>();
        controllers.Add(atlas);
        foreach (GameObject c in controllers) c.SetActive(false);

        GameObject netData = new GameObject("LoadingNetDataMgr");
        netData.AddComponent<LoadingNetDataMgr>();

        GameObject logoMgrObject = new GameObject("ShowLogoMgr");
        ShowLogoMgr logoMgr = logoMgrObject.AddComponent<ShowLogoMgr>();
        logoMgr.IsUse360Logo = true;
        logoMgr.showLogo1 = logo1;
        logoMgr.showLogo2 = logo2;
        logoMgr.LoadingUI = loadingUI;
        logoMgr.controller = controllers;
    }

    // ---- "TheGame": what of that scene compiles so far. Later issues add their objects here, in this method.

    public static void BuildTheGame()
    {
        Camera uiCamera;
        GameObject uiRoot = NewUIRoot(out uiCamera);

        // The dialogs' parent is the UI camera; UIDialogMgr sits among them (DestroyAllUI spares it).
        GameObject dialogMgrObject = Child(uiCamera.transform, "UIDialogMgr");
        UIDialogMgr dialogMgr = dialogMgrObject.AddComponent<UIDialogMgr>();
        dialogMgr.mUICamer = uiCamera;
        dialogMgr.mUIRoot = uiCamera.transform;
    }

    // ---- scene building helpers

    /// <summary>NGUI's stand-in layout: "UI Root" with a "Camera" (orthographic, UICamera) on the UI layer.</summary>
    static GameObject NewUIRoot(out Camera uiCamera)
    {
        int layer = LayerMask.NameToLayer("UI");
        GameObject root = new GameObject("UI Root");
        root.layer = layer;
        root.AddComponent<UIRoot>();
        GameObject cameraObject = Child(root.transform, "Camera");
        cameraObject.AddComponent<UICamera>();
        uiCamera = cameraObject.GetComponent<Camera>();
        uiCamera.orthographic = true;
        uiCamera.orthographicSize = 1f;
        uiCamera.cullingMask = 1 << layer;
        return root;
    }

    /// <summary>A new child object on its parent's layer.</summary>
    static GameObject Child(Transform parent, string name)
    {
        GameObject go = new GameObject(name);
        go.layer = parent.gameObject.layer;
        go.transform.parent = parent;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        return go;
    }

    static UISprite Sprite(Transform parent, string name, string spriteName)
    {
        UISprite sprite = Child(parent, name).AddComponent<UISprite>();
        sprite.spriteName = spriteName;
        return sprite;
    }

    static GameObject Logo(Transform parent, string name, string spriteName)
    {
        GameObject logo = Child(parent, name);
        logo.AddComponent<UIPanel>();
        Sprite(logo.transform, "Image", spriteName);
        return logo;
    }

    /// <summary>Sets a serialized field (public or private [SerializeField]) as a scene file would.</summary>
    static void SetField(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    // ---- commands

    static bool Run(string command, string arg)
    {
        switch (command)
        {
            case "wait":
                float seconds;
                if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0f) return false;
                Wait(seconds);
                return true;
            case "tap":
                if (arg.Length == 0) return false;
                Tap(arg);
                return true;
            case "swipe":
                Vector2 direction;
                switch (arg.ToLowerInvariant())
                {
                    case "left": direction = new Vector2(-1f, 0f); break;
                    case "right": direction = new Vector2(1f, 0f); break;
                    case "up": direction = new Vector2(0f, 1f); break;
                    case "down": direction = new Vector2(0f, -1f); break;
                    default: return false;
                }
                Swipe(direction);
                return true;
            case "key":
                KeyCode key;
                if (!Enum.TryParse(arg, true, out key) || int.TryParse(arg, out _)) return false;
                Key(key);
                return true;
            case "show":
                Console.Write(Show());
                return true;
            default:
                return false;
        }
    }

    // Frames keep pace with the clock, as on a phone, so that replies over the network come at the game time they would.
    static readonly Stopwatch s_Clock = Stopwatch.StartNew();
    static TimeSpan s_NextFrame;

    static void Frame()
    {
        if (Engine.QuitRequested) return;
        TimeSpan now = s_Clock.Elapsed;
        if (s_NextFrame > now) Thread.Sleep(s_NextFrame - now);
        else s_NextFrame = now;
        s_NextFrame += TimeSpan.FromSeconds(Dt);
        Engine.Step(Dt);
    }

    static void Wait(float seconds)
    {
        int frames = (int)Math.Round(seconds / Dt);
        for (int i = 0; i < frames; i++) Frame();
    }

    static void Tap(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go == null) Console.WriteLine("no active object '" + name + "'");
        else if (!UICamera.Tap(go)) Console.WriteLine("'" + name + "' takes no input");
        Frame();
    }

    // A finger down in the middle of the screen, moving a third of the screen height over four frames, then up.
    // As on a phone, the touch is also seen as the mouse.
    static void Swipe(Vector2 direction)
    {
        const int moves = 4;
        Vector2 position = new Vector2(Screen.width / 2f, Screen.height / 2f);
        float stepLength = Screen.height / 3f / moves;
        Vector2 delta = new Vector2(direction.x * stepLength, direction.y * stepLength);
        Finger(TouchPhase.Began, position, Vector2.zero, true);
        for (int i = 0; i < moves; i++)
        {
            position = position + delta;
            Finger(TouchPhase.Moved, position, delta, true);
        }
        Finger(TouchPhase.Ended, position, Vector2.zero, false);
        Input.SetTouches();
    }

    static void Finger(TouchPhase phase, Vector2 position, Vector2 delta, bool down)
    {
        Input.SetTouches(new Touch { fingerId = 0, position = position, deltaPosition = delta, deltaTime = Dt, tapCount = 1, phase = phase });
        Input.SetMouse(new Vector3(position.x, position.y, 0f), down);
        Frame();
    }

    static void Key(KeyCode key)
    {
        Input.SetKeyDown(key);
        Frame();
        Input.SetKeyUp(key);
        Frame();
    }

    // ---- show: the active UI in tree order, one object a line, indented by depth, with what its widgets show

    public static string Show()
    {
        var text = new StringBuilder();
        text.AppendLine("[" + Application.loadedLevelName + ", " + Number(Time.time) + " s]");
        int before = text.Length;
        foreach (GameObject root in Engine.Roots)
            if (root.activeInHierarchy) ShowTree(root.transform, 0, text);
        if (text.Length == before) text.AppendLine("(nothing on screen)");
        return text.ToString();
    }

    // Prints the object when it or an active object below it shows something; returns whether it printed.
    static bool ShowTree(Transform t, int depth, StringBuilder text)
    {
        string what = Describe(t.gameObject);
        bool below = false;
        var children = new StringBuilder();
        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            if (child.gameObject.activeSelf) below |= ShowTree(child, depth + 1, children);
        }
        if (what == null && !below) return false;
        text.Append(' ', depth * 2).Append(t.gameObject.name);
        if (!string.IsNullOrEmpty(what)) text.Append("  ").Append(what);
        text.AppendLine();
        text.Append(children);
        return true;
    }

    // What the object shows: label text, sprite name, slider value, panel alpha, and [tap] when it takes taps.
    // Null when it holds nothing of the UI.
    static string Describe(GameObject go)
    {
        var parts = new List<string>();
        bool ui = false;
        foreach (Component c in go.GetComponents<Component>())
        {
            if (c is Behaviour b && !b.enabled) continue;
            if (c is UILabel label) parts.Add("label \"" + label.text.Replace("\n", "\\n") + "\"");
            else if (c is UISprite sprite) parts.Add("sprite " + sprite.spriteName);
            else if (c is UITexture) parts.Add("texture");
            else if (c is UISlider slider) parts.Add("slider " + Number(slider.value));
            if (c is UIWidget widget && widget.alpha < 1f) parts.Add("alpha " + Number(widget.alpha));
            if (c is UIPanel panel && panel.alpha < 1f) parts.Add("alpha " + Number(panel.alpha));
            ui |= c is UIWidget || c is UISlider || c is UIPanel || c is UIRoot;
        }
        if (TakesTaps(go))
        {
            parts.Add("[tap]");
            ui = true;
        }
        return ui ? string.Join("  ", parts) : null;
    }

    static string Number(float value) { return value.ToString("0.00", CultureInfo.InvariantCulture); }

    static bool TakesTaps(GameObject go)
    {
        foreach (Component c in go.GetComponents<Component>())
        {
            if (c is Behaviour b && !b.enabled) continue;
            if (c is UIEventListener listener)
            {
                if (listener.onClick != null || listener.onPress != null) return true;
                continue;
            }
            for (Type type = c.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
                if (type.GetMethod("OnClick", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) != null)
                    return true;
        }
        return false;
    }
}
