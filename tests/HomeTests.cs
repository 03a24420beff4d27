/*
 * Checks the home screen from a fresh start. It covers the intro video on the first visit only,
 * the two start buttons leading to the map and sound settings read back from saved preferences. It
 * also covers the quit prompt, the back key, and the buttons, sound switches and icon size set
 * through typed ad commands. Each test begins with Game.Start. It reads the outcome from the
 * captured log, the current scene, objects found by path and the audio sources.
 */
using Stubs;
using UnityEngine;
using Xunit;

public class HomeTests
{
    [Fact]
    public void TheVideoPlaysOnTheFirstVisitOnlyThenHomeIsSetUp()
    {
        Game.Start();
        Game.Play("wait 2");
        Assert.True(Game.Said("video: play htt.mp4"));
        Assert.Null(Game.Find("video(Clone)"));
        Assert.True(Game.Audio.m_AudioBG.isPlaying);
        Assert.Equal("BGHome", Game.Audio.m_AudioBG.clip.name);
        Assert.Equal("1", Game.Audio.m_AudioEffect.clip.name);
        // Both buttons are absent until ad commands arrive. TheAdButtonsSendTheirRequests clicks
        // them after sending such commands.
        Assert.Null(Game.Find("HTT_Home/buttonIcon"));
        Assert.Null(Game.Find("HTT_Home/buttonOma"));
        Assert.NotEqual(1f, Game.Find("HTT_Home/buttonStart").transform.localScale.x);
        Game.Play("click HTT_Home/buttonStart", "wait 0.5", "click PanelMap/buttonBack", "wait 1");
        Assert.Equal("home", Engine.Scene);
        // Splitting on "scene: home" puts the text before the first entry at index 0 and the
        // output of the return visit at index 2. That return visit must load no video. The lookup
        // throws if home was entered fewer than twice.
        Assert.DoesNotContain("video: load", Game.Log.ToString().Split("scene: home")[2]);
    }

    [Fact]
    public void HomesStartButtonOpensTheMap()
    {
        Game.Start();
        Game.Play("wait 2", "click HTT_Home/buttonStart");
        // The collider is already off right after the click, while the map is still 0.5 seconds
        // away.
        Assert.False(Game.Find("HTT_Home/buttonStart").GetComponent<BoxCollider>().enabled);
        Game.Play("wait 0.5");
        Assert.Equal("map", Engine.Scene);
    }

    [Fact]
    public void PanelHomesStartFallsThenOpensTheMapWithTheSavedSoundSettings()
    {
        Game.Start();
        // The first Start fixes Engine.PrefsPath. The file then holds one tab-separated line of
        // key, type and value, and keepPrefs stops the second Start from deleting it.
        System.IO.File.WriteAllText(Engine.PrefsPath, "bgSound\tstring\tfalse\n");
        Game.Start(keepPrefs: true);
        Game.Play("wait 2");
        Assert.False(Exchange.isBGSound);
        Assert.False(Game.Audio.m_AudioBG.isPlaying);
        Game.Play("click PanelHome/buttonStart", "wait 1");
        Assert.Equal("home", Engine.Scene);
        // One second after the press the app is still on home and shows the daodi animation. The
        // map opens one second later.
        Assert.True(Game.Said("animation: daodi"));
        Assert.True(Game.Find("PanelHome/mouse").activeSelf);
        Assert.Null(Game.Find("PanelHome/face"));
        Game.Play("wait 1");
        Assert.Equal("map", Engine.Scene);
    }

