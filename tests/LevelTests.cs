/*
 * Plays through the map and the levels. It covers the map's hook layout, scrolling and the scroll
 * position kept on return, and a level's outline, categories and picker. It also covers dragging
 * pieces onto slots, completion with its result panel and saved record, and the back and rest
 * prompts. The last group covers the level's sounds and their switch, listener cleanup across
 * scene changes and the picker's contents for all 23 levels. Most tests reach a level with
 * Game.ToLevel and fill it with Game.Complete. They then check positions, sprite names, scene
 * names and the captured log.
 */
using System;
using System.Linq;
using Stubs;
using UnityEngine;
using Xunit;

public class LevelTests
{
    [Fact]
    public void TheMapLaysOutHooksRestoresItsScrollAndOpensTheChosenLevel()
    {
        Game.ToMap();
        // Positions are compared to three decimal places. The hooks stand 3.3 units apart, and
        // hook22 carries a further -0.2 offset: -3.47 + 3.3 × 21 - 0.2 = 65.63, with y at 0.74.
        Assert.Equal(-3.47f, Game.Find("PanelMap/panelScroll/content/hook1").transform.localPosition.x, 3);
        Assert.Equal(new Vector2(-3.47f + 3.3f * 21 - 0.2f, 0.74f), (Vector2)Game.Find("PanelMap/panelScroll/content/hook22").transform.localPosition);
        // Pressing the scroll area and moving the pointer to screen x 40 drags the content left,
        // past -5 units.
        Game.Play("down PanelMap/panelScroll", "mouse 40 360", "wait 0.1", "up PanelMap/panelScroll");
        float scrolled = Game.Find("PanelMap/panelScroll/content").transform.localPosition.x;
        Assert.True(scrolled < -5f);
        // The level's sound and the loading panel appear at once while the map is still current.
        // The game scene follows within 0.5 seconds.
        Game.Play("click PanelMap/panelScroll/content/hook7");
        Assert.Equal("item7", Game.Audio.m_AudioEffect.clip.name);
        Assert.NotNull(Game.Find("PanelLoading(Clone)"));
        Assert.Equal("map", Engine.Scene);
        Game.Play("wait 0.5");
        Assert.Equal("game", Engine.Scene);
        Assert.Equal(7, Exchange.levelNum);
        Assert.NotNull(Game.Find("kna7(Clone)"));
        Game.Play("key Escape", "click PanelExit(Clone)/quit", "wait 0.1");
        // This checks exact equality: leaving the level through the prompt brings back the map
        // with the content where the drag left it.
        Assert.Equal(scrolled, Game.Find("PanelMap/panelScroll/content").transform.localPosition.x);
        Game.Play("click PanelMap/buttonBack", "wait 0.1");
        Assert.Equal("home", Engine.Scene);
    }

    [Fact]
    public void ALevelShowsItsOutlineLinePickerCategoriesAndModel()
    {
        Game.ToLevel(5);
        Game.Play("wait 0.5");
        Assert.Equal(Game.Find("PanelGame/animalPos").transform.position, Game.Find("kna5(Clone)").transform.position);
        Assert.Equal(Color.red, Game.Find("kna5(Clone)/line").GetComponent<tk2dSprite>().color);
        Assert.False(Game.Find("kna5(Clone)/face").GetComponent<Renderer>().enabled);
        // Assert.Single with a value counts matches, so exactly one of the six buttons shows
        // kna5_face, and the next line requires all six names to differ.
        Assert.Single(Game.Picker(), "kna5_face");
        Assert.Equal(6, Game.Picker().Distinct().Count());
        Assert.NotNull(Game.Find("panelUp/banLeft/leg"));
        Assert.Null(Game.Find("panelUp/banLeft/hand"));
        Assert.Null(Game.Find("panelUp/banLeft/item5"));
        Assert.Equal("kna5", Game.Find("panelUp/banRight/model").GetComponent<tk2dSprite>().CurrentSprite.name);
        Assert.Equal(0.8f, Game.Find("panelUp/banRight/model").GetComponent<tk2dSprite>().scale.x);
    }

