// The start: does Unity's part for the scripts in src/. It builds in code the two scenes that
// Unity would load, with blank placeholder art, sounds and skins, and runs frames on commands
// read one a line: tap X Y, back, wait S, look, focus, close, music on|off, reset, quit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using ChartboostSDK;
using UnityEngine;

public static class Game
{
    /// <summary>A frame of wait takes its 1/30 s of real time, so clock-based timers keep pace.</summary>
    public static bool realTime;
    private static GameObject settingsCanvas;

    static void Main()
    {
        // Only the console run sleeps. The tests call Launch and Command directly and leave this
        // false, so their waits take no real time.
        realTime = true;
        Console.Write(Launch(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".cat-game-prefs")));
        string output;
        while ((output = Command(Console.ReadLine() ?? "quit")) != null) Console.Write(output);
    }

    /// <summary>Starts the game as a phone would: MainLevel loaded, its first frame run, then focus.</summary>
    public static string Launch(string prefsFile)
    {
        // Launch runs again on every restart in the tests, so the objects and scenes of the last
        // run go first.
        Engine.Reset();
        PlayerPrefs.Open(prefsFile);
        // Set to any value, CHARTBOOST_NO_FILL makes Init get false. The tests set it to reach the
        // AdMob interstitial instead.
        Chartboost.Init(Environment.GetEnvironmentVariable("CHARTBOOST_NO_FILL") == null);
        // The tests turn stage units into taps from this size: 60 pixels a unit, with the origin
        // at pixel 240, 400.
        Screen.width = 480;
        Screen.height = 800;
        Resources.assets["GUISkin"] = new GUISkin();
        Engine.scenes.Clear();
        // The list order gives the build indexes: MainLevel 0, tutorial 1.
        Engine.scenes.Add(new KeyValuePair<string, Action>("MainLevel", MainLevel));
        Engine.scenes.Add(new KeyValuePair<string, Action>("tutorial", Tutorial));
        Engine.Load("MainLevel");
        Engine.Frame();
        Engine.Broadcast("OnApplicationFocus", false, true);
        return Output();
    }

    /// <summary>Runs one command; null for quit, else the log lines since the last one and the screen.</summary>
    public static string Command(string line)
    {
        // An empty line gives a null command: no case matches, and one frame runs.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.FirstOrDefault();
        // This is read before the switch, so music and reset work only if the menu was already
        // open; otherwise they just run a frame.
        bool menuOpen = settingsCanvas != null && settingsCanvas.activeSelf;
        int frames = 1;
        switch (command)
        {
            case "quit":
                PlayerPrefs.Save();
                return null;
            case "tap":
                // Coordinates are screen pixels with y from the bottom: tap 30 30 hits the
                // more-games button at (-3.5, -6.17). Missing or non-numeric words throw, and
                // nothing here catches that.
                Input.Tap(float.Parse(words[1]), float.Parse(words[2]));
                break;
            case "back":
                Input.Press(KeyCode.Escape);
                break;
            case "wait":
                // Seconds times 30, rounded half to even: wait 0.03 runs 1 frame, wait 1.5 runs
                // 45, and wait 0.01 runs none.
                frames = (int)Math.Round(float.Parse(words[1]) * 30);
                break;
            case "look":
                // No frame runs, so the listing shows the state the last frame left.
                frames = 0;
                break;
            case "focus":
                // Focus is lost and then regained, as when the player comes back to the app.
                Engine.Broadcast("OnApplicationFocus", false, false);
                Engine.Broadcast("OnApplicationFocus", false, true);
                break;
            case "close":
                Chartboost.Close();
                break;
            case "music" when menuOpen:
                // Any word but on, or no word at all, turns the music off.
                OnPropertyChanged.MusicPropChange(words.ElementAtOrDefault(1) == "on" ? 1 : 0);
                break;
            case "reset" when menuOpen:
                RemoveAllPrefs.RemoveAll();
                break;
        }
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame();
            // In integers 1000 / 30 is 33 ms. Only wait sleeps, so a tap or look never stalls the
            // console.
            if (realTime && command == "wait") Thread.Sleep(1000 / 30);
        }
        string look = "";
        // Only objects that are active in the hierarchy and have an enabled renderer are listed,
        // as name [tag] position and then the sprite name. A test matches this exact form.
        if (command == "look")
            foreach (GameObject o in Engine.objects.Where(o => o.activeInHierarchy && o.renderer != null && o.renderer.enabled))
                look += o.name + " [" + o.tag + "] " + o.transform.position + (o.renderer is SpriteRenderer s && s.sprite != null ? " " + s.sprite.name : "") + "\n";
        return look + Output();
    }

    private static string Output()
    {
        // The log is cleared after reading, so each output holds only the lines since the last
        // command.
        string log = string.Concat(Debug.lines.Select(l => l + "\n"));
        Debug.lines.Clear();
        // The screen line always comes last; the tests take the last line that starts with
        // screen:.
        return log + "screen: " + string.Join(" | ", GUI.drawn.Select(d => d.Key)) + "\n";
    }

    // MainLevel, build index 0: the field, its cats and cookies, the bars, settings and ads.
    private static void MainLevel()
    {
        MainCamera();
        Music("main theme");
        new GameObject("MainLevelLoader").AddComponent<MainLevelLoader>();

        MiddlegroundScript middleground = new GameObject("Middleground").AddComponent<MiddlegroundScript>();
        middleground.cookiePrefab = Cookie();
        middleground.fightPrefab = Fight("Fight", "fight");
        middleground.zombieFightPrefab = Fight("ZombieFight", "zombie fight");
        GameObject popup = Place("ScorePopup", 0, null);
        ScorePopup score = popup.AddComponent<ScorePopup>();
        score.PointSkin = new GUISkin();
        score.PointSkinShadow = new GUISkin();
        middleground.scorePopupPrefab = Engine.Prefab(popup);
        middleground.catPrefab1 = Cat(1);
        middleground.catPrefab2 = Cat(2);
        middleground.catPrefab3 = Cat(3);
        middleground.catPrefab4 = Cat(4);
        middleground.catPrefab5 = Cat(5);
        middleground.catSplash1 = Splash("Level1Splash", "level 1");
        middleground.catSplash2 = Splash("Level2Splash", "level 2");
        middleground.catSplash3 = Splash("Level3Splash", "level 3");
        middleground.catSplash4 = Splash("Level4Splash", "level 4");
        middleground.catSplash5 = Splash("Level5Splash", "level 5");
        middleground.winSplash = Splash("WinSplash", "win");

        new GameObject("Spawner").AddComponent<SpawnScript>().middleground = middleground.gameObject;

        GameObject foreground = Place("Foreground", -5, null);
        foreground.AddComponent<ForegroundClikable>();
        Body(foreground, 8.1f, 13.4f, false);

        ExpierenceScript expBar = new GameObject("ExpBar").AddComponent<ExpierenceScript>();
        expBar.foregroundTextureSprite = Blank("xp bar");
        expBar.frameTextureSprite = Blank("xp frame");
        CookieBarScript cookieBar = new GameObject("CookieBar").AddComponent<CookieBarScript>();
        cookieBar.cookieTextureSprite = Blank("cookie icon");
        Sound(cookieBar.gameObject, "cookie added");
        Sound(cookieBar.gameObject, "not enough cookies");
        middleground.expScript = expBar;
        middleground.cookieBarScript = cookieBar;

        settingsCanvas = new GameObject("SettingsCanvas");
        Canvas canvas = settingsCanvas.AddComponent<Canvas>();
        // The menu starts closed. Command reads this object's activeSelf to decide whether music
        // and reset apply.
        settingsCanvas.SetActive(false);
        GameObject settingsButton = Place("SettingsButton", -1, Blank("settings"));
        SettingsMenuScript settings = settingsButton.AddComponent<SettingsMenuScript>();
        settings.canvas = canvas;
        settings.ExpBar = expBar.gameObject;
        settings.CookieBar = cookieBar.gameObject;
        Body(settingsButton, 1, 1, false);
        settingsButton.AddComponent<HardwareButtonsScriptLevel>().smScript = settings;

        GameObject ads = new GameObject("Ads");
        ads.AddComponent<AllAdScript>().AndroidAdmobId = "admob-interstitial-unit";
        GameObject moreGames = Place("MoreGamesButton", -1, Blank("more games"));
        // As a child of Ads the button is active only while Ads is. Setting the parent keeps its
        // world position.
        moreGames.transform.parent = ads.transform;
        moreGames.AddComponent<MoreGamesScript>();
        Body(moreGames, 1, 1, false);
    }

    // tutorial, build index 1: a scroll of two pages.
    private static void Tutorial()
    {
        MainCamera();
        Music("tutorial theme");
        new GameObject("TutorialLoader").AddComponent<TutorialLoader>();
        GameObject scroll = Place("Scroll", 0, Blank("page 1"));
        // The same size as the collider below.
        scroll.renderer.size = new Vector3(4, 6, 0);
        Body(scroll, 4, 6, false);
        scroll.AddComponent<Animator>();
        ScrollScriptAnimator pages = scroll.AddComponent<ScrollScriptAnimator>();
        // Page 1 is the sprite the scroll starts with.
        pages.page1 = scroll.GetComponent<SpriteRenderer>().sprite;
        pages.page2 = Blank("page 2");
        scroll.AddComponent<ScrollSizeAndText>();
    }

    private static void MainCamera()
    {
        GameObject camera = Place("Main Camera", -10, null);
        // This is the tag that Unity's Camera.main looks for.
        camera.tag = "MainCamera";
        // A start value only: the tests read 6.667 after launch, half the 13.3-unit stage height.
        camera.AddComponent<Camera>().orthographicSize = 5;
        camera.AddComponent<CameraPosition>();
    }

    private static void Music(string clip)
    {
        GameObject music = new GameObject("Music");
        Sound(music, clip);
        // Both scenes build a Music object; the tests expect just one to remain once the tutorial
        // has led to MainLevel.
        music.AddComponent<MusicSingleton>();
    }

    // A cookie: a small trigger that a cat eats from, inside a larger one that counts the cats around it.
    private static GameObject Cookie()
    {
        GameObject cookie = Place("Cookie", 0, Blank("cookie"));
        cookie.tag = "Cookie";
        Sound(cookie, "cookie drop");
        GameObject outer = Place("CookieOut", 0, null);
        outer.transform.parent = cookie.transform;
        outer.AddComponent<CookieOutScript>();
        Body(outer, 2, 2, true);
        GameObject inner = Place("CookieIn", 0, null);
        inner.transform.parent = cookie.transform;
        inner.AddComponent<CookieInScript>();
        Body(inner, 0.3f, 0.3f, true);
        return Engine.Prefab(cookie);
    }

    private static GameObject Cat(int level)
    {
        GameObject cat = Place("Cat" + level, 0, Blank("cat " + level));
        cat.renderer.size = new Vector3(0.8f, 0.8f, 0);
        CatMovingForCookie ai = cat.AddComponent<CatMovingForCookie>();
        ai.spawnClip = new AnimationClip { name = "cat spawn", length = 1 };
        // This gives 10, 40, 90, 160 and 250 for levels 1 to 5. Two level-1 cats in a fight give
        // 20 XP in the tests.
        ai.costInFight = 10 * level * level;
        MoveScript move = cat.AddComponent<MoveScript>();
        move.speed = new Vector2(2, 2);
        move.direction = Vector2.zero;
        cat.AddComponent<Animator>();
        Body(cat, 0.8f, 0.8f, false);
        cat.AddComponent<Rigidbody2D>();
        Sound(cat, "cat " + level + " eats");
        return Engine.Prefab(cat);
    }

    private static GameObject Fight(string name, string clip)
    {
        GameObject fight = Place(name, 0, Blank(name));
        Sound(fight, clip);
        fight.AddComponent<FightScript>().animationClip = new AnimationClip { name = name, length = 1 };
        return Engine.Prefab(fight);
    }

    private static GameObject Splash(string name, string clip)
    {
        GameObject splash = Place(name, 0, Blank(name));
        Sound(splash, clip);
        splash.AddComponent<CatSplashScript>().animationClip = new AnimationClip { name = name, length = 2 };
        return Engine.Prefab(splash);
    }

    private static GameObject Place(string name, float z, Sprite sprite)
    {
        GameObject go = new GameObject(name);
        // Set before any parent, so local and world position are the same here; a parent set later
        // keeps the world place.
        go.transform.localPosition = new Vector3(0, 0, z);
        if (sprite != null) go.AddComponent<SpriteRenderer>().sprite = sprite;
        return go;
    }

    private static void Body(GameObject go, float width, float height, bool trigger)
    {
        Collider2D body = go.AddComponent<Collider2D>();
        body.size = new Vector2(width, height);
        body.isTrigger = trigger;
    }

    private static void Sound(GameObject go, string clip)
    {
        go.AddComponent<AudioSource>().clip = new AudioClip { name = clip };
    }

    private static Sprite Blank(string name)
    {
        // The rect covers the whole 64 by 64 texture.
        return new Sprite { name = name, texture = new Texture { width = 64, height = 64 }, textureRect = new Rect(0, 0, 64, 64) };
    }
}
