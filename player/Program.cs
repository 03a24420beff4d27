// The player: Unity's part. It boots the loading scene, runs the frame loop and takes typed input,
// one command a line ('#' starts a comment). --delete-data sets the loading scene's isDeleteData.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using Stubs;
using UnityEngine;

/// <summary>
/// Reads one command per line and turns it into engine input or a call into game scripts. The
/// commands are wait, show, click, down, up, mouse, key, ad and vibrate.
/// </summary>
public static class Player
{
    public static void Main(string[] args)
    {
        Boot(args.Contains("--delete-data"));
        string line;
        // QuitRequested is checked before each read, so no line is read once a script has asked to
        // quit. The end of input also ends the run.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    /// <summary>Starts the app: the loading scene and its first frame.</summary>
    public static void Boot(bool deleteData)
    {
        // DeleteData is set before the loading scene is loaded because Scenes.Loading copies it
        // into AndroidUnityInteraction when it builds that scene.
        Scenes.Register();
        Scenes.DeleteData = deleteData;
        Engine.Load("loading");
        Engine.Frame();
    }

    public static void Wait(float seconds)
    {
        // Each frame advances t by DeltaTime, so the count rounds up: with a step of 0.02, wait
        // 0.05 runs frames at t = 0, 0.02 and 0.04, three in all, and wait 0 runs none.
        for (float t = 0f; t < seconds && !Engine.QuitRequested; t += Engine.DeltaTime)
        {
            Engine.Frame();
        }
    }

    static float Number(string s)
    {
        // InvariantCulture keeps the decimal point a dot on any machine. A malformed number throws
        // FormatException, which Run reports as a question mark.
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    /// <summary>Runs one typed command; each but wait and show takes one frame.</summary>
    public static void Run(string line)
    {
        // Text from the first '#' on is dropped before splitting, and empty entries are removed,
        // so "click  a/b  # note" gives the two words click and a/b.
        string[] w = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
        {
            return;
        }
        // A missing word throws IndexOutOfRangeException, a bad number FormatException and an
        // unknown key name ArgumentException. Each prints the line after a question mark and runs
        // no frame; any other exception is not caught here.
        try
        {
            Command(w);
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
        {
            Engine.Print("? " + line.Trim());
        }
    }

    static void Command(string[] w)
    {
        switch (w[0])
        {
            // wait and show return without the closing frame, while the other commands break out
            // to it. An unknown first word throws before any input is given.
            case "wait":
                Wait(Number(w[1]));
                return;
            case "show":
                Show(Target(w[1]), "");
                return;
            case "click":
            case "down":
            case "up":
                Press(w[0], w[1]);
                break;
            case "mouse":
                // mouse x y sets the screen position directly. mouse path moves the pointer to
                // that object's screen point, or leaves it where it is when no active object has
                // that path.
                Engine.MousePosition = w.Length == 3 ? new Vector3(Number(w[1]), Number(w[2]), 0f) : OnScreen(Target(w[1]));
                break;
            case "key":
                // Enum.Parse is case sensitive here, so the word must match a KeyCode member
                // exactly, such as Escape.
                Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1]));
                break;
            case "ad":
                Ad(w);
                break;
            case "vibrate":
                LuaCall("Vibrate", "VibrateFunc");
                break;
            default:
                throw new FormatException();
        }
        Engine.Frame();
    }

    static GameObject Target(string path)
    {
        GameObject go = GameObject.Find(path);
        if (go == null)
        {
            Engine.Print("no active object " + path);
        }
        return go;
    }

    static Vector3 OnScreen(GameObject go)
    {
        return go == null ? Engine.MousePosition : Camera.main.WorldToScreenPoint(go.transform.position);
    }