    [Fact]
    public void ACategoryRefillsThePickerAndTheToggleSlidesTheBar()
    {
        Game.ToLevel(4);
        Game.Play("click panelUp/banLeft/ear");
        Assert.Equal("m3", Game.Audio.m_AudioEffect.clip.name);
        // The left and right suffixes are stripped first, so kna4_ear_left still passes as an ear
        // piece.
        Assert.All(Game.Picker(), name => Assert.EndsWith("_ear", name.Replace("_left", "").Replace("_right", "")));
        Assert.NotNull(Game.Button("kna4_ear"));
        // The right ear is offered twice, once plain and once mirrored.
        Assert.NotNull(Game.Button("kna4_ear", true));
        Game.Play("click panelUp/buttonShow", "wait 0.2");
        // By 0.2 seconds into the slide wheel1 has turned, and after a further second the bar
        // rests at -2.63.
        Assert.NotEqual(0f, Game.Find("panelUp/banLeft/wheel1").transform.localEulerAngles.z);
        Game.Play("wait 1");
        Assert.Equal(-2.63f, Game.Find("panelUp/banLeft").transform.localPosition.x, 3);
        Game.Play("click panelUp/buttonShow", "wait 1");
        Assert.Equal(-5.76f, Game.Find("panelUp/banLeft").transform.localPosition.x, 3);
        // Two presses 0.05 seconds apart both count. The bar opens and closes again, so it ends
        // where it started at -5.76 rather than at -2.63.
        Game.Play("click panelUp/buttonShow", "wait 0.05", "click panelUp/buttonShow", "wait 1");
        Assert.Equal(-5.76f, Game.Find("panelUp/banLeft").transform.localPosition.x, 3);
    }

    [Fact]
    public void APieceFollowsThePointerAndSnapsOntoItsSlotWithinReach()
    {
        Game.ToLevel(4);
        string face = Game.Button("kna4_face");
        Game.Play("down " + face, "mouse 200 200", "wait 0.1");
        Vector3 pointer = Camera.main.ScreenToWorldPoint(new Vector3(200, 200, 0));
        // While held, the piece's y follows the pointer, converted to world units by the stub
        // camera.
        Assert.Equal(pointer.y, Game.Find("kna4_face").transform.position.y, 3);
        Game.Play("mouse kna4(Clone)/face", "up " + face, "wait 0.3");
        Game.Near(Game.Find("kna4(Clone)/face").transform.position, Game.Find("kna4_face").transform.position);
        Assert.True(Game.Said("sound: Right"));
        string wrong = Game.Picker().First(p => p != "kna4_face");
        // Another animal's piece dropped on the face slot stays in the scene, and the placed
        // kna4_face is removed.
        Game.Drop(Game.Button(wrong), "kna4(Clone)/face");
        Assert.NotNull(Game.Find(wrong));
        Assert.Null(Game.Find("kna4_face"));
        // A piece let go far from any slot, at screen (640, 700), is not left in the scene.
        Game.Play("down " + face, "mouse 640 700", "up " + face, "wait 0.3");
        Assert.Null(Game.Find("kna4_face"));
        Game.Play("click panelUp/banLeft/ear");
        string ear = Game.Button("kna4_ear", true);
        Game.Play("down " + ear, "mouse 200 200", "wait 0.1");
        Transform piece = Game.Find("kna4_ear_right").transform;
        // This ear piece is held a third of its width to the left of the pointer. For example, a
        // piece 1.2 units wide sits at pointer.x - 0.4.
        Assert.Equal(pointer.x - piece.GetComponent<Renderer>().bounds.size.x / 3, piece.position.x, 3);
        Game.Play("mouse kna4(Clone)/ear_right", "up " + ear, "wait 0.3");
        Game.Near(Game.Find("kna4(Clone)/ear_right").transform.position, Game.Find("kna4_ear_right").transform.position);
        Assert.True(Game.Find("kna4_ear_right").transform.localScale.x < 0);
    }

