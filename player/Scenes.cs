// Builds each scene (loading, home, map, game) and its prefabs the way the scene files would:
// objects, components, inspector values, placeholder art and clips. No game logic lives here.
using System.Collections.Generic;
using System.Linq;
using Stubs;
using UnityEngine;

/// <summary>
/// Each builder is registered under a scene name and creates that scene's objects. Prefabs made
/// inside a builder are handed to the scripts that instantiate them.
/// </summary>
public static class Scenes
{
    /// <summary>The XOR key of the sound bundle, kept on the tag of the loading scene's go.</summary>
    public static string SoundKey = "knaSoundKey";
    /// <summary>
    /// Player.Boot sets this before the loading scene is loaded, and Loading copies it into
    /// AndroidUnityInteraction.isDeleteData.
    /// </summary>
    public static bool DeleteData;

    public static void Register()
    {
        Engine.AddScene("loading", Loading);
        Engine.AddScene("home", Home);
        Engine.AddScene("map", Map);
        Engine.AddScene("game", Game);
    }

    /// <summary>
    /// The parent is set before the local values, so x, y and scale are relative to it, or world
    /// values when there is no parent. Scale applies to x and y; z stays 1.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, float x = 0f, float y = 0f, float scale = 1f)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, 0f);
        go.transform.localScale = new Vector3(scale, scale, 1f);
        return go;
    }

    /// <summary>
    /// Every sprite made here gets a MeshRenderer, which Show checks to report an object as hidden.
    /// The collection is set before SetSprite, which names one of its sprites.
    /// </summary>
    static tk2dSprite Sprite(GameObject go, string sprite)
    {
        go.AddComponent<MeshRenderer>();
        tk2dSprite s = go.AddComponent<tk2dSprite>();
        s.Collection = Art.Collection;
        s.SetSprite(sprite);
        return s;
    }

    static GameObject Backdrop(string name, Transform parent)
    {
        GameObject bg = Make(name, parent);
        Sprite(bg, "bg");
        return bg;
    }

    /// <summary>
    /// DefaultClipId is the clip's index in Art.Clips. kna1 to kna23 are 0 to 22, so stand is 23
    /// and button is 25; a name not in the library gives -1.
    /// </summary>
    static tk2dSpriteAnimator Animator(GameObject go, string defaultClip)
    {
        tk2dSpriteAnimator a = go.AddComponent<tk2dSpriteAnimator>();
        a.Library = Art.Clips;
        a.DefaultClipId = System.Array.FindIndex(Art.Clips.clips, c => c.name == defaultClip);
        return a;
    }

    /// <summary>A tk2dUIItem sending its click (or down and up) messages to the target.</summary>
    static GameObject Button(string name, Transform parent, float x, float y, GameObject target, string click, string down = "", string up = "")
    {
        GameObject go = Make(name, parent, x, y);
        Sprite(go, "button");
        tk2dUIItem item = go.AddComponent<tk2dUIItem>();
        item.sendMessageTarget = target;
        item.SendMessageOnClickMethodName = click;
        item.SendMessageOnDownMethodName = down;
        item.SendMessageOnUpMethodName = up;
        return go;
    }

    /// <summary>
    /// Camera.main looks for the MainCamera tag, and Player.OnScreen projects through Camera.main,
    /// so every scene builder makes this camera first.
    /// </summary>
    static void MainCamera()
    {
        GameObject cam = Make("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
    }

    static AudioClip Clip(string name, float seconds)
    {
        // The clip is mono at 44100 Hz with seconds times 44100 samples, so 0.5 s gives 22050
        // samples and 20 s gives 882000.
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }

    static void Loading()
    {
        MainCamera();
        GameObject audio = Make("audio");
        audio.tag = "audio";
        ItselfAudio itself = audio.AddComponent<ItselfAudio>();
        audio.AddComponent<AudioListener>();
        itself.m_AudioBG = audio.AddComponent<AudioSource>();
        itself.m_AudioBG.loop = true;
        itself.m_AudioEffect = audio.AddComponent<AudioSource>();
        // Every public field of ItselfAudio whose name starts with ac gets a clip named after the
        // rest of its name. Fields starting with acBG, and the acLvdai field, get 20 seconds; the
        // rest get half a second.
        foreach (System.Reflection.FieldInfo f in typeof(ItselfAudio).GetFields().Where(f => f.Name.StartsWith("ac")))
        {
            f.SetValue(itself, Clip(f.Name.Substring(2), f.Name.StartsWith("acBG") || f.Name == "acLvdai" ? 20f : 0.5f));
        }
        // The two arrays get 11 and 23 slots, and every slot stays null.
        itself.effects = new AudioClip[11];
        itself.animals = new AudioClip[23];
        Make("keyMonitor").AddComponent<ItselfKeyMonitor>();
        Make("messengerHelper").AddComponent<MessengerHelper>();
        // The key travels as the tag of this object: AndroidUnityInteraction is given the object
        // itself, not the string.
        GameObject key = Make("go");
        key.tag = SoundKey;
        AndroidUnityInteraction interaction = Make("AndroidUnityInteraction").AddComponent<AndroidUnityInteraction>();
        interaction.go = key;
        interaction.isDeleteData = DeleteData;
    }

    /// <summary>The quit, back and rest prompt.</summary>
    static GameObject PanelExitPrefab()
    {
        // Each scene that shows the prompt calls this and gets its own prefab. buttonClose sends
        // onClose and quit sends onQuit to the PanelExit on the root.
        GameObject root = Make("PanelExit");
        PanelExit exit = root.AddComponent<PanelExit>();
        Backdrop("bg", root.transform);
        // tuichu is only the first sprite: initDelegate swaps in the sprite named by its type, and
        // tuichu, fanhui and xiuxi are all defined in Art.
        exit.title = Sprite(Make("title", root.transform, 0f, 1f), "tuichu");
        exit.buttonClose = Button("close", root.transform, -1.5f, -1f, root, "onClose");
        Button("quit", root.transform, 1.5f, -1f, root, "onQuit");
        return Engine.Prefab(root);
    }

    static void Home()
    {
        MainCamera();
        GameObject home = Make("HTT_Home");
        HTT_Home script = home.AddComponent<HTT_Home>();
        // HTT_Home and the PanelHome root below share one exit prefab. Both also have a child
        // named buttonStart, so typed commands tell them apart by path, as HTT_Home/buttonStart.
        script.panelExitInstantiate = PanelExitPrefab();
        script.bg = Backdrop("bg", home.transform);
        script.buttonStart = Button("buttonStart", home.transform, 0f, -2f, home, "onStart");
        script.buttonStart.AddComponent<BoxCollider>();
        GameObject video = Make("video");
        video.AddComponent<MeshRenderer>();
        video.AddComponent<MediaPlayerCtrl>();
        script.videoControlInstantiate = Engine.Prefab(video);
        script.buttonIcon = Button("buttonIcon", home.transform, -5.5f, -3f, home, "showIconAD");
        // This child SpriteRenderer starts with no sprite, so Show prints no icon size for it
        // until one is set.
        Make("sprite", script.buttonIcon.transform).AddComponent<SpriteRenderer>();
        script.buttonParent = Button("buttonParent", home.transform, -5.5f, 3f, home, "showParentsCenter");
        script.buttonOma = Button("buttonOma", home.transform, 5.5f, 3f, home, "showGameCenter");
        script.buttonApps = Button("buttonApps", home.transform, 5.5f, -3f, home, "showGameRecommend");

        GameObject panel = Make("PanelHome");
        PanelHome ph = panel.AddComponent<PanelHome>();
        ph.panelExitInstantiate = script.panelExitInstantiate;
        ph.ban = Make("ban", panel.transform, 0f, 1.5f);
        ph.ban.AddComponent<MeshRenderer>();
        ph.dot = Make("dot", panel.transform, 0f, 2.5f);
        ph.mouse = Make("mouse", panel.transform, 0f, 0.5f);
        // mouse starts inactive. The animal draws at sorting order 5, and the animal and
        // buttonAnimation animators start on the stand and button clips.
        ph.mouse.SetActive(false);
        ph.face = Make("face", panel.transform, 0f, 0.5f);
        GameObject animal = Make("animal", panel.transform, -3f, -0.5f);
        Sprite(animal, "stand").SortingOrder = 5;
        ph.animal = Animator(animal, "stand");
        GameObject button = Make("buttonAnimation", panel.transform, 3f, -0.5f);
        Sprite(button, "button");
        ph.button = Animator(button, "button");
        Button("buttonStart", panel.transform, 3f, -2f, panel, "onStart");
        Button("buttonQuit", panel.transform, -5.5f, 0f, panel, "onQuit");
    }

    static void Map()
    {
        MainCamera();
        GameObject map = Make("PanelMap");
        PanelMap script = map.AddComponent<PanelMap>();
        script.panelExitInstantiate = PanelExitPrefab();
        GameObject loading = Make("PanelLoading");
        loading.AddComponent<PanelLoading>();
        Sprite(loading, "cover");
        script.panelLoadingInstantiate = Engine.Prefab(loading);
        script.bg = Backdrop("bg", map.transform);
        script.buttonBack = Button("buttonBack", map.transform, -5.8f, 3f, map, "onButtonBack");
        script.panelScroll = Make("panelScroll", map.transform);
        // The tk2dUIItem on panelScroll is the scroll area's background item, and content is the
        // container that scrolls.
        tk2dUIItem background = script.panelScroll.AddComponent<tk2dUIItem>();
        tk2dUIScrollableArea area = script.panelScroll.AddComponent<tk2dUIScrollableArea>();
        area.backgroundUIItem = background;
        script.content = Make("content", script.panelScroll.transform);
        area.contentContainer = script.content;
        // The 23 hooks are all made at content's origin, and each gets the sprite knaN for its
        // number. Every hook sends onClickAn to PanelMap.
        for (int i = 1; i <= 23; i++)
        {
            Button("hook" + i, script.content.transform, 0f, 0f, map, "onClickAn").GetComponent<tk2dSprite>().SetSprite("kna" + i);
        }
    }

    /// <summary>
    /// Each slot name is also the name of an AnimalPiece field, set by reflection below. A slot's
    /// part is the text before its underscore, and positions are local to the animal's root.
    /// </summary>
    static readonly (string slot, float x, float y)[] Slots =
    {
        ("face", 0f, 1.2f), ("body", 0f, 0f), ("ear_left", -0.6f, 2f), ("ear_right", 0.6f, 2f), ("hand_left", -1.1f, 0.2f),
        ("hand_right", 1.1f, 0.2f), ("leg_left", -0.5f, -1.2f), ("leg_right", 0.5f, -1.2f), ("tail", 1.4f, -0.8f)
    };

    /// <summary>An animal's outline: a slot sprite for each part it has, its line and its animation.</summary>
    static GameObject AnimalPrefab(int n)
    {
        GameObject root = Make("kna" + n);
        AnimalPiece piece = root.AddComponent<AnimalPiece>();
        foreach (var s in Slots)
        {
            string part = s.slot.Split('_')[0];
            if (Art.Has(n, part))
            {
                // A paired slot uses one shared sprite on even levels, where Split is false. For
                // kna2, both ear slots show kna2_ear and the right one is mirrored; kna1 gets
                // kna1_ear_left and kna1_ear_right.
                bool oneSprite = s.slot.Contains('_') && !Art.Split(n);
                tk2dSprite sprite = Sprite(Make(s.slot, root.transform, s.x, s.y), "kna" + n + "_" + (oneSprite ? part : s.slot));
                if (oneSprite && s.slot.EndsWith("_right"))
                {
                    // Setting x to -1 outright works as a flip only because Make left the scale at
                    // 1.
                    sprite.transform.localScale = new Vector3(-1f, 1f, 1f);
                }
                typeof(AnimalPiece).GetField(s.slot).SetValue(piece, sprite);
            }
        }
        // The line and the animated whole animal are children built hidden. The an child plays the
        // clip named after the animal, which Art.Clips defines for 1 to 23.
        piece.line = Sprite(Make("line", root.transform), "line");
        piece.line.gameObject.SetActive(false);
        piece.an = Make("an", root.transform);
        Sprite(piece.an, "kna" + n);
        Animator(piece.an, "kna" + n);
        piece.an.SetActive(false);
        return Engine.Prefab(root);
    }

    static GameObject ResultPrefab()
    {
        GameObject root = Make("PanelResult");
        PanelResult result = root.AddComponent<PanelResult>();
        result.panelExitInstantiate = PanelExitPrefab();
        result.bg = Backdrop("bg", root.transform);
        result.down = Make("down", root.transform, 0f, -0.5f, 0.8f);
        result.content = Make("content", result.down.transform);
        result.ans = new GameObject[23];
        for (int i = 0; i < 23; i++)
        {
            // Slots sit eight to a row, 1.3 apart, with rows 1.5 apart, using integer division.
            // For i = 9 the column is 1 and the row is 1, so x = -3.25 and y = 0; the last row
            // holds 7 slots.
            result.ans[i] = Make("ans" + (i + 1), result.content.transform, -4.55f + i % 8 * 1.3f, 1.5f - i / 8 * 1.5f, 0.4f);
            Sprite(result.ans[i], "slot");
        }
        GameObject an = Make("an");
        Sprite(an, "kna1");
        Animator(an, "kna1");
        result.AnInstantiate = Engine.Prefab(an);
        GameObject star = Make("star");
        Sprite(star, "star");
        result.txInstantiate = Engine.Prefab(star);
        result.up = Make("up", root.transform, 0f, 3f);
        // back, retry and next sit in the up row and send their messages to PanelResult.
        Button("back", result.up.transform, -5.5f, 0f, root, "onButtonBack");
        Button("retry", result.up.transform, 4f, 0f, root, "onButtonRetry");
        Button("next", result.up.transform, 5.5f, 0f, root, "onButtonNext");
        return Engine.Prefab(root);
    }

    static void Game()
    {
        MainCamera();
        GameObject game = Make("PanelGame");
        PanelGame script = game.AddComponent<PanelGame>();
        script.panelExitInstantiate = PanelExitPrefab();
        script.bg = Backdrop("bg", game.transform);
        Backdrop("bg2", game.transform);
        script.animalPos = Make("animalPos", game.transform, 0.5f, 0.6f);
        // Element i is the outline prefab of animal i + 1, from kna1 to kna23.
        script.animalPiece = Enumerable.Range(1, 23).Select(AnimalPrefab).ToArray();
        Button("buttonBack", game.transform, -5.8f, 3f, game, "onButtonBack");
        script.panelResultInstantiate = ResultPrefab();

        script.panelDown = Make("panelDown");
        PanelDown down = script.panelDown.AddComponent<PanelDown>();
        down.animalPos = script.animalPos;
        down.content = Make("content", script.panelDown.transform, 0f, -2.9f);
        down.buttons = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            // x = -3.75 + 1.5 i spaces the six buttons evenly from -3.75 to 3.75. With no click
            // name, down and up are their only messages.
            down.buttons[i] = Button("button" + (i + 1), down.content.transform, -3.75f + 1.5f * i, 0f, script.panelDown, "", "onButtonDown", "onButtonUp");
            Sprite(Make("pic", down.buttons[i].transform), "kna1_face");
        }
        GameObject item = Make("item");
        // Sorting order 30 is the highest set in these scenes. The sprite is one of the ' 1' names
        // Art adds for every part sprite.
        Sprite(item, "kna1_face 1").SortingOrder = 30;
        down.itemInstantiate = Engine.Prefab(item);

        script.panelUp = Make("panelUp");
        PanelUp up = script.panelUp.AddComponent<PanelUp>();
        up.banLeft = Make("banLeft", script.panelUp.transform, -5.76f, 2.8f);
        Sprite(Make("wheel1", up.banLeft.transform, -1.5f, 0.5f), "wheel");
        Sprite(Make("wheel2", up.banLeft.transform, -1.5f, -5f), "wheel");
        for (int i = 1; i <= 6; i++)
        {
            GameObject slot = Make("item" + i, up.banLeft.transform);
            Sprite(slot, "button");
            // These six slots carry a tk2dButton rather than a tk2dUIItem, so the player can only
            // click them. All six are made at banLeft's origin.
            slot.AddComponent<tk2dButton>();
            Sprite(Make("pic", slot.transform), "htt_sample_face");
        }
        Button("buttonShow", script.panelUp.transform, -6f, -3f, script.panelUp, "onShow");
        up.banRight = Make("banRight", script.panelUp.transform, 5.2f, 2.2f);
        Sprite(Make("model", up.banRight.transform), "kna1");
    }
}

