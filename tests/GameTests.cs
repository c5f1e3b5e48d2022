/*
 * Plays the scene through Program.Execute as typed input would, with a fresh scene and a captured
 * console for each test, and checks the objects it finds by name. Until and WinWith wait frame by
 * frame for a condition, StartMatch opens a level 1 match past the splash and the countdown, and
 * Shown counts the lines that show prints for an object. GameObject.Find returns only active
 * objects, so a null Find covers both hidden panels and destroyed shells. Many checks bracket a
 * moment with one wait just before it and one just after.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test plays the scene through the start's commands, as a player would.</summary>
public class GameTests
{
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        // Redirected before Scene.Load, so anything the load prints is captured as well.
        Console.SetOut(output);
        Scene.Load();
    }

    static void Play(params string[] commands) => Array.ForEach(commands, Program.Execute);

    /// <summary>Plays frame by frame until the condition holds, 20 seconds at most.</summary>
    static void Until(Func<bool> condition)
    {
        // Each step is one frame (0.0167 × 60 rounds to 1), so 1200 steps make 20 seconds. The
        // final assert fails the test if time runs out.
        for (int frame = 0; frame < 1200 && !condition(); frame++)
        {
            Play("wait 0.0167");
        }
        Assert.True(condition());
    }

    static GameObject Find(string name) => GameObject.Find(name);
    /// <summary>
    /// Find gives null for an inactive object, so Of throws unless the object is on screen.
    /// </summary>
    static T Of<T>(string name) => Find(name).GetComponent<T>();
    static float X(string name) => Find(name).transform.position.x;
    static float Angle(string name) => Find(name).transform.rotation.eulerAngles.z;
    static MenuController Menu => Of<MenuController>("MenuController");
    static GameController Game => Of<GameController>("GameController");
    static Player1Controller Red => Of<Player1Controller>("Red Tank");
    static Player2Controller Blue => Of<Player2Controller>("Blue Tank");

    /// <summary>
    /// 8.2 s clears the splash, which the first test shows ending between 8.1 and 8.15 s. 4.1 s
    /// covers the countdown, which reaches GO! after 3.1 s and hides a second later.
    /// </summary>
    static void StartMatch(string mode) => Play("wait 8.2", "click Play", "click Level 1", "click " + mode, "wait 4.1");

    /// <summary>Turns the red tank to face up the screen.</summary>
    static void FaceRedUp() => Play("axis Horizontal -1", "wait 1.0333", "axis Horizontal 0");

    int Shown(string name)
    {
        // Cleared first so only this show's lines are counted. The " (" after the name keeps
        // longer names that begin the same way from matching.
        output.GetStringBuilder().Clear();
        Play("show");
        return output.ToString().Split('\n').Count(line => line.StartsWith(name + " ("));
    }

    [Fact]
    public void SplashFadesThenOpensTheStartMenu()
    {
        var background = Of<SpriteRenderer>("Startup Background").material;
        var slider = Of<SpriteRenderer>("Startup Slider").material;
        Assert.Equal(new Color(0, 0, 0, 1), background.color);
        Assert.Equal(new Color(0, 0, 0, 1), slider.color);
        Assert.Null(Find("Start Menu"));
        Play("wait 5");
        Assert.True(X("Startup Slider") > -8);
        Play("wait 2.7");
        Assert.InRange(background.color.r, 0.1f, 0.9f);
        Assert.Equal(background.color, slider.color);
        Play("wait 0.4");
        // The splash is still up at 8.1 s with the scores hidden, and gone by 8.15 s, when the
        // scores read 0 and the title and start menu show.
        Assert.NotNull(Find("Startup Background"));
        Assert.Null(Find("Red Score"));
        Play("wait 0.05");
        Assert.Null(Find("Startup Background"));
        Assert.Null(Find("Startup Slider"));
        Assert.Equal("0", Of<Text>("Red Score").text);
        Assert.Equal("0", Of<Text>("Blue Score").text);
        Assert.NotNull(Find("Title"));
        Assert.NotNull(Find("Start Menu"));
    }

    [Fact]
    public void StartMenuScreensGoBackToTheStartMenu()
    {
        Play("wait 8.2");
        // Each screen button shows its panels and hides the start menu; Main Menu hides them and
        // itself and brings the start menu back.
        foreach (var (button, panels) in new[] { ("How To Play", new[] { "How To Play Text" }),
            ("Settings", new[] { "Settings Menu", "Volume Slider" }), ("Credits", new[] { "Credits Text" }) })
        {
            Play("click " + button);
            Assert.All(panels, panel => Assert.NotNull(Find(panel)));
            Assert.Null(Find("Start Menu"));
            Play("click Main Menu");
            Assert.All(panels, panel => Assert.Null(Find(panel)));
            Assert.Null(Find("Main Menu"));
            Assert.NotNull(Find("Start Menu"));
        }
    }

    [Fact]
    public void QuitEndsTheStart()
    {
        // Main reads this input itself. Quit raises Application.quitting before the loop reads
        // "show", which is left unread.
        var input = new StringReader("wait 8.2\nclick Quit\nshow\n");
        Console.SetIn(input);
        Program.Main();
        Assert.Equal("show\n", input.ReadToEnd());
    }

    [Fact]
    public void LevelChoiceCentresItsArenaAndOffersTheModes()
    {
        Play("wait 8.2", "click Play");
        // Level 1's arena, made at y 20, is already at 0 after Play. Choosing level 3 moves its
        // arena there and returns the others to their made heights of 20 and 40.
        Assert.Equal(0, Find("Level 1 Arena").transform.position.y);
        Play("click Level 3");
        Assert.Equal(0, Find("Level 3 Arena").transform.position.y);
        Assert.Equal(20, Find("Level 1 Arena").transform.position.y);
        Assert.Equal(40, Find("Level 2 Arena").transform.position.y);
        Assert.Null(Find("Level 1"));
        Assert.NotNull(Find("Normal"));
    }

    [Fact]
    public void ModeChoiceResetsTheTanksAndCountsDown()
    {
        // Vertical is held through the countdown, and red has moved more than a unit from -5 by
        // the time the countdown ends.
        Play("wait 8.2", "click Play", "click Level 1", "click Normal", "axis Vertical 1", "wait 4.1");
        Assert.Equal("Normal Shells", Of<Text>("Mode Label").text);
        Assert.True(X("Red Tank") > -4);
        Play("axis Vertical 0", "press Escape", "wait 1", "click Main Menu", "wait 0.1");
        Assert.Equal("", Of<Text>("Mode Label").text);
        Assert.Null(Find("Paused"));
        Play("click Play", "click Level 1", "click Guided", "wait 0.1");
        Assert.Equal("Guided Shells", Of<Text>("Mode Label").text);
        Assert.Equal(-5, X("Red Tank"), 3);
        Assert.Equal(5, X("Blue Tank"), 3);
        // The counts 3, 2 and 1 show a second apart while the game is not started. GO! starts the
        // game, but pausing is allowed only a second later, once the countdown hides.
        foreach (var count in new[] { "3", "2", "1" })
        {
            Assert.Equal(count, Of<Text>("Countdown").text);
            Assert.False(Menu.gameStarted);
            Play("wait 1");
        }
        Assert.Equal("GO!", Of<Text>("Countdown").text);
        Assert.True(Menu.gameStarted);
        Assert.False(Menu.allowPausing);
        Play("wait 1");
        Assert.Null(Find("Countdown"));
        Assert.True(Menu.allowPausing);
    }

    [Fact]
    public void ClickOffScreenOrUnknownCommandChangesNothing()
    {
        Play("wait 8.2", "click Normal", "fire");
        Assert.Contains("no button \"Normal\" on screen", output.ToString());
        Assert.Contains("commands:", output.ToString());
        Assert.Equal(0, Menu.tankGameMode);
        Assert.NotNull(Find("Start Menu"));
    }

    [Fact]
    public void TanksDriveAndTurnOnlyInAGameWithSoundAndDirt()
    {
        // On the start menu, held axes move nothing: red stays at exactly -5 and its drive sound
        // is silent.
        Play("wait 8.2", "axis Vertical 1", "axis VerticalArrows 1", "wait 1");
        Assert.Equal(-5, X("Red Tank"));
        Assert.False(Of<AudioSource>("Red Tank").isPlaying);
        Play("click Play", "click Level 1", "click Normal", "wait 4.1");
        Assert.True(X("Red Tank") > -4);
        Assert.True(X("Blue Tank") < 4);
        Assert.Equal("Drive", Of<AudioSource>("Blue Tank").clip.name);
        Assert.True(Of<AudioSource>("Blue Tank").isPlaying);
        Assert.True(Of<ParticleSystem>("Red Dirt").isPlaying);
        // Half a second of turning takes red from 0° to 300–330° and blue from 180° to 210–240°,
        // so +1 turns clockwise and -1 counter-clockwise on both axis pairs.
        Play("axis Vertical 0", "axis VerticalArrows 0", "axis Horizontal 1", "axis HorizontalArrows -1", "wait 0.5");
        Assert.InRange(Angle("Red Tank"), 300, 330);
        Assert.InRange(Angle("Blue Tank"), 210, 240);
        Play("axis Horizontal 0", "axis HorizontalArrows 0", "wait 0.1");
        Assert.False(Of<AudioSource>("Red Tank").isPlaying);
        Assert.False(Of<ParticleSystem>("Blue Dirt").isPlaying);
    }

    [Fact]
    public void EachBarrelFiresOneShellAtATime()
    {
        StartMatch("Normal");
        Play("press Space", "press Keypad0", "wait 0.1");
        Assert.Equal(0, Angle("Red Shell(Clone)"));
        Assert.Equal(180, Angle("Blue Shell(Clone)"));
        Assert.True(Of<AudioSource>("Red Barrel").isPlaying);
        Assert.Equal("Fire", Of<AudioSource>("Blue Barrel").clip.name);
        Play("press Space", "wait 0.1");
        Assert.Equal(1, Shown("Red Shell(Clone)"));
    }

    [Fact]
    public void NormalShellIsGoneAtAWall()
    {
        StartMatch("Normal");
        FaceRedUp();
        Play("press Space", "wait 0.1");
        Assert.NotNull(Find("Red Shell(Clone)"));
        Play("wait 1.5");
        Assert.Null(Find("Red Shell(Clone)"));
        Assert.Equal(0, Game.p1ScoreCount + Game.p2ScoreCount);
    }

    [Fact]
    public void GuidedShellTurnsAsItsTankTurns()
    {
        StartMatch("Guided");
        Play("press Keypad0", "wait 0.1", "axis HorizontalArrows 1", "wait 0.3");
        Assert.NotEqual(180, Angle("Blue Shell(Clone)"));
        Assert.Equal(Angle("Blue Tank"), Angle("Blue Shell(Clone)"));
    }

    [Fact]
    public void BouncyShellSurvivesThreeHitsAndIsGoneAtTheFourth()
    {
        StartMatch("Bouncy");
        FaceRedUp();
        Play("press Space", "wait 0.1");
        var shell = Of<Rigidbody2D>("Red Shell(Clone)");
        // The shell prefab is made with drag 1 in Scene, yet a bouncy shell reports 0.
        Assert.Equal(0, shell.drag);
        int hits = 0;
        // climbing holds the previous frame's y velocity, so hits counts the frames in which
        // upward motion stops or turns downward. The Rigidbody2D reads as false once its object is
        // destroyed, which ends the loop, while its velocity stays readable.
        for (float climbing = 1; shell; climbing = shell.velocity.y)
        {
            Play("wait 0.0167");
            hits += climbing > 0 && shell.velocity.y <= 0 ? 1 : 0;
        }
        Assert.Equal(4, hits);
        Assert.Equal(0, Game.p1ScoreCount + Game.p2ScoreCount);
    }

    [Fact]
    public void HitTankSpinsThenRevivesAndTheShooterScores()
    {
        StartMatch("Normal");
        Play("press Space");
        // Red faces blue along y 0, so a single shot is expected to hit; Until polls until blue is
        // down.
        Until(() => !Blue.blueAlive);
        Assert.Equal(1, Game.p1ScoreCount);
        // While blue is down, 0.25 s after both fire keys no shell is on screen and blue's angle
        // is off 180° (compared to whole degrees).
        Play("press Space", "press Keypad0", "wait 0.25");
        Assert.Equal("1", Of<Text>("Red Score").text);
        Assert.Null(Find("Red Shell(Clone)"));
        Assert.Null(Find("Blue Shell(Clone)"));
        Assert.NotEqual(180, Angle("Blue Tank"), 0);
        // Blue's angle no longer changes between 2.25 s and 3.35 s, and blue is alive again by 3.5
        // s.
        Play("wait 2");
        var spun = Angle("Blue Tank");
        Play("wait 1.1");
        Assert.Equal(spun, Angle("Blue Tank"));
        Assert.False(Blue.blueAlive);
        Play("wait 0.15");
        Assert.True(Blue.blueAlive);
    }

    [Fact]
    public void RedHitByItsOwnShellScoresForBlue()
    {
        StartMatch("Bouncy");
        FaceRedUp();
        // Red fires its bouncy shell upward and drives after it; the test expects red itself to go
        // down, with the point going to blue.
        Play("axis Vertical 1", "press Space");
        Until(() => !Red.redAlive);
        Assert.Equal(1, Game.p2ScoreCount);
        Assert.Equal(0, Game.p1ScoreCount);
        Play("wait 3.2");
        Assert.False(Red.redAlive);
        Play("wait 0.1");
        Assert.True(Red.redAlive);
    }

    [Fact]
    public void EscapePausesAndResumes()
    {
        StartMatch("Normal");
        Play("press Escape", "wait 0.1");
        Assert.NotNull(Find("Paused"));
        Assert.NotNull(Find("Main Menu"));
        // While paused, the held drive and Space do nothing. The second Escape hides both panels,
        // and the still-held Vertical then moves red.
        Play("axis Vertical 1", "press Space", "wait 0.5");
        Assert.Equal(-5, X("Red Tank"), 3);
        Assert.Null(Find("Red Shell(Clone)"));
        Play("press Escape", "wait 0.5");
        Assert.Null(Find("Paused"));
        Assert.Null(Find("Main Menu"));
        Assert.True(X("Red Tank") > -5);
    }

    [Fact]
    public void EscapeOrSpaceDuringTheCountdownChangesNothing()
    {
        Play("wait 8.2", "click Play", "click Level 1", "click Normal", "press Escape", "press Space", "wait 1");
        Assert.Null(Find("Paused"));
        Assert.Null(Find("Red Shell(Clone)"));
        Assert.False(Game.escapeMenu);
    }

    /// <summary>Fires until the other tank has been hit five times.</summary>
    static void WinWith(string key, Func<bool> targetAlive)
    {
        for (int hit = 0; hit < 5; hit++)
        {
            // Waits for the target to be back up, lets a tenth of a second pass, fires, then waits
            // until the target goes down.
            Until(targetAlive);
            Play("wait 0.1", "press " + key);
            Until(() => !targetAlive());
        }
    }

    [Fact]
    public void FifthHitWinsWithItsSoundAndMainMenuStartsAFreshMatch()
    {
        StartMatch("Normal");
        var music = Of<AudioSource>("MusicController");
        WinWith("Space", () => Blue.blueAlive);
        Assert.NotNull(Find("Red Wins"));
        Assert.NotNull(Find("Main Menu"));
        Assert.False(Menu.gameStarted);
        Assert.True(Of<AudioSource>("GameController").isPlaying);
        Assert.Equal("Win", Of<AudioSource>("GameController").clip.name);
        Assert.False(music.isPlaying);
        // The music returns between 4.4 and 4.5 s after the win; the Win clip is 4 s long in
        // Scene.
        Play("wait 4.4");
        Assert.False(music.isPlaying);
        Play("wait 0.1");
        Assert.True(music.isPlaying);
        Play("press Escape", "wait 0.1", "press Escape", "wait 0.1");
        Assert.False(Menu.gameStarted);
        Assert.Null(Find("Paused"));
        Assert.NotNull(Find("Main Menu"));
        Play("click Main Menu");
        // Main Menu clears the winner and the count at once, and the score text shows 0 one wait
        // later.
        Assert.Null(Find("Red Wins"));
        Assert.Equal(0, Game.p1ScoreCount);
        Play("wait 0.1");
        Assert.Equal("0", Of<Text>("Red Score").text);
        Assert.Equal("", Of<Text>("Mode Label").text);

        Play("click Play", "click Level 2", "click Bouncy", "wait 4.1");
        WinWith("Keypad0", () => Red.redAlive);
        Assert.NotNull(Find("Blue Wins"));
        Assert.Null(Find("Red Wins"));
        Assert.True(Of<AudioSource>("GameController").isPlaying);

        // A match won while paused can't be resumed either.
        Game.scoreReset = 4;
        // scoreReset is set to 4 just above, and the test then expects a single red hit, landing
        // after Escape, to end the match.
        Play("click Main Menu", "click Play", "click Level 1", "click Normal", "wait 4.1");
        Play("wait 0.1", "press Space", "wait 0.1", "press Escape");
        Until(() => Find("Red Wins") != null);
        Play("press Escape", "wait 0.1");
        Assert.False(Menu.gameStarted);
        Assert.NotNull(Find("Main Menu"));
    }

    [Fact]
    public void MusicStartsAfterTwoSecondsAndSettingsSwitchIt()
    {
        // The music starts between 1.9 and 2.0 s with Desert Brawl, and the settings buttons
        // switch the clip while keeping it playing.
        var music = Of<AudioSource>("MusicController");
        Play("wait 1.9");
        Assert.False(music.isPlaying);
        Play("wait 0.1");
        Assert.True(music.isPlaying);
        Assert.Equal("Desert Brawl", music.clip.name);
        Play("wait 6.5", "click Settings", "click Higher Octane", "wait 0.1");
        Assert.Equal("Higher Octane", music.clip.name);
        Assert.True(music.isPlaying);
        Play("click Desert Brawl");
        Assert.Equal("Desert Brawl", music.clip.name);
    }
}