    [Fact]
    public void FillingEverySlotRightBringsTheAnimalAliveAndRecordsIt()
    {
        Game.ToLevel(3);
        // With KNA_DONE_9 already set before level 3 is completed, the result panel shows kna9
        // with its kna9 animation clip.
        PlayerPrefs.SetInt("KNA_DONE_9", 1);
        Game.Complete(3);
        Assert.True(Game.Said("sound: Success"));
        // After completion the animal is found as kna3, without (Clone), and its animator is
        // playing.
        Assert.True(Game.Find("kna3").GetComponent<tk2dSpriteAnimator>().Playing);
        Assert.Null(Game.Find("panelDown"));
        Assert.Null(Game.Find("PanelGame/bg2"));
        Assert.Equal(0f, Game.Find("PanelResult(Clone)").transform.localPosition.y);
        Assert.Equal(1, PlayerPrefs.GetInt("KNA_DONE_3", 0));
        Assert.Equal("kna9", Game.Find("PanelResult(Clone)/down/content/kna9").GetComponent<tk2dSpriteAnimator>().CurrentClip.name);
        Game.Near(Game.Find("PanelResult(Clone)/down/content/ans3").transform.position, Game.Find("kna3").transform.position);
    }

    [Fact]
    public void AnotherAnimalsPieceBlocksCompletionUntilReplaced()
    {
        Game.ToLevel(2);
        string wrong = Game.Picker().First(p => p != "kna2_face");
        Game.Drop(Game.Button(wrong), "kna2(Clone)/face");
        // Every other category is filled correctly, yet the wrong face still keeps the result
        // panel away.
        Game.Complete(2, "body", "ear", "hand", "leg", "tail");
        Assert.Null(Game.Find("PanelResult(Clone)"));
        Assert.NotNull(Game.Find(wrong));
        Game.Play("click panelUp/banLeft/face", "wait 0.3");
        string face = Game.Button("kna2_face");
        // The right face is dropped onto its slot, and then a third piece, neither right nor
        // wrong, is pressed. Within 0.3 seconds the result opens and the wrong piece is gone.
        Game.Play("down " + face, "mouse kna2(Clone)/face", "up " + face, "down " + Game.Button(Game.Picker().First(p => p != "kna2_face" && p != wrong)), "wait 0.3");
        Assert.NotNull(Game.Find("PanelResult(Clone)"));
        Assert.Null(Game.Find(wrong));
    }

    [Theory]
    [InlineData("next", "game", 1)]
    [InlineData("retry", "game", 23)]
    [InlineData("back", "map", 23)]
    public void TheResultLeadsOn(string button, string scene, int level)
    {
        // The three cases check the result buttons. Next after the last level, 23, wraps to level
        // 1. Retry stays on 23, and back goes to the map with 23 kept.
        Game.ToLevel(23);
        Game.Complete(23);
        Game.Play("click PanelResult(Clone)/up/" + button, "wait 0.1");
        Assert.Equal(scene, Engine.Scene);
        Assert.Equal(level, Exchange.levelNum);
    }

    [Fact]
    public void TheBackKeyOnTheResultOpensTheMap()
    {
        Game.ToLevel(6);
        Game.Complete(6);
        Game.Play("key Escape", "wait 0.1");
        Assert.Equal("map", Engine.Scene);
    }

    [Fact]
    public void TheBackPromptInALevelResumesOrLeavesForTheMap()
    {
        Game.ToLevel(8);
        Game.Play("key Escape");
        // Inside a level the prompt's title is fanhui, not the home screen's tuichu.
        Assert.Equal("fanhui", Game.Find("PanelExit(Clone)/title").GetComponent<tk2dSprite>().CurrentSprite.name);
        Game.Play("click PanelExit(Clone)/close");
        Assert.True(ADControl.getInstance().IsCanShowRest);
        Assert.Equal("game", Engine.Scene);
        // Six seconds after quitting, the map is current. Forget then limits the check to the next
        // six seconds, during which "sound: 4" must not play; in level 12 that sound plays 5.5
        // seconds into the level.
        Game.Play("key Escape", "click PanelExit(Clone)/quit", "wait 6");
        Assert.Equal("map", Engine.Scene);
        Game.Forget();
        Game.Play("wait 6");
        Assert.False(Game.Said("sound: 4"));
    }