/// <summary>Placeholder art: one sprite collection and one animation library for every scene.</summary>
public static class Art
{
    /// <summary>
    /// These are the base names used by Has, by the htt_sample sprites and by each animal's part
    /// sprites.
    /// </summary>
    public static readonly string[] Parts = { "face", "body", "ear", "hand", "leg", "tail" };
    public static readonly tk2dSpriteCollectionData Collection = new tk2dSpriteCollectionData();
    public static readonly tk2dSpriteAnimation Clips = new tk2dSpriteAnimation();

    /// <summary>Which animals have which part: every part is shared by enough others for the picker.</summary>
    public static bool Has(int n, string part)
    {
        // For level 3, body, ear (3 % 3 = 0) and tail (odd) are missing while hand and leg are
        // present, so it has face, hand and leg. Any name other than the five listed is treated as
        // tail.
        switch (part)
        {
            case "face": return true;
            case "body": return n != 3 && n != 14;
            case "ear": return n % 3 != 0;
            case "hand": return n % 4 != 1;
            case "leg": return n % 5 != 2;
            default: return n % 2 == 0;
        }
    }

    /// <summary>Paired parts are drawn as _left and _right sprites on odd levels, as one sprite on even ones.</summary>
    public static bool Split(int n)
    {
        return n % 2 == 1;
    }

