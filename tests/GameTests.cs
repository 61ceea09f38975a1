/*
 * Tests drive the game only through Game.Launch and Game.Command, reading the text they return
 * (log lines and a final "screen:" line) and looking straight into Engine.objects and the scripts'
 * fields. Each test first writes a player's stored values to its own temporary prefs file, then
 * launches, and Dispose resets the engine and deletes the file. Parallel runs are turned off
 * because the engine, input, GUI log and PlayerPrefs are all static and shared. Helpers turn stage
 * units into tap pixels, place spawned cats, and set the private refill clock by reflection.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job through the scenes as the start builds them, then the rules that the jobs rest on.
// Frames run in game time; where a script reads the clock, the stored time is set back instead.
public class GameTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets its own file. GetTempFileName
    /// creates it empty, so a test that calls Game.Launch without the Launch helper starts with
    /// nothing stored.
    /// </summary>
    private readonly string prefs = Path.GetTempFileName();

    public void Dispose()
    {
        // Runs after every test and clears the static engine state, so no objects or pending
        // frames reach the next test.
        Engine.Reset();
        File.Delete(prefs);
    }

    // A returning player (tutorial seen) with these values stored.
    private string Launch(params (string key, object value)[] stored)
    {
        // Open replaces the in-memory values with the file's contents, so it must come before the
        // Set calls or they would be lost; Save then writes them to the file whose path
        // Game.Launch gets.
        PlayerPrefs.Open(prefs);
        PlayerPrefs.SetInt("ShowTutorial", 0);
        // Ints go through SetInt so that GetInt can parse them back; anything else is stored as
        // its text, as the file-time strings for LastCookie are.
        foreach ((string key, object value) in stored)
            if (value is int i) PlayerPrefs.SetInt(key, i);
            else PlayerPrefs.SetString(key, value.ToString());
        PlayerPrefs.Save();
        return Game.Launch(prefs);
    }

    private string Restart()
    {
        // Quitting and launching on the same file checks what the game left in the prefs between
        // runs.
        Game.Command("quit");
        return Game.Launch(prefs);
    }

    private static string Run(params string[] commands) { return string.Concat(commands.Select(Game.Command)); }

    // The stage is 8 by 13.3 units on 480 by 800 pixels: 60 pixels a unit, the origin in the middle.
    private static string TapAt(float x, float y) { return Game.Command("tap " + (240 + 60 * x) + " " + (400 + 60 * y)); }

    /// <summary>
    /// Output can hold several frames; the last "screen:" line is the state after the final one.
    /// </summary>
    private static string Screen(string output) { return output.Split('\n').Last(l => l.StartsWith("screen:")); }

    private static GameObject Find(string name) { return Engine.objects.FirstOrDefault(o => o.name == name); }

    private static MiddlegroundScript Field { get { return Find("Middleground").GetComponent<MiddlegroundScript>(); } }

    private static Transform[] Cookies { get { return Field.transform.Cast<Transform>().Where(t => t.tag == "Cookie").ToArray(); } }

    private static void SetLastCookie(double secondsAgo)
    {
        // Moves the script's private refill timestamp back by secondsAgo from the real clock,
        // which is how the refill tests stand in for waiting.
        typeof(MiddlegroundScript).GetField("lastCookie", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Field, DateTime.Now.AddSeconds(-secondsAgo));
    }

    // Cats that have spawned, the first ones placed at these points and the rest in the far corners.
    private static GameObject[] PlaceCats(params Vector2[] points)
    {
        // 1.5 seconds lets newly spawned cats finish spawning and take the tag Cat.
        Run("wait 1.5");
        GameObject[] cats = GameObject.FindGameObjectsWithTag("Cat");
        for (int i = 0; i < cats.Length; i++)
            cats[i].transform.position = i < points.Length ? points[i] : new Vector2(i % 2 == 0 ? -3.5f : 3.5f, i < 3 ? 6 : -6);
        return cats.Take(points.Length).ToArray();
    }

    [Fact]
    public void FirstLaunchGoesThroughTheTutorialOnce()
    {
        // The empty prefs file makes this a first launch, so the tutorial scroll shows.
        Game.Launch(prefs);
        Assert.NotNull(Find("Scroll"));
        Assert.Equal(0, PlayerPrefs.GetInt("ShowTutorial", 1));
        Restart();
        Assert.Null(Find("Scroll"));
        Assert.NotNull(Find("Middleground"));
    }

    [Fact]
    public void TutorialScrollFitsTheStageAndTurnsItsPages()
    {
        Game.Launch(prefs);
        GameObject scroll = Find("Scroll");
        // Pixel (240, 400) is the stage origin, so the tap lands on the centred scroll.
        Assert.Contains("Scroll [Untagged] (0.00, 0.00, 0.00) page 2", Run("tap 240 400", "wait 0.1", "look"));
        // 8 units is the full stage width.
        Assert.Equal(8, scroll.renderer.bounds.size.x, 3);
        Assert.True(scroll.GetComponent<Animator>().parameters["Popup"]);
        Run("tap 240 400");
        Assert.Null(Find("Scroll"));
        Assert.NotNull(Find("Middleground"));
    }

    [Fact]
    public void TapDropsACookieUntilTheStockRunsOut()
    {
        Launch();
        string output = TapAt(1, 2);
        Transform cookie = Assert.Single(Cookies);
        Assert.Equal(1, cookie.position.x, 3);
        Assert.Equal(2, cookie.position.y, 3);
        Assert.Contains("PlayClipAtPoint cookie drop", output);
        Assert.Contains("| 9 / 10 |", Screen(output));
        // Nine more drops empty the stock of ten, so the eleventh tap is refused.
        for (int i = 0; i < 9; i++) TapAt(-1, -2);
        output = TapAt(1, 2);
        Assert.DoesNotContain("cookie drop", output);
        Assert.Contains("PlayClipAtPoint not enough cookies", output);
        // Reads the recorded GUI draw list to check that the empty counter is drawn red.
        Assert.Equal(Color.red, GUI.drawn.Single(d => d.Key == "0 / 10").Value.normal.textColor);
    }

    [Fact]
    public void ACookieComesBackEveryTenSeconds()
    {
        Launch();
        // Two drops at stage (0, 3.33) leave 8 of 10.
        Run("tap 240 600", "tap 240 600");
        SetLastCookie(4);
        // With the timestamp four seconds back, the screen shows 6 beside the count, ten seconds
        // less the four set back.
        Assert.Contains("| 8 / 10 | 6", Run("wait 0.03"));
        SetLastCookie(10);
        // Ten seconds gone gives one cookie back, 9 of 10, and the shown time starts again at 10.
        string output = Run("wait 0.06");
        Assert.Contains("PlayClipAtPoint cookie added", output);
        Assert.Contains("| 9 / 10 | 10", Screen(output));
    }

    [Fact]
    public void RefillArithmetic_OfflineCookiesAreCappedAndOverdueOnesAllCount()
    {
        // Ninety-five seconds ago, as the file-time text the game reads for LastCookie.
        string ago95 = DateTime.Now.AddSeconds(-95).ToFileTime().ToString();
        // From 0 stored, 95 seconds give 9 whole ten-second periods: 9 / 10.
        Assert.Contains("| 9 / 10 |", Launch(("CurCookies", 0), ("LastCookie", ago95)));
        // 5 stored plus 9 earned is 14, capped at 10.
        Assert.Contains("| 10 / 10 |", Launch(("CurCookies", 5), ("LastCookie", ago95)));
        for (int i = 0; i < 5; i++) TapAt(0, -3);
        SetLastCookie(35);
        // Five left and 35 seconds overdue: all three whole periods count in one frame, 5 + 3 = 8.
        Assert.Contains("| 8 / 10 |", Run("wait 0.03"));
    }

    [Fact]
    public void TheSpawnerKeepsFiveCatsOfTheLevelWalkingInTheStage()
    {
        Launch(("Level", 3));
        // 800 pixels at 60 a unit is 13.33 units tall; the camera's half height is 6.667.
        Assert.Equal(6.667f, Camera.main.orthographicSize, 3);
        Run("wait 0.2");
        // After 0.2 seconds all five cats are still spawning; one second later they walk with the
        // tag Cat.
        GameObject[] cats = GameObject.FindGameObjectsWithTag("CatSpawning");
        Assert.Equal(5, cats.Length);
        Assert.All(cats, cat => Assert.Equal("Cat3(Clone)", cat.name));
        Run("wait 1");
        Assert.Equal(5, GameObject.FindGameObjectsWithTag("Cat").Length);
        Vector3[] before = cats.Select(c => c.transform.position).ToArray();
        Run("wait 6");
        Assert.Contains(cats, c => Vector3.Distance(c.transform.position, before[Array.IndexOf(cats, c)]) > 0.5f);
        // The stage half-extents are 4 and 6.67 units; the bounds leave a small margin.
        Assert.All(cats, c => Assert.True(Math.Abs(c.transform.position.x) < 4.1f && Math.Abs(c.transform.position.y) < 6.8f));
    }

    [Fact]
    public void ALoneCatEatsTheNearestCookieAndCatsTogetherFight()
    {
        Launch();
        // The cookie lands 1.5 units from the only placed cat, which eats it within 1.2 seconds.
        GameObject[] cats = PlaceCats(new Vector2(-3, 0));
        TapAt(-1.5f, 0);
        string output = Run("wait 1.2");
        Assert.Contains("PlayClipAtPoint cat 1 eats", output);
        Assert.Empty(Cookies);
        // The eating cat lives on; the overloaded == treats destroyed objects as null.
        Assert.True(cats[0] != null);

        // Two cats on the tap point meet at one cookie and fight.
        cats = PlaceCats(new Vector2(1, 2), new Vector2(1, 2));
        output = TapAt(1, 2) + Run("wait 0.03");
        Assert.Contains("PlayClipAtPoint fight", output);
        Assert.Equal(2, Find("Fight(Clone)").transform.position.y, 3);
        Assert.Contains(" 20/50 | ", Screen(output));
        Assert.Contains("| +20 | +20", Screen(output));
        // Both fighters are destroyed, so each compares equal to null.
        Assert.All(cats, cat => Assert.True(cat == null));

        // A cat still spawning under a cookie has no part in the meal of the cat that comes to it.
        Run("wait 0.03");
        GameObject spawning = GameObject.FindGameObjectsWithTag("CatSpawning")[0];
        spawning.transform.position = new Vector2(-1, -2);
        GameObject.FindGameObjectsWithTag("Cat")[0].transform.position = new Vector2(-2.5f, -2);
        output = TapAt(-1, -2) + Run("wait 0.7");
        Assert.Contains("PlayClipAtPoint cat 1 eats", output);
        Assert.DoesNotContain("fight", output);
        Assert.True(spawning != null);
    }

    [Fact]
    public void FightXp_EachCatBeyondTwoAddsTheSumAgainAndCat4MakesAZombieFight()
    {
        Launch(("Level", 4));
        // Three cats at one cookie on level 4.
        PlaceCats(new Vector2(1, 2), new Vector2(1, 2), new Vector2(1, 2));
        string output = TapAt(1, 2) + Run("wait 0.03");
        Assert.Contains("PlayClipAtPoint zombie fight", output);
        Assert.Contains(" 960/2000 | ", Screen(output));
    }

    [Fact]
    public void XpCarriesIntoTheNextLevelAndStopsAtTheTop()
    {
        Launch();
        // 60 XP against a 50 XP level leaves 10 carried into level 2, shown as 10/200.
        Field.AddXP(60);
        string output = Run("wait 0.03");
        Assert.Contains("PlayClipAtPoint level 2", output);
        Assert.StartsWith("screen:  10/200 |", Screen(output));

        // 4990 + 100 passes the top of 5000, which plays the win once.
        Launch(("Level", 5), ("CurXP", 4990));
        Field.AddXP(100);
        output = Run("wait 0.03");
        Assert.Contains("PlayClipAtPoint win", output);
        Field.AddXP(10);
        Assert.DoesNotContain("win", Run("wait 0.03"));
        // After a restart the XP shows capped at 5000.
        Assert.StartsWith("screen:  5000/5000 |", Screen(Restart()));
    }

    [Fact]
    public void TheSettingsButtonAndTheBackKeyOpenAndCloseTheMenu()
    {
        Launch();
        GameObject canvas = Find("SettingsCanvas");
        // Pixel (450, 30) is stage (3.5, -6.17), the bottom right corner.
        string output = Run("tap 450 30");
        Assert.Contains("GA event: Settings was opened", output);
        Assert.True(canvas.activeSelf);
        Assert.False(Find("ExpBar").activeSelf);
        Assert.DoesNotContain("/ 10", Screen(output));
        // With the menu open the field takes no taps.
        Assert.DoesNotContain("cookie drop", TapAt(0, 0));
        Assert.Contains("| 10 / 10 |", Run("tap 450 30"));
        Assert.False(canvas.activeSelf);
        // The back key toggles the same menu.
        Run("back");
        Assert.True(canvas.activeSelf);
        Run("back");
        Assert.False(canvas.activeSelf);
    }

    [Fact]
    public void AnInterstitialFollowsTheNoticeAndBlocksTheFieldUntilClosed()
    {
        Launch();
        Assert.Contains("Soon ad will be shown...", Screen(Run("wait 0.03")));
        string output = Run("wait 5");
        Assert.Contains("Chartboost interstitial shown at Default", output);
        Assert.DoesNotContain("Soon ad", Screen(output));
        // File times count 100-nanosecond ticks, so 50,000,000 is five seconds.
        Assert.True(DateTime.Now.ToFileTime() - long.Parse(PlayerPrefs.GetString("LastAd")) < 50000000);
        Assert.DoesNotContain("cookie drop", TapAt(0, 0));
        // Regaining focus while the ad is open logs no load.
        Assert.DoesNotContain("load begins", Run("focus"));
        Run("close");
        Assert.Contains("cookie drop", TapAt(0, 0));

        // With this variable set the notice text changes and AdMob shows the ad; the finally
        // clears it because environment variables are shared by the whole process.
        Environment.SetEnvironmentVariable("CHARTBOOST_NO_FILL", "1");
        try
        {
            Restart();
            Assert.Contains("Ad will be shown soon...", Screen(Run("wait 0.03")));
            Assert.Contains("AdMob interstitial shown: admob-interstitial-unit", Run("wait 5"));
        }
        finally
        {
            Environment.SetEnvironmentVariable("CHARTBOOST_NO_FILL", null);
        }
    }

    [Fact]
    public void TapRouting_ButtonsAnswerBeforeTheFieldWhileAnAdIsOpen()
    {
        Launch();
        Run("wait 5");
        Assert.DoesNotContain("cookie drop", TapAt(0, 0));
        // Pixel (30, 30) is stage (-3.5, -6.17), the more-games button, which still answers while
        // the ad blocks the field.
        Assert.Contains("Chartboost more apps shown at Default", Run("tap 30 30"));
        Assert.Contains("GA event: Settings was opened", Run("tap 450 30"));
    }

    [Fact]
    public void MoreGamesShowsOnceCachedAndOpensThePage()
    {
        Game.Launch(prefs);
        // Two taps, each followed by a frame, page through the tutorial and leave it.
        Run("tap 240 400", "wait 0.1", "tap 240 400", "wait 0.1");
        Assert.DoesNotContain("MoreGamesButton", Run("look"));
        // Before the focus event the button is not there, so the tap falls through to the field.
        Assert.Contains("cookie drop", Run("tap 30 30"));
        Run("focus");
        Assert.Contains("MoreGamesButton [Untagged] (-3.50, -6.17, -1.00)", Run("look"));
        Assert.Contains("Chartboost more apps shown at Default", Run("tap 30 30"));
        // While more apps is open a field tap goes to it, not to a cookie drop.
        string output = TapAt(0, 0);
        Assert.Contains("GA event: More games war opened", output);
        Assert.DoesNotContain("cookie drop", output);
        Assert.Contains("GA event: More games war closed", Run("close"));
        Assert.Contains("cookie drop", TapAt(0, 0));
    }

    [Fact]
    public void OneMusicPlayerAndItsSettingOutlastsARestart()
    {
        string output = Game.Launch(prefs) + Run("tap 240 400", "wait 0.1", "tap 240 400");
        Assert.EndsWith("Play main theme", output.Split('\n').Last(l => l.StartsWith("Play")));
        // Only one music player exists after the tutorial's scene change.
        Assert.Single(Engine.objects, o => o.GetComponent<MusicSingleton>() != null);
        // Back opens the menu, where music is switched off.
        Assert.Contains("Stop main theme", Run("back", "music off"));
        // The off setting survives the restart, so nothing plays.
        Assert.DoesNotContain("Play", Restart());
        Assert.Contains("Play main theme", Run("back", "music on"));
    }

    [Fact]
    public void ResetStartsOverWithTheTutorial()
    {
        Launch(("Level", 3), ("CurXP", 500), ("CurCookies", 4));
        Run("back", "reset");
        Restart();
        Assert.NotNull(Find("Scroll"));
        string output = Run("tap 240 400", "wait 0.1", "tap 240 400", "wait 0.1");
        // Reset cleared level, XP and stock: 0 of 50 XP and a full 10 cookies.
        Assert.StartsWith("screen:  0/50 | 10 / 10 |", Screen(output));
    }
}