    [Theory]
    [InlineData("home")]
    [InlineData("map")]
    [InlineData("game")]
    [InlineData("result")]
    public void TheRestReminderOpensOnEveryScreenAndQuitDismissesIt(string screen)
    {
        if (screen == "home")
        {
            Game.Start();
            Game.Play("wait 2");
        }
        else if (screen == "map")
        {
            Game.ToMap();
        }
        else
        {
            // Both the game case and the result case start in level 10, and the result case
            // completes it first.
            Game.ToLevel(10);
        }
        if (screen == "result")
        {
            Game.Complete(10);
        }
        Game.Play("ad rest");
        Assert.Equal("xiuxi", Game.Find("PanelExit(Clone)/title").GetComponent<tk2dSprite>().CurrentSprite.name);
        Assert.Null(Game.Find("PanelExit(Clone)/close"));
        // A second ad rest while the prompt is open, followed by quit, leaves no PanelExit(Clone)
        // and allows rest reminders again.
        Game.Play("ad rest", "click PanelExit(Clone)/quit", "wait 0.1");
        Assert.Null(Game.Find("PanelExit(Clone)"));
        Assert.True(ADControl.getInstance().IsCanShowRest);
    }

    [Fact]
    public void TheLevelPlaysItsMusicAndLaughterAndEffectsObeyTheirSwitch()
    {
        Game.ToLevel(12);
        Assert.Equal("BGGame", Game.Audio.m_AudioBG.clip.name);
        // Effects come on a timer: clip 4 by 5.5 seconds into the level, then clip 5 seven seconds
        // later.
        Game.Play("wait 5.5");
        Assert.Equal("4", Game.Audio.m_AudioEffect.clip.name);
        Game.Play("wait 7");
        Assert.Equal("5", Game.Audio.m_AudioEffect.clip.name);
        // With the effect switch off, toggling the bar, choosing a category and pressing a piece
        // log no sound line at all.
        Exchange.isEffect = false;
        Game.Forget();
        Game.Play("click panelUp/buttonShow", "click panelUp/banLeft/body", "down " + Game.Button("kna12_face"));
        Assert.DoesNotContain("sound:", Game.Log.ToString());
    }

    [Fact]
    public void ListenersAreClearedOnEverySceneChange()
    {
        Game.ToLevel(1);
        Game.Play("key Escape", "click PanelExit(Clone)/quit", "wait 0.1", "click PanelMap/panelScroll/content/hook1", "wait 0.5");
        Assert.Equal("game", Engine.Scene);
        // The level is entered twice. A single invocation per event shows that the listeners from
        // the first visit were removed; two would mean they had piled up.
        foreach (string e in new[] { "onDragDown", "onDragUp", "changeItem", "onRight", "onWrong" })
        {
            Assert.Single(Messenger.eventTable[e].GetInvocationList());
        }
    }

    [Fact]
    public void ThePickerHoldsTheRightPiecesAndFiveOthersForEveryLevelAndPart()
    {
        // There is no Game.Start here. Each level is loaded straight into the game scene by
        // setting levelNum, and then one frame runs.
        for (int n = 1; n <= 23; n++)
        {
            Exchange.levelNum = n;
            Engine.Load("game");
            Engine.Frame();
            foreach (string part in Art.Parts.Where(p => Art.Has(n, p)))
            {
                Game.Play("click panelUp/banLeft/" + part);
                string[] pieces = Game.Picker();
                Assert.All(pieces, p => Assert.Contains("_" + part, p));
                // The trailing underscore keeps kna1_ from matching kna12_ pieces.
                int right = pieces.Count(p => p.StartsWith("kna" + n + "_"));
                bool paired = part == "ear" || part == "hand" || part == "leg";
                // Ear, hand and leg have two right pieces, either left and right or plain and
                // mirrored, while other parts have one. The remaining 6 - right buttons must each
                // come from a different animal, taken as the name before the first underscore. For
                // example, level 4 ear has 2 right pieces and 4 others from 4 distinct animals.
                Assert.Equal(paired ? 2 : 1, right);
                Assert.Equal(6 - right, pieces.Where(p => !p.StartsWith("kna" + n + "_")).Select(p => p.Split('_')[0]).Distinct().Count());
            }
        }
    }
}
