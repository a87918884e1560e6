/*
 * xUnit tests that drive the game the way the example host does. Each test sets the Android
 * switches, the channel and the PlayerPrefs file through environment variables, then resets the
 * engine and loads the Start scene. It then feeds semicolon-separated commands to Program.Run and
 * checks game state or the captured console text. Count measures how often a line such as an
 * Android call was printed since the start.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using GameType = ExternalAndroidController.GameType;

// Unity's world is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Every test uses the same file; Start deletes it so each test begins with no saved gold,
    /// boosters or settings.
    /// </summary>
    readonly string prefs = Path.Combine(Path.GetTempPath(), "game-tests-playerprefs.txt");
    /// <summary>
    /// xUnit creates a new instance for each test, so each test has its own writer.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    // A new start of the game, as the example starts it, with the Android side's switches.
    void Start(string ad = "1", string hb = "0")
    {
        Environment.SetEnvironmentVariable("AD_SWITCH", ad);
        Environment.SetEnvironmentVariable("HB_SWITCH", hb);
        Environment.SetEnvironmentVariable("CHANNEL", "test");
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", prefs);
        File.Delete(prefs);
        // The order matters: the file is gone before Reset drops the cached prefs, so the next
        // read finds none. Reset also clears the scenes that Program.Start registers again.
        Engine.Reset();
        // IsRun is static and survives Engine.Reset; if it were not cleared, InitController would
        // skip initialization after the first test.
        InitController.IsRun = false;
        // Output is redirected before Program.Start, so the Android calls made at startup are
        // captured.
        Console.SetOut(output);
        Program.Start();
    }

    /// <summary>
    /// Each ';' becomes a line, so "wait 3;load Level" is two commands, each followed by a frame.
    /// </summary>
    void Run(string commands) { Program.Run(new StringReader(commands.Replace(';', '\n'))); }

    /// <summary>
    /// Escaping makes the parentheses in "Android: PlayAd(0)" match literally.
    /// </summary>
    int Count(string text) { return Regex.Matches(output.ToString(), Regex.Escape(text)).Count; }

    [Theory]
    [InlineData("0", "0", GameType.SHENHEBAO, false)]
    [InlineData("1", "0", GameType.GUANGGAOBAO, true)]
    [InlineData("1", "1", GameType.HEIBAO, true)]
    [InlineData("0", "1", GameType.Default, false)]
    public void StartUpTakesTheSwitchesAndTheChannel(string ad, string hb, GameType type, bool allowShowAd)
    {
        // The channel "test" comes back through AndroidJavaObject, which answers GetTheChannel by
        // sending CHANNEL's value as SetTheChannel.
        Start(ad, hb);
        Assert.Equal(type, ExternalAndroidController.Inter.G_gameType);
        Assert.Equal(allowShowAd, ExternalAndroidController.Inter.AllowShowAd);
        Assert.Equal("test", ExternalAndroidController.Inter.TheChannel);
    }

    [Fact]
    public void FirstOpenEndsOneSecondAfterLevelIsActive()
    {
        Start();
        // Level is built in the frame after "load Level"; "wait 0.9" then runs 46 frames, 0.92 s,
        // and "wait 0.2" 11 more, 1.14 s in all.
        Run("wait 3;load Level;wait 0.9");
        Assert.True(ExternalAndroidController.Inter.FirstOpenGame);
        Assert.False(ExternalAndroidController.Inter.InitComplete);
        Run("wait 0.2");
        Assert.False(ExternalAndroidController.Inter.FirstOpenGame);
        Assert.True(ExternalAndroidController.Inter.InitComplete);
    }

    [Fact]
    public void FirstOpenFailsOnceWhenLevelIsNotActiveInTenSeconds()
    {
        Start();
        // Level becomes active after about 12 s, past ten; the error is expected exactly once even
        // though two more seconds pass.
        Run("wait 12;load Level;wait 2");
        Assert.Equal(1, Count("Error: First loaded scene Failed"));
        Assert.False(ExternalAndroidController.Inter.InitComplete);
    }

    [Theory]
    [InlineData("1", "0", 1)]
    [InlineData("1", "1", 1)]
    [InlineData("0", "0", 0)]
    public void PushAdInLevelAndTimedAdEvery15Seconds(string ad, string hb, int ads)
    {
        Start(ad, hb);
        Run("load Level;wait 1");
        Assert.Equal(ads, Count("Android: showPushAd()"));
        Run("load Start;wait 1");
        Assert.Equal(ads, Count("Android: hidePushAd()"));
        Assert.Equal(0, Count("PlayAd"));
        Run("wait 14");
        Assert.Equal(ads, Count("Android: PlayAd(0)"));
        // 1 start frame + 52 + 52 + 701 = 806 frames of 0.02 s gives 16.12 s. The checks before
        // "wait 14" come at 2.1 s, when no PlayAd is expected yet.
        Assert.InRange(GameTimeController._Time, 16.0, 16.5);
    }

    [Fact]
    public void GoldVideoAddsGoldAndOpensGetGlod()
    {
        Start();
        Run("load Level;send AdController GetBad Glod;show");
        // PopUp has two spaces because it is parented under PopUpController. Only the Glod window
        // is active, and the button shows the video sprite.
        Assert.Contains("  PopUp\n    windows\n      Glod\n    btn-confrim [btn-video]\n", output.ToString());
        Run("send PopUpController Onclick_Confrim;show");
        Assert.Equal(1, Count("Android: PlayAd(video)"));
        Assert.Equal(3000, PlayerPrefs.GetInt("Gold"));
        Assert.Contains("    windows\n      getGlod\n    btn-confrim [btn-plain]\n", output.ToString());
        // Cleared so the next check sees only the tree printed after closing.
        output.GetStringBuilder().Clear();
        Run("send PopUpController Onclick_close;show");
        // PopUp is missing from the listing only when inactive, since Show skips inactive
        // children.
        Assert.DoesNotContain("  PopUp", output.ToString());
    }

    [Fact]
    public void PropVideoAddsBoostersAndLoadsTheSceneAgain()
    {
        Start();
        Run("load Level;send AdController GetBad Prop");
        GameObject before = GameObject.Find("AdController");
        Run("send PopUpController Onclick_Confrim");
        foreach (string booster in new[] { "BoosterCountClearWind", "BoosterCountMaxZoom", "BoosterCountScoreBouns" })
            Assert.Equal(1, PlayerPrefs.GetInt(booster));
        // Assert.Null would compare the reference, while == treats a destroyed object as null.
        Assert.True(before == null);
        Assert.NotNull(GameObject.Find("AdController"));
        Assert.Equal("Level", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void SoundsPlayAndGoBackToThePoolAndMusicSettingsLast()
    {
        Start();
        Jun_AudioObject win = Jun_AudioManager.inter.Play("Win");
        Assert.Equal(1, Count("AudioSource: play Win"));
        Assert.Null(Jun_AudioManager.inter.Play("Lose"));
        // Asking for "Win" again with these flags is expected to return the object already
        // playing.
        Assert.Same(win, Jun_AudioManager.inter.Play("Win", false, true));
        Run("wait 1");
        // After a second, the finished sound's object is expected back from the pool.
        Assert.Same(win, Jun_AudioManager.inter.Play("Win"));

        Jun_AudioManager.inter.Play("background", true);
        Assert.Equal(1, Count("AudioSource: play background (loop)"));
        Jun_AudioManager.musiceOff = true;
        Assert.Equal(1, Count("AudioSource: stop background"));
        Application.Quit();
        Engine.Reset();
        // Reset reloads PlayerPrefs from the file, so this shows the music setting was saved.
        Assert.True(Jun_AudioManager.musiceOff);
        Jun_AudioManager.soundOff = true;
        Assert.Null(Jun_AudioManager.inter.Play("Win"));
    }

    [Fact]
    public void NewDayAndFirstOpenSceneAreTrueOnce()
    {
        Start();
        Assert.True(ExternalAndroidController.isNewDay("SignIn"));
        Assert.False(ExternalAndroidController.isNewDay("SignIn"));
        Assert.True(ExternalAndroidController.Inter.GetOnFirstOpenScene(1));
        Assert.True(ExternalAndroidController.Inter.GetOnFirstOpenScene(1));
        Assert.True(ExternalAndroidController.Inter.GetOnFirstOpenScene(0));
        Assert.False(ExternalAndroidController.Inter.GetOnFirstOpenScene(0));
    }

    [Fact]
    public void NoAdIsAskedForWhereTheSwitchesSayNone()
    {
        Start("0", "1");
        // These switches give the Default type, which may not show ads. Neither the gold popup nor
        // 16 s of timed ads may call PlayAd.
        Run("load Level;send AdController GetBad Glod;wait 16");
        Assert.Equal(0, Count("PlayAd"));
    }

    [Fact]
    public void ExitQuitsAndPaymentsGrantNothing()
    {
        Start();
        // Payments go to Android with their amount but add no gold. ExitGame calls
        // Application.Quit, which sets Engine.quit.
        Run("send ExternalACR OBLB 6;send ExternalACR OBQR 6;send ExternalACR Exit");
        Assert.Equal(1, Count("Android: offical_pay(6)"));
        Assert.Equal(1, Count("Android: readly_pay(6)"));
        Assert.Equal(0, PlayerPrefs.GetInt("Gold"));
        Assert.Equal(1, Count("Android: ExitGame()"));
        Assert.True(Engine.quit);
    }
}
