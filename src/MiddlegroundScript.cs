/*
 * Runs the game board, holding the player's level, experience and cookie supply and saving each
 * change to PlayerPrefs. It spawns cookies, cats, fights, score popups and level splashes as
 * children of this object. A field click spends a cookie at that point, and cookies refill one per
 * ten seconds, including time passed while the game was closed. Cookie fights report experience
 * through AddXP, which levels up and updates the bars, and SpawnScript calls AddCat to place a cat
 * matching the current level.
 */
using System;
using UnityEngine;

public class MiddlegroundScript : MonoBehaviour
{

    //cookie
    public GameObject cookiePrefab;

    //catFight
    public GameObject fightPrefab;
    public GameObject zombieFightPrefab;

    //scorePopup
    public GameObject scorePopupPrefab;

    //cats
    public GameObject catPrefab1;
    public GameObject catPrefab2;
    public GameObject catPrefab3;
    public GameObject catPrefab4;
    public GameObject catPrefab5;

    //cats
    public GameObject catSplash1;
    public GameObject catSplash2;
    public GameObject catSplash3;
    public GameObject catSplash4;
    public GameObject catSplash5;
    public GameObject winSplash;

    public ExpierenceScript expScript;
    public CookieBarScript cookieBarScript;

    //maxLevel
    private int maxLevel = 5;
    public int level;
    public int curExp;

    /// <summary>
    /// This is the cap on stored cookies, and both refill paths clamp to it.
    /// </summary>
    private int MAX_COOKIES = 10;
    private int currentCookies;
    /// <summary>
    /// The current refill countdown runs from this time; it is saved as a FileTime string under
    /// LastCookie.
    /// </summary>
    private DateTime lastCookie;
    private long DELAY_COOKIE_SECONDS = 10;
    private DateTime cookieTimer;
    /// <summary>
    /// This factor applies to every experience gain in AddXP; a value of 1 leaves gains unchanged.
    /// </summary>
    private int COOKIE_MULTIPLYER = 1;

    private CameraPosition _cameraPosition;
    
    /// <summary>
    /// OnGUI draws this text centered over the whole screen each frame.
    /// </summary>
    public string debugGuiText = string.Empty;

    void Awake()
    {
        _cameraPosition = Camera.main.GetComponent<CameraPosition>();

        level = PlayerPrefs.GetInt("Level", 1);
        // Writing each loaded value back stores the defaults on a first run.
        PlayerPrefs.SetInt("Level", level);
        curExp = PlayerPrefs.GetInt("CurXP", 0);
        PlayerPrefs.SetInt("CurXP", curExp);
        currentCookies = PlayerPrefs.GetInt("CurCookies", MAX_COOKIES);
        // With no saved value the default is now, so a first run earns no offline cookies.
        lastCookie = DateTime.FromFileTime(Int64.Parse(PlayerPrefs.GetString("LastCookie", DateTime.Now.ToFileTime().ToString())));

        // FileTime ticks are 100 ns, so /TicksPerSecond gives seconds and /10 gives cookies earned;
        // e.g. 95 s offline gives 9 cookies.
        int cookiesEarned = (int) ((DateTime.Now.ToFileTime() - lastCookie.ToFileTime()) / TimeSpan.TicksPerSecond / DELAY_COOKIE_SECONDS);
        // Offline refill is clamped to the cap, and a negative count from a clock set back is
        // ignored.
        if (currentCookies + cookiesEarned > MAX_COOKIES)
        {
            currentCookies = MAX_COOKIES;
        }
        else if (cookiesEarned > 0)
        {
            currentCookies += cookiesEarned;
        }
        // Moves lastCookie back by the leftover seconds so partial progress survives: 95 s elapsed
        // gives -95 % 10 = -5, so the countdown restarts at now minus 5 s.
        lastCookie = DateTime.Now.AddSeconds(-(DateTime.Now.ToFileTime() - lastCookie.ToFileTime())/TimeSpan.TicksPerSecond % DELAY_COOKIE_SECONDS);
        PlayerPrefs.SetString("LastCookie", lastCookie.ToFileTime().ToString());

        PlayerPrefs.Save();
    }

