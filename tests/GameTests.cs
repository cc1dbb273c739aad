/*
 * Checks the game's scenarios on a fresh Scene for each test, driving it only through the host's
 * commands and reading back its objects, texts and tile positions. xUnit builds a new GameTests
 * for each test, so the constructor runs first every time and resets the static state that a new
 * Scene does not clear. Start and Die build the usual openings: a run of one tile kind that has
 * had time to appear, and a death by tapping an edible tile, after which the in-game menu is
 * shown.
 */
using System.Linq;
using ChartboostSDK;
using UnityEngine;
using Xunit;

// One test a job of shared/jobs.md, each through the example's scene and commands.
public class GameTests
{
    readonly Scene s;

    public GameTests()
    {
        // What outlives a scene: time scale, the quit record, saved prefs, the ad events and ready ads.
        Time.timeScale = 1;
        Application.quitRequested = false;
        PlayerPrefs.SetInt("BestScore", 0);
        Chartboost.didDismissInterstitial = null;
        Chartboost.didCompleteRewardedVideo = null;
        // With both handlers already null, showing an ad drops any ad an earlier test left ready
        // without raising its event.
        Chartboost.showInterstitial(CBLocation.HomeScreen);
        Chartboost.showRewardedVideo(CBLocation.GameScreen);
        s = new Scene();
    }

    void Run(params string[] commands) { foreach (var c in commands) s.Run(c); }

    /// <summary>Starts a run of tiles of one kind (the first command, play or restart) and waits for them.</summary>
    void Start(string command, Transform kind) { s.spawner.picks = new[] { kind }; Run(command, "wait 1.5"); }

    /// <summary>Taps the top edible tile and waits for the menu.</summary>
    void Die(string command = "play") { Start(command, s.edible); Run("tap 0", "wait 0.1"); }

    float[] Ys() => s.Tiles().Select(t => t.transform.position.y).ToArray();

    [Fact]
    public void Launch()
    {
        // 0.017 s rounds to one frame, in which the active scripts get their first Start and
        // Update.
        Run("wait 0.017");
        Assert.True(s.startMenu.activeSelf && s.background.activeSelf && s.loadingPage.activeSelf && s.scream.isPlaying);
        Assert.False(s.score.gameObject.activeSelf);
        Assert.Equal(25, s.events.pixelDragThreshold);
        Run("wait 1.25");
        Assert.False(s.loadingPage.activeSelf);
        Assert.True(s.score.gameObject.activeSelf);
    }

    [Fact]
    public void StartARun()
    {
        Run("play");
        Assert.Equal("0", s.score.text);
        Assert.False(s.startMenu.activeSelf);
        Run("wait 1.25");
        Assert.False(s.loadingPage.activeSelf);
        Assert.Empty(s.Tiles());
        Run("wait 0.25");
        // Seven tiles 2.5 apart, the top one at -7, 1.5 s after play.
        Assert.Equal(new[] { -7f, -9.5f, -12f, -14.5f, -17f, -19.5f, -22f }, Ys());
        Assert.All(s.Tiles(), t => Assert.Contains(t.transform.position.x, new[] { -1.875f, -0.625f, 0.625f, 1.875f }));
        Assert.Equal(4, s.spawner.runtimeSpeed);
        Run("wait 1.5");
        Assert.Equal(4.2f, s.spawner.runtimeSpeed);
    }

    [Fact]
    public void TapPlainTileScores_NotWhilePaused()
    {
        Start("play", s.plain);
        Run("wait 0.5", "tap 0");
        Assert.Equal(-9.5f + 2, Ys()[0], 3);
        Assert.Equal("1", s.score.text);
        Assert.True(s.spring.isPlaying);
        Run("wait 3");
        Assert.True(s.spawner.isPaused);
        Run("tap 0");
        Assert.Equal("1", s.score.text);
    }

    [Fact]
    public void TileLeavingBottomAddsOne_EdibleAtTopVanishes()
    {
        Start("play", s.edible);
        var top = s.Tiles()[0];
        Run("wait 0.6");
        Assert.Equal(8, s.Tiles().Length);
        // The eighth tile is expected 2.5 below the seventh, the same gap as at the start of the
        // run.
        Assert.Equal(Ys()[6] - 2.5f, Ys()[7], 3);
        Run("wait 1.8");
        Assert.DoesNotContain(top, s.Tiles());
        Assert.True(Ys()[0] < 2.3f && !s.spawner.isPaused);
    }