    [Fact]
    public void TheQuitPromptClosesOrEndsTheApp()
    {
        Game.Start();
        Game.Play("wait 2", "key Escape");
        Assert.Equal("tuichu", Game.Find("PanelExit(Clone)/title").GetComponent<tk2dSprite>().CurrentSprite.name);
        // Rest reminders are held back while the prompt is open and allowed again once it closes.
        Assert.False(ADControl.getInstance().IsCanShowRest);
        Game.Play("click PanelExit(Clone)/close");
        Assert.Null(Game.Find("PanelExit(Clone)"));
        Assert.True(ADControl.getInstance().IsCanShowRest);
        // The home quit button opens the same prompt, and the prompt's quit button asks the engine
        // to end the app.
        Game.Play("click PanelHome/buttonQuit", "click PanelExit(Clone)/quit");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void TheAdButtonsSendTheirRequests()
    {
        Game.Start();
        Game.Play("wait 2", "ad button leftTop 1", "ad button rightTop 1", "ad button rightBottom 1", "ad icon 194 194");
        Game.Play("click HTT_Home/buttonParent", "click HTT_Home/buttonOma", "click HTT_Home/buttonApps", "click HTT_Home/buttonIcon");
        Assert.True(Game.Said("ad: ShowParentsCenter"));
        Assert.True(Game.Said("ad: ShowGameCenter"));
        Assert.True(Game.Said("ad: ShowGameRecommend"));
        Assert.True(Game.Said("ad: ShowIconAD"));
    }

    [Fact]
    public void TheAdServicesCallsSetButtonsSoundAndIcon()
    {
        Game.Start();
        Game.Play("wait 2", "ad button rightTop 0", "ad button leftBottom 198");
        Assert.Null(Game.Find("HTT_Home/buttonOma"));
        Assert.Equal(0.5f, Game.Find("HTT_Home/buttonIcon/sprite").transform.localScale.x);
        Game.Play("ad button effect 0", "ad button bg 0");
        Assert.False(Exchange.isEffect);
        Assert.False(Game.Audio.m_AudioBG.isPlaying);
        Assert.Null(Game.Audio.m_AudioEffect.clip);
        Game.Play("ad button effect 1", "ad button bg 1");
        Assert.True(Exchange.isEffect);
        Assert.True(Game.Audio.m_AudioBG.isPlaying);
        // A second Start inside the same test resets the app before the icon checks.
        Game.Start();
        Game.Play("wait 2", "ad icon 194 388");
        // A 194 by 388 icon gives the sprite a scale of (0.5, 0.25), with each side scaled on its
        // own.
        Assert.Equal(new Vector2(0.5f, 0.25f), (Vector2)Game.Find("HTT_Home/buttonIcon/sprite").transform.localScale);
        Game.Play("ad minigame success");
        // After the minigame success command the key receiver is cleared and the effect clip is
        // empty. The later 97 by 97 icon command and Escape then leave the scale at 0.5 and open
        // no prompt.
        Assert.Null(keyMonitor.getInstance().CurrentReceiver);
        Assert.Null(Game.Audio.m_AudioEffect.clip);
        Game.Play("ad icon 97 97", "key Escape");
        Assert.Equal(0.5f, Game.Find("HTT_Home/buttonIcon/sprite").transform.localScale.x);
        Assert.Null(Game.Find("PanelExit(Clone)"));
    }

    [Fact]
    public void TheBackKeyReachesTheCurrentScreenOnlyWhileUnlocked()
    {
        Game.Start();
        Game.Play("wait 2");
        // While the app is locked, even Escape opens no prompt. Once unlocked, key A opens the
        // prompt and Escape closes it again without quitting.
        LockScreen.getInstance().lockAll();
        Game.Play("key Escape");
        Assert.Null(Game.Find("PanelExit(Clone)"));
        LockScreen.getInstance().unlockAll();
        Game.Play("key A");
        Assert.NotNull(Game.Find("PanelExit(Clone)"));
        Game.Play("key Escape");
        Assert.Null(Game.Find("PanelExit(Clone)"));
        Assert.False(Engine.QuitRequested);
    }

    [Fact]
    public void LuaCanVibrate()
    {
        Game.Start();
        Game.Play("vibrate");
        Assert.True(Game.Said("vibrate"));
    }
}