    /// <summary>A press puts the pointer on the button first; a release leaves it where it is.</summary>
    static void Press(string how, string path)
    {
        GameObject go = Target(path);
        if (go == null)
        {
            return;
        }
        // Because up does not move the pointer, a drag is typed as down on one object, mouse to a
        // new place, then up on the same object.
        if (how != "up")
        {
            Engine.MousePosition = OnScreen(go);
        }
        tk2dUIItem item = go.GetComponent<tk2dUIItem>();
        if (item != null)
        {
            // A tk2dUIItem takes all three. A tk2dButton takes click only, so down or up on it
            // prints that it is not a button.
            Deliver(how == "click" ? item.Click : how == "down" ? item.Down : item.Up);
        }
        else if (go.GetComponent<tk2dButton>() != null && how == "click")
        {
            Deliver(go.GetComponent<tk2dButton>().Press);
        }
        else
        {
            Engine.Print(path + " is not a button");
        }
    }

    /// <summary>The ad service's own calls into the game.</summary>
    static void Ad(string[] w)
    {
        ADControl ad = ADControl.getInstance();
        switch (w[1])
        {
            case "rest":
                Deliver(ad.PanelRestShow);
                break;
            case "minigame":
                Deliver(() => ad.MiniGame(w[2]));
                break;
            case "button":
                // For leftBottom the value becomes a square sprite with that many pixels a side;
                // any other button name passes the string itself. Sprites are built before
                // Deliver, so a size that is not a whole number throws to Run and prints a
                // question mark.
                object[] obs = { w[2] == "leftBottom" ? Icon(w[3], w[3]) : w[3] };
                Deliver(() => ad.HomeButton(w[2], obs));
                break;
            case "icon":
                Sprite icon = Icon(w[2], w[3]);
                Deliver(() => ad.IconShow(icon));
                break;
            default:
                throw new FormatException();
        }
    }

    /// <summary>A script's exception is printed, as Unity's console would, and the run goes on.</summary>
    static void Deliver(Action call)
    {
        try
        {
            call();
        }
        catch (Exception e)
        {
            Engine.Report(e);
        }
    }

    static Sprite Icon(string width, string height)
    {
        return new Sprite(new Texture2D(int.Parse(width), int.Parse(height)));
    }

    /// <summary>What a Lua script's CS.Type.Method() reaches: a static method of a LuaCallCSharp type.</summary>
    static void LuaCall(string type, string method)
    {
        // Assembly.GetType needs the full type name, so only a type with no namespace is found. A
        // missing type, or one without LuaCallCSharp, does nothing and prints nothing.
        Type t = typeof(HTT_Home).Assembly.GetType(type);
        if (t != null && t.IsDefined(typeof(XLua.LuaCallCSharpAttribute), false))
        {
            t.GetMethod(method).Invoke(null, null);
        }
    }

    static void Show(GameObject go, string indent)
    {
        if (go == null)
        {
            return;
        }
        Transform t = go.transform;
        StringBuilder s = new StringBuilder(indent + go.name);
        s.Append(go.activeSelf ? "" : " (inactive)");
        s.Append(" at " + (Vector2)t.position + " scale " + (Vector2)t.lossyScale);
        tk2dSprite sprite = go.GetComponent<tk2dSprite>();
        if (sprite != null)
        {
            s.Append(" sprite " + sprite.CurrentSprite.name + " " + sprite.color);
        }
        SpriteRenderer icon = go.GetComponent<SpriteRenderer>();
        if (icon != null && icon.sprite != null)
        {
            s.Append(" icon " + icon.sprite.texture.width + "x" + icon.sprite.texture.height);
        }
        Renderer renderer = go.GetComponent<Renderer>();
        s.Append(renderer != null && !renderer.enabled ? " (hidden)" : "");
        tk2dSpriteAnimator animator = go.GetComponent<tk2dSpriteAnimator>();
        s.Append(animator != null && animator.Playing ? " playing " + animator.CurrentClip.name : "");
        Engine.Print(s.ToString());
        // Children are listed whether active or not, each two spaces deeper than its parent. Only
        // the root has to be active, since Target finds it with GameObject.Find.
        for (int i = 0; i < t.childCount; i++)
        {
            Show(t.GetChild(i).gameObject, indent + "  ");
        }
    }
}
