// Stand-in for the game's Unity scene (scenes are not written): builds the objects that the scripts
// find by name, with the components and the fields that the inspector would set, and the buttons.
// Clips and sprites are blank placeholders.
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>A button on screen: a click calls a script's public method.</summary>
public class Button : Component
{
    /// <summary>
    /// A plain delegate that Program's click calls directly, whereas Unity's Button.onClick is a
    /// UnityEvent whose listeners run through Invoke.
    /// </summary>
    public Action onClick;
}

public static class Scene
{
    /// <summary>Builds the scene, awakes its scripts and plays its first frame.</summary>
    public static void Load()
    {
        Engine.Reset();
        var gameObject = Make("GameController");
        var game = gameObject.AddComponent<GameController>();
        gameObject.AddComponent<AudioSource>();
        game.winSound = Clip("Win", 4);
        game.p1ScoreObject = Make("Red Score", -8, 4.5f);
        game.p1Score = game.p1ScoreObject.AddComponent<Text>();
        game.p2ScoreObject = Make("Blue Score", 8, 4.5f);
        game.p2Score = game.p2ScoreObject.AddComponent<Text>();
        game.screenText = Make("Mode Label", 0, 4.5f).AddComponent<Text>();
        game.redWin = Make("Red Wins", 0, 1);
        game.blueWin = Make("Blue Wins", 0, 1);

        var musicObject = Make("MusicController");
        musicObject.AddComponent<AudioSource>();
        var music = musicObject.AddComponent<MusicScript>();
        music.desertBrawl = Clip("Desert Brawl", 180);
        music.higherOctane = Clip("Higher Octane", 150);

        var startup = Make("Startup").AddComponent<Startup>();
        startup.startupBackground = Make("Startup Background", 0, 0, startup.gameObject);
        startup.startupBackgroundRend = startup.startupBackground.AddComponent<SpriteRenderer>();
        startup.startupSlider = Make("Startup Slider", -8, -3, startup.gameObject);
        startup.startupSliderRend = startup.startupSlider.AddComponent<SpriteRenderer>();

        var levelSetup = Make("LevelSetup").AddComponent<LevelSetup>();
        levelSetup.level1 = Arena("Level 1 Arena", 20, 18, 10);
        levelSetup.level2 = Arena("Level 2 Arena", 40, 14, 8);
        levelSetup.level3 = Arena("Level 3 Arena", 60, 22, 12);

        AudioClip drive = Clip("Drive", 2), fire = Clip("Fire", 1);
        var (redTank, redDirt, redBarrel, redShell) = Tank("Red", -5, 0);
        var red = redTank.AddComponent<Player1Controller>();
        red.driveSound = drive;
        red.dirt = redDirt;
        var redGun = redBarrel.AddComponent<Player1Barrell>();
        redGun.fireSound = fire;
        redGun.tankShell = redShell;
        redShell.AddComponent<Player1Shell>();

        var (blueTank, blueDirt, blueBarrel, blueShell) = Tank("Blue", 5, 180);
        var blue = blueTank.AddComponent<Player2Controller>();
        blue.driveSound = drive;
        blue.dirt = blueDirt;
        var blueGun = blueBarrel.AddComponent<Player2Barrell>();
        blueGun.fireSound = fire;
        blueGun.tankShell = blueShell;
        blueShell.AddComponent<Player2Shell>();

        var menuObject = Make("MenuController");
        var menu = menuObject.AddComponent<MenuController>();
        menu.gameTitle = Make("Title", 0, 3);
        menu.startMenu = Make("Start Menu", 0, 1);
        Buttons(menu.startMenu, ("Play", menu.PickLevel), ("How To Play", menu.HowToPlay),
            ("Settings", menu.OpenSettings), ("Credits", menu.OpenCredits), ("Quit", menu.QuitApplication));
        menu.howToPlayText = Make("How To Play Text", 0, 1);
        menu.howToPlayText.AddComponent<Text>().text =
            "Red: Horizontal/Vertical to drive, Space to fire. Blue: the arrows to drive, Keypad0 to fire. First to 5 hits wins.";
        menu.settings = Make("Settings Menu", 0, 1);
        Buttons(menu.settings, ("Desert Brawl", music.DesertBrawl), ("Higher Octane", music.HigherOctane));
        menu.volumeSlider = Make("Volume Slider", 0, -2);
        menu.credits = Make("Credits Text", 0, 1);
        menu.levels = Make("Levels", 0, 1);
        Buttons(menu.levels, ("Level 1", levelSetup.Level1Picked), ("Level 2", levelSetup.Level2Picked),
            ("Level 3", levelSetup.Level3Picked));
        menu.gameModeMenu = Make("Game Modes", 0, 1);
        Buttons(menu.gameModeMenu, ("Normal", menu.TankGameModeNormal), ("Guided", menu.TankGameModeGuided),
            ("Bouncy", menu.TankGameModeBouncy));
        menu.goToStartMenu = Make("Main Menu", 0, -4);
        menu.goToStartMenu.AddComponent<Button>().onClick = menu.BackToStart;
        menu.isPaused = Make("Paused", 0, 2);
        Buttons(menu.isPaused, ("Settings", menu.OpenSettings));
        menu.countdownActive = Make("Countdown", 0, 2);
        menu.countdown = menu.countdownActive.AddComponent<Text>();
        menu.countdownActive.SetActive(false);
        menu.startupBackground = startup.startupBackground;
        menu.startupSlider = startup.startupSlider;

        Engine.AwakeAll();
        Engine.Frame();
    }

