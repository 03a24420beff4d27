/*
 * Starts the app afresh for each test and drives it the way a player would. Start resets the
 * engine, points preferences at one temporary file, sends all engine output to a StringWriter and
 * sets the scripts' static switches back to their first values. It then loads the loading scene
 * and runs one frame. Play passes typed commands to Player.Run in order, and Said and Forget
 * search and clear the captured output. ToLevel builds on ToMap, and Complete builds on Button and
 * Drop. Parallel test runs are turned off for the assembly because every test shares this static
 * state, the log and the prefs file.
 */
using System.IO;
using System.Linq;
using Stubs;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the app afresh for a test and drives it with the player's typed commands.</summary>
public static class Game
{
    public static StringWriter Log;
    /// <summary>
    /// This is read once, when the class is first used and before any test sets Scenes.SoundKey, so
    /// Start with no key puts the first value back.
    /// </summary>
    static readonly string sceneKey = Scenes.SoundKey;

    /// <summary>As a new start of the app: the scripts' static state is back to its first values.</summary>
    public static void Start(bool deleteData = false, string key = null, bool keepPrefs = false)
    {
        Engine.Reset();
        Engine.PrefsPath = Path.Combine(Path.GetTempPath(), "kna-tests-prefs.txt");
        if (!keepPrefs)
        {
            // The file is deleted unless keepPrefs is set, so a test can write it after one Start
            // and keep it through a second Start.
            File.Delete(Engine.PrefsPath);
        }
        Log = new StringWriter();
        Engine.Output = Log;
        Exchange.isEffect = Exchange.isBGSound = true;
        Exchange.levelNum = 1;
        HTT_Home.isMovie = false;
        LockScreen.getInstance().unlockAll();
        keyMonitor.getInstance().CurrentReceiver = null;
        Scenes.SoundKey = key ?? sceneKey;
        Scenes.DeleteData = deleteData;
        Scenes.Register();
        Engine.Load("loading");
        AudioManagerScript.getInstance().mainAudioScript = GameObject.FindGameObjectWithTag("audio").GetComponent<ItselfAudio>();
        Engine.Frame();
    }

    public static void Play(params string[] lines)
    {
        foreach (string line in lines)
        {
            Player.Run(line);
        }
    }

    public static bool Said(string text)
    {
        // This is an ordinal substring search over everything logged since Start or the last
        // Forget, so "sound: 4" would also match "sound: 45".
        return Log.ToString().Contains(text);
    }

    public static void Forget()
    {
        Log.GetStringBuilder().Clear();
    }

    public static GameObject Find(string path)
    {
        return GameObject.Find(path);
    }

    public static ItselfAudio Audio
    {
        get { return AudioManagerScript.getInstance().mainAudioScript; }
    }

    public static void ToMap()
    {
        Start();
        Play("wait 2", "click HTT_Home/buttonStart", "wait 0.5");
    }

    public static void ToLevel(int n)
    {
        ToMap();
        Play("click PanelMap/panelScroll/content/hook" + n, "wait 0.5");
    }

    /// <summary>The picker's button that shows this piece, mirrored or not.</summary>
    public static string Button(string piece, bool mirrored = false)
    {
        for (int i = 1; i <= 6; i++)
        {
            Transform pic = Find("panelDown/content/button" + i + "/pic").transform;
            // The < operator binds tighter than ==, so this compares whether the pic is flipped
            // (negative x scale) with the mirrored argument.
            if (pic.GetComponent<tk2dSprite>().CurrentSprite.name == piece && pic.localScale.x < 0 == mirrored)
            {
                return "panelDown/content/button" + i;
            }
        }
        // The result is null when none of the six buttons shows the piece with that flip.
        return null;
    }

    public static void Near(Vector3 expected, Vector3 actual)
    {
        // Both vectors are converted to Vector2, so z is ignored, and x and y must lie within
        // 0.001 units of each other.
        Assert.True(Vector2.Distance(expected, actual) < 0.001f, expected + " != " + actual);
    }

    public static string[] Picker()
    {
        return Enumerable.Range(1, 6).Select(i => Find("panelDown/content/button" + i + "/pic").GetComponent<tk2dSprite>().CurrentSprite.name).ToArray();
    }

    /// <summary>Drags from a picker button and lets go with the pointer on the target.</summary>
    public static void Drop(string button, string onto)
    {
        Play("down " + button, "mouse " + onto, "up " + button, "wait 0.3");
    }

    /// <summary>Puts the right pieces of level n into their slots, category by category: all of
    /// them, or those of the parts named.</summary>
    public static void Complete(int n, params string[] parts)
    {
        string animal = "kna" + n + "(Clone)/";
        foreach (string part in Art.Parts.Where(p => Art.Has(n, p) && (parts.Length == 0 || parts.Contains(p))))
        {
            Play("click panelUp/banLeft/" + part, "wait 0.3");
            // These three parts have a single slot. The other parts have a left slot and a right
            // slot. When Art.Split is true, they are filled from separate left and right pieces.
            // Otherwise one piece is used twice, plain for the left and mirrored for the right.
            // For example, with n = 4 and ear unsplit, kna4_ear goes onto ear_left and the
            // mirrored kna4_ear onto ear_right.
            if (part == "face" || part == "body" || part == "tail")
            {
                Drop(Button("kna" + n + "_" + part), animal + part);
            }
            else if (Art.Split(n))
            {
                Drop(Button("kna" + n + "_" + part + "_left"), animal + part + "_left");
                Drop(Button("kna" + n + "_" + part + "_right"), animal + part + "_right");
            }
            else
            {
                Drop(Button("kna" + n + "_" + part), animal + part + "_left");
                Drop(Button("kna" + n + "_" + part, true), animal + part + "_right");
            }
        }
        Play("wait 1");
    }
}