    // Use this for initialization
    void Start () {
        SpawnSplash();
        expScript.SetExp(GetPartOfLevelBar());
        expScript.SetPoints(curExp, MaxXPForLevel(level));
        cookieBarScript.SetCookies(currentCookies, MAX_COOKIES);
        cookieBarScript.SetSeconds((int)(DELAY_COOKIE_SECONDS - (DateTime.Now.Second - lastCookie.Second)));
	}

    public void AddCookie(Vector2 where)
    {
        // With no cookies left nothing spawns and only the empty sound plays.
        if (currentCookies > 0)
        {
            GameObject cookie = Instantiate(cookiePrefab, where, Quaternion.identity) as GameObject;
            cookie.transform.parent = transform;
            // Local z is set to 0 while the instance's x and y values are kept.
            cookie.transform.localPosition = new Vector3(cookie.transform.position.x, cookie.transform.position.y, 0);
            MusicSingleton.PlayOneShot(cookie.audio.clip);
            currentCookies--;
            cookieBarScript.SetCookies(currentCookies, MAX_COOKIES);
            // Saved at once so a spent cookie is not regained on restart.
            PlayerPrefs.SetInt("CurCookies", currentCookies);
            PlayerPrefs.Save();
        }
        else
        {
            cookieBarScript.PlayEmptyCookieSound();
        }
    }

    public void AddFight(Vector2 where, bool isZombie)
    {
        GameObject fight;
        if (isZombie)
        {
            fight = Instantiate(zombieFightPrefab, where, Quaternion.identity) as GameObject;
        }
        else
        {
            fight = Instantiate(fightPrefab, where, Quaternion.identity) as GameObject;
        }
        fight.transform.parent = transform;
        fight.transform.localPosition = new Vector3(fight.transform.position.x, fight.transform.position.y, 0);
        MusicSingleton.PlayOneShot(fight.audio.clip);
    }

    public void AddScorePopup(Vector2 where, int cost)
    {
        GameObject scorePopup = Instantiate(scorePopupPrefab, where, Quaternion.identity) as GameObject;
        scorePopup.transform.parent = transform;
        scorePopup.transform.localPosition = new Vector3(scorePopup.transform.position.x, scorePopup.transform.position.y, 0);
        scorePopup.GetComponent<ScorePopup>().RunAnimation(cost);
    }

    public void PlayEatSound(GameObject cat)
    {
        MusicSingleton.PlayOneShot(cat.audio.clip);
    }

    public void AddCat()
    {
        SpawnCat();
    }

    void SpawnCat()
    {
        Vector2 point = new Vector2(UnityEngine.Random.Range(-_cameraPosition.stageDimensions.x, _cameraPosition.stageDimensions.x), UnityEngine.Random.Range(-_cameraPosition.stageDimensions.y, _cameraPosition.stageDimensions.y));
        GameObject cat;
        int catLevel = level;
        // Once the last level is maxed out, cats of any level from 1 to 5 appear, since the int
        // Range excludes its upper bound.
        if (level == maxLevel && curExp == MaxXPForLevel(level))
        {
            catLevel = UnityEngine.Random.Range(1, maxLevel + 1);
        }
        switch (catLevel)
        {
            case 1:
                cat = catPrefab1;
                break;
            case 2:
                cat = catPrefab2;
                break;
            case 3:
                cat = catPrefab3;
                break;
            case 4:
                cat = catPrefab4;
                break;
            case 5:
                cat = catPrefab5;
                break;
            // Levels beyond 5 fall back to the top cat.
            default:
                cat = catPrefab5;
                break;
        }
        GameObject catInstance = Instantiate(cat, point, Quaternion.identity) as GameObject;
        catInstance.transform.parent = transform;
        catInstance.transform.localPosition = new Vector3(catInstance.transform.position.x, catInstance.transform.position.y, 0);
    }

    
    void OnGUI()
    {
        GUIStyle guiStyle = new GUIStyle();
        guiStyle.normal.textColor = Color.black;
        guiStyle.alignment = TextAnchor.MiddleCenter;
        guiStyle.fontSize = Screen.width / 15;
        GUI.Label(new Rect(0, 0, Screen.width, Screen.height), debugGuiText, guiStyle);
    }

