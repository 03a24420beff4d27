/*
 * Exercises Game.Start against stubs: a default start reaches the home scene with named audio
 * clips filled in, a wrong key stays on loading with empty clip slots, and deleteData clears saved
 * prefs even when keepPrefs is set.
 */
using Stubs;
using UnityEngine;
using Xunit;

public class StartUpTests
{
    [Fact]
    public void TheBundleIsUnpackedWithTheKeyOnGoAndHomeOpens()
    {
        Game.Start();
        Assert.Equal("home", Engine.Scene);
        Assert.Equal("item5", Game.Audio.animals[4].name);
        // The precision argument 3 compares rounded to three decimal places.
        Assert.Equal(1.7f, Game.Audio.animals[4].length, 3);
        Assert.Equal("5", Game.Audio.effects[4].name);
        Assert.Equal("m6", Game.Audio.effects[10].name);
    }

    [Fact]
    public void AWrongKeyLeavesNoClipsAndNoHome()
    {
        Game.Start(key: "wrongKey");
        Assert.Equal("loading", Engine.Scene);
        Assert.Null(Game.Audio.animals[4]);
    }

    [Fact]
    public void TheDeleteFlagClearsSavedPrefsFirst()
    {
        Game.Start();
        PlayerPrefs.SetInt("KNA_DONE_3", 1);
        // keepPrefs alone leaves the value saved above intact.
        Game.Start(keepPrefs: true);
        Assert.Equal(1, PlayerPrefs.GetInt("KNA_DONE_3", 0));
        Game.Start(deleteData: true, keepPrefs: true);
        Assert.Equal(0, PlayerPrefs.GetInt("KNA_DONE_3", 0));
    }
}