    /// <summary>An object at (x, y) and the angle, both relative to its parent where it has one.</summary>
    static GameObject Make(string name, float x = 0, float y = 0, GameObject parent = null, float angle = 0)
    {
        var made = new GameObject(name);
        made.transform.parent = parent?.transform;
        made.transform.local = new Vector2(x, y);
        made.transform.localAngle = angle;
        return made;
    }

    static AudioClip Clip(string name, float length) => new AudioClip { name = name, length = length };

    static GameObject Body(GameObject body, string tag, float width, float height, float drag)
    {
        body.tag = tag;
        body.AddComponent<Rigidbody2D>().drag = drag;
        Box(body, width, height);
        return body;
    }

    /// <summary>A tank at (x, 0) facing the angle, its dirt, its barrel just past its front, and its shell prefab.</summary>
    static (GameObject, ParticleSystem, GameObject, GameObject) Tank(string colour, float x, float angle)
    {
        var tank = Body(Make(colour + " Tank", x, 0, null, angle), "Tank", 1, 0.8f, 10);
        tank.AddComponent<AudioSource>();
        var dirt = Make(colour + " Dirt", -0.6f, 0, tank).AddComponent<ParticleSystem>();
        var barrel = Make(colour + " Barrel", 0.9f, 0, tank);
        barrel.AddComponent<AudioSource>();
        return (tank, dirt, barrel, Body(GameObject.Prefab(colour + " Shell"), "Shell", 0.2f, 0.2f, 1));
    }

    static void Box(GameObject solid, float width, float height) => solid.AddComponent<Collider2D>().size = new Vector2(width, height);

    /// <summary>The ground, away from the centre at y, inside four walls.</summary>
    static GameObject Arena(string name, float y, float width, float height)
    {
        var ground = Make(name, 0, y);
        Box(Make("Top Wall", 0, height / 2 + 0.5f, ground), width + 2, 1);
        Box(Make("Bottom Wall", 0, -height / 2 - 0.5f, ground), width + 2, 1);
        Box(Make("Left Wall", -width / 2 - 0.5f, 0, ground), 1, height);
        Box(Make("Right Wall", width / 2 + 0.5f, 0, ground), 1, height);
        return ground;
    }

    /// <summary>The panel's buttons, one under another.</summary>
    static void Buttons(GameObject panel, params (string name, Action click)[] buttons)
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            Make(buttons[i].name, 0, -i, panel).AddComponent<Button>().onClick = buttons[i].click;
        }
    }
}