    // Update is called once per frame
    void Update()
    {
        // Seconds left until the next cookie are 10 minus the whole seconds since lastCookie,
        // which goes negative when overdue.
        Int64 cookieTime = DELAY_COOKIE_SECONDS - ((DateTime.Now.ToFileTime() - lastCookie.ToFileTime()) / TimeSpan.TicksPerSecond);
        cookieBarScript.SetSeconds((int)(cookieTime));

        if (cookieTime <= 0)
        {
            if (currentCookies < MAX_COOKIES)
            {
                // For example, a cookieTime of -25 gives 25 / 10 = 2 overdue, so 3 cookies are
                // added before clamping.
                int overdueCookies = -(int)cookieTime / MAX_COOKIES; 
                currentCookies += overdueCookies+1;
                if(currentCookies > MAX_COOKIES) currentCookies = MAX_COOKIES;
                cookieBarScript.SetCookies(currentCookies, MAX_COOKIES);
                PlayerPrefs.SetInt("CurCookies", currentCookies);
            }
            // The sound plays and the countdown restarts from now even when the supply is full.
            cookieBarScript.PlayCookieSound();
            lastCookie = DateTime.Now;
            PlayerPrefs.SetString("LastCookie", lastCookie.ToFileTime().ToString());
            PlayerPrefs.Save();
        }
    }

    public void AddXP(int exp)
    {
        int oldCurExp = curExp;

        // Leveling example: level 1 with 40 XP gaining 30 reaches 70 ≥ 50, keeps 20 and moves to
        // level 2; each call takes at most one level.
        curExp += COOKIE_MULTIPLYER * exp;

        if (curExp >= MaxXPForLevel(level))
        {
            if (level != maxLevel)
            {
                curExp = curExp - MaxXPForLevel(level);

                level++;
                SpawnSplash();
            }
            else
            {
                // At the top level experience is clamped to 5000, and the splash shows only on the
                // gain that first reaches it.
                curExp = MaxXPForLevel(level);
                if (oldCurExp < curExp)
                {
                    SpawnSplash();
                }
            }
        }
        // Saved after every gain so progress survives a restart.
        PlayerPrefs.SetInt("Level", level);
        PlayerPrefs.SetInt("CurXP", curExp);
        PlayerPrefs.Save();

        expScript.SetExp(GetPartOfLevelBar());
        expScript.SetPoints(curExp, MaxXPForLevel(level));
    }

    void SpawnSplash()
    {
        GameObject catSplash;

        switch (level)
        {
            case 1:
                catSplash = catSplash1;
                break;
            case 2:
                catSplash = catSplash2;
                break;
            case 3:
                catSplash = catSplash3;
                break;
            case 4:
                catSplash = catSplash4;
                break;
            case 5:
                catSplash = catSplash5;
                break;
            default:
                catSplash = catSplash5;
                break;
        }

        // A full bar on the last level shows the win splash instead.
        if (level == maxLevel && curExp == MaxXPForLevel(level))
        {
            catSplash = winSplash;
        }

        GameObject catInstance = Instantiate(catSplash, new Vector3(0, 0, -1), Quaternion.identity) as GameObject;
        catInstance.transform.parent = transform;
        catInstance.transform.localPosition = new Vector3(catInstance.transform.position.x, catInstance.transform.position.y, -1);
    }

    public int MaxXPForLevel(int lvl)
    {
        // This gives the experience needed to finish each level; any value outside 1 to 4 uses
        // 5000.
        switch (lvl)
        {
            case 1:
                return 50;
            case 2:
                return 200;
            case 3:
                return 1000;
            case 4:
                return 2000;
            case 5:
                return 5000;
            default:
                return 5000;
        }
    }

    public float GetPartOfLevelBar()
    {
        // Fraction for the experience bar, so 20 of 200 gives 0.1.
        return (float) curExp/MaxXPForLevel(level);
    }

    void OnEnable()
    {
        // Subscribed only while enabled, so a disabled board ignores field clicks.
        ForegroundClikable.OnFieldClick += OnFieldClick;
    }

    void OnDisable()
    {
        ForegroundClikable.OnFieldClick -= OnFieldClick;
    }

    private void OnFieldClick(Vector3 clickPosition)
    {
        AddCookie(new Vector2(clickPosition.x, clickPosition.y));
    }
}