    /// <summary>
    /// C# runs this before Art is first used, so Scenes.Sprite finds the definitions when it reads
    /// Collection.
    /// </summary>
    static Art()
    {
        Dictionary<string, Vector2> sizes = new Dictionary<string, Vector2>
        {
            { "face", new Vector2(1.6f, 1.4f) }, { "body", new Vector2(2f, 2f) }, { "ear", new Vector2(0.6f, 0.8f) },
            { "hand", new Vector2(0.7f, 0.6f) }, { "leg", new Vector2(0.6f, 0.9f) }, { "tail", new Vector2(1f, 0.5f) }
        };
        List<tk2dSpriteDefinition> defs = new List<tk2dSpriteDefinition>();
        void Add(string name, Vector2 size) => defs.Add(new tk2dSpriteDefinition { name = name, size = size });
        foreach (string name in new[] { "bg", "button", "cover", "line", "slot", "star", "wheel", "stand", "daodi", "tuichu", "fanhui", "xiuxi" })
        {
            Add(name, new Vector2(1f, 1f));
        }
        foreach (string part in Parts)
        {
            Add("htt_sample_" + part, new Vector2(0.8f, 0.8f));
        }
        for (int n = 1; n <= 23; n++)
        {
            Add("kna" + n, new Vector2(3f, 3f));
            foreach (string part in Parts.Where(p => Has(n, p)))
            {
                bool paired = part == "ear" || part == "hand" || part == "leg";
                // Each present part gives one name, or a left and a right name for ear, hand and
                // leg on odd levels. Level 1 thus has face, body, ear_left, ear_right, leg_left
                // and leg_right.
                foreach (string name in paired && Split(n) ? new[] { part + "_left", part + "_right" } : new[] { part })
                {
                    Add("kna" + n + "_" + name, sizes[part]);
                    // Every part sprite also gets a twin of the same size with ' 1' added to its
                    // name.
                    Add("kna" + n + "_" + name + " 1", sizes[part]);
                }
            }
        }
        Collection.spriteDefinitions = defs.ToArray();
        // The clips are kna1 to kna23, then stand, daodi and button. Each has one frame showing
        // the sprite of the same name, and the lists above define all of them.
        Clips.clips = Enumerable.Range(1, 23).Select(n => "kna" + n).Concat(new[] { "stand", "daodi", "button" })
            .Select(name => new tk2dSpriteAnimationClip { name = name, frames = new[] { name } }).ToArray();
    }
}
