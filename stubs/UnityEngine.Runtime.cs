// Stand-in for UnityEngine's runtime services: Application, Screen, Time, Input, PlayerPrefs (kept in a
// file), WWW (local files), AssetBundle (its own plain format), Resources and Handheld.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Stubs;

namespace UnityEngine
{
    public enum SystemLanguage
    {
        Chinese,
        ChineseSimplified,
        ChineseTraditional,
        English
    }

    public enum RuntimePlatform
    {
        IPhonePlayer,
        Android,
        LinuxPlayer
    }

    public enum KeyCode
    {
        A,
        Escape
    }

    public static class Application
    {
        /// <summary>The StreamingAssets folder beside the build.</summary>
        public static string streamingAssetsPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
        }

        public static SystemLanguage systemLanguage
        {
            // Any Chinese UI culture gives Chinese and every other gives English, where Unity can
            // report ChineseSimplified, ChineseTraditional and other languages.
            get { return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "zh" ? SystemLanguage.Chinese : SystemLanguage.English; }
        }

        public static RuntimePlatform platform
        {
            // Always LinuxPlayer, whatever system runs it.
            get { return RuntimePlatform.LinuxPlayer; }
        }

        /// <summary>Switches at the end of the frame.</summary>
        public static void LoadLevel(string name)
        {
            Engine.Print("load level: " + name);
            Engine.RequestScene(name);
        }

        public static void Quit()
        {
            Engine.Print("quit");
            Engine.QuitRequested = true;
        }
    }

    public static class Screen
    {
        public static int width
        {
            // Fixed at 1280 by 720, not the real display.
            get { return 1280; }
        }

        public static int height
        {
            get { return 720; }
        }
    }

    public static class Time
    {
        public static float deltaTime
        {
            // The fixed Engine step, not measured frame time as in Unity.
            get { return Engine.DeltaTime; }
        }
    }

    public static class Input
    {
        public static Vector3 mousePosition
        {
            get { return Engine.MousePosition; }
        }

        /// <summary>True during the one frame after the key went down.</summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.keysDown.Contains(key);
        }
    }

    /// <summary>Kept in a text file, a "key\ttype\tvalue" line each, so progress survives a restart.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(Engine.PrefsPath))
                    {
                        foreach (string line in File.ReadAllLines(Engine.PrefsPath))
                        {
                            string[] parts = line.Split('\t', 2);
                            values[parts[0]] = parts[1];
                        }
                    }
                }
                return values;
            }
        }

        internal static void reload()
        {
            values = null;
        }

        static string Get(string key, string type)
        {
            string value;
            return Values.TryGetValue(key, out value) && value.StartsWith(type + "\t") ? value.Substring(type.Length + 1) : null;
        }

        static void Set(string key, string type, string value)
        {
            Values[key] = type + "\t" + value;
            // The whole file is rewritten on each Set, where Unity writes on Save or quit.
            File.WriteAllLines(Engine.PrefsPath, Values.Select(p => p.Key + "\t" + p.Value));
        }

        public static void DeleteAll()
        {
            Values.Clear();
            File.Delete(Engine.PrefsPath);
        }

        public static string GetString(string key, string defaultValue)
        {
            return Get(key, "string") ?? defaultValue;
        }

        public static int GetInt(string key, int defaultValue)
        {
            string v = Get(key, "int");
            return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
        }

        public static void SetInt(string key, int value)
        {
            Set(key, "int", value.ToString(CultureInfo.InvariantCulture));
        }

        public static float GetFloat(string key, float defaultValue)
        {
            string v = Get(key, "float");
            return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture);
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, "float", value.ToString("R", CultureInfo.InvariantCulture));
        }
    }

    /// <summary>Reads a local file, with or without file://.</summary>
    public class WWW
    {
        public WWW(string url)
        {
            string path = url.StartsWith("file://") ? url.Substring("file://".Length) : url;
            // Read at once, so isDone is always true. A missing file gives empty bytes with no
            // error, unlike Unity's download.
            bytes = File.Exists(path) ? File.ReadAllBytes(path) : new byte[0];
        }

        public bool isDone
        {
            get { return true; }
        }

        public byte[] bytes { get; private set; }

        public void Dispose()
        {
            bytes = null;
        }
    }

    /// <summary>Its own plain format: a text line per clip, "name length"; other data is no bundle.</summary>
    public class AssetBundle : Object
    {
        readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            AssetBundle bundle = new AssetBundle();
            foreach (string line in Encoding.UTF8.GetString(binary).Split('\n', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = line.Trim().Split(' ');
                float length;
                if (parts.Length != 2 || !float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out length))
                {
                    return null;
                }
                bundle.assets[parts[0]] = AudioClip.Create(parts[0], (int)(length * 44100), 1, 44100, false);
            }
            return bundle.assets.Count == 0 ? null : bundle;
        }

        public Object LoadAsset(string name)
        {
            Object asset;
            return assets.TryGetValue(name, out asset) ? asset : null;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            // The flag is ignored. Unity, given true, also destroys objects already loaded from
            // the bundle.
            assets.Clear();
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Does nothing and returns no AsyncOperation, unlike Unity.
        /// </summary>
        public static void UnloadUnusedAssets()
        {
        }
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
            Engine.Print("vibrate");
        }
    }
}