    [Fact]
    public void GameOver_SavesBestNeverLower()
    {
        Die();
        Assert.True(s.menu.activeSelf && s.fail.isPlaying);
        Assert.False(s.bScore.activeSelf);
        Start("restart", s.plain);
        Run("tap 0", "tap 0", "wait 3.5");
        Assert.True(s.spawner.isPaused);
        Assert.Equal(0, Time.timeScale);
        Assert.False(s.menu.activeSelf);
        // With the time scale at 0, Engine.Frame adds nothing to scaled time, so only real-time
        // waits and Updates move on during the next 0.1 s.
        Run("wait 0.1");
        Assert.Equal("Score:\n2", s.menuScore.text);
        Assert.True(s.menu.activeSelf && s.bScore.activeSelf);
        Assert.Equal("BEST: 2", s.best.text);
        Die("restart");
        Assert.Equal("BEST: 2", s.best.text);
    }

    [Fact]
    public void ContinueByVideo_OncePerRun()
    {
        Start("play", s.edible);
        Run("wait 1.6", "tap 0", "wait 0.1");
        Assert.True(s.video.interactable);
        // Set directly; the later menu text "Score:\n3" shows that the continued run kept it.
        s.spawner.score = 3;
        Run("video");
        Assert.Empty(s.Tiles());
        Assert.False(s.menu.activeSelf);
        Run("wait 0.8");
        // After the video clears the tiles, a new set of seven appears within 0.8 s.
        Assert.Equal(7, s.Tiles().Length);
        Run("wait 1.7");
        Assert.Equal(4.4f, s.spawner.runtimeSpeed, 3);
        Run("tap 0", "wait 0.1");
        Assert.Equal("Score:\n3", s.menuScore.text);
        Assert.False(s.video.interactable);
    }

    [Fact]
    public void Restart()
    {
        Die();
        Run("video", "wait 0.8", "tap 0", "wait 0.1");
        s.spawner.score = 3;
        Run("restart");
        Assert.Equal("0", s.score.text);
        Assert.True(s.loadingPage.activeSelf && !s.menu.activeSelf);
        Run("wait 1.5", "tap 0", "wait 0.1");
        // The video button is offered again after a restart, even though it was used in the
        // previous run.
        Assert.True(s.video.interactable);
    }

    [Fact]
    public void BackToStartMenu()
    {
        Die();
        Run("menu");
        Assert.Empty(s.Tiles());
        Assert.Equal("", s.score.text);
        Assert.False(s.menu.activeSelf);
        Assert.True(s.startMenu.activeSelf && s.background.activeSelf);
        Start("play", s.plain);
        Assert.Equal(7, s.Tiles().Length);
    }

    [Fact]
    public void Exit()
    {
        Die();
        Run("exit");
        Assert.True(Application.quitRequested);
        // The ad left ready by the first death is expected to be used up by exit.
        Assert.False(Chartboost.hasInterstitial(CBLocation.HomeScreen));
        Application.quitRequested = false;
        Die("restart");
        // The second death uses up the ad itself, as InterstitialOnDeaths2And5 also expects.
        Assert.False(Application.quitRequested || Chartboost.hasInterstitial(CBLocation.HomeScreen));
        Run("exit");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void InterstitialOnDeaths2And5()
    {
        for (var death = 1; death <= 5; death++)
        {
            Die(death == 1 ? "play" : "restart");
            // Deaths 1 to 5 give remainders 1, 2, 0, 1, 2, so an ad is expected to be ready after
            // every death except the 2nd and 5th.
            Assert.Equal(death % 3 != 2, Chartboost.hasInterstitial(CBLocation.HomeScreen));
        }
    }

    [Fact]
    public void SpinnerTurnsWhileTimeStops()
    {
        Die();
        var angle = s.spinner.eulerAngles.z;
        Run("wait 0.5");
        // 130 degrees a second over 0.5 s of frames is 65 degrees; the stub's Rotate does not wrap
        // at 360, so a plain sum compares.
        Assert.Equal(angle + 130 * 0.5f, s.spinner.eulerAngles.z, 2);
    }
}
