/*
 * Shows an interstitial ad when the app regains focus and more than 120 seconds have passed since
 * the last one, trying Chartboost first and falling back to AdMob when Chartboost reports a load
 * failure. Focus starts caching. The SDK callbacks then start a coroutine that shows a notice
 * through OnGUI for 5 seconds, shows the ad and stores the time in the PlayerPrefs key LastAd.
 * Both coroutines share hasShowed, so only one ad is shown until a later focus resets it.
 */
using UnityEngine;
using System;
using System.Collections;
using ChartboostSDK;
using GoogleMobileAds.Api;

public class AllAdScript : MonoBehaviour {

	private MoreGamesScript moreGamesScript;
	private GUIStyle styleOfText;
	private GUISkin skin;
	/// <summary>
	/// Set when a show coroutine starts and cleared only in OnApplicationFocus after the 120 second
	/// gap, so further cache or load callbacks in between show nothing.
	/// </summary>
	private bool hasShowed;
	/// <summary>
	/// Set by the first Chartboost cache callback and never cleared here; once true, a focus event
	/// shows the cached interstitial directly instead of caching again.
	/// </summary>
	private bool isAlreadyCached;
	
	public string AndroidAdmobId;
	public string IOSAdmobId;
	
	string adInfoText = string.Empty;
	bool chartboostInterstitialOpened;
		
	private InterstitialAd interstitial;
	
	void Awake () {
		adInfoText = string.Empty;
		moreGamesScript = transform.gameObject.GetComponentInChildren<MoreGamesScript>();
		styleOfText = new GUIStyle();
		styleOfText.normal.textColor = Color.black;
		styleOfText.alignment = TextAnchor.MiddleCenter;
		styleOfText.fontSize = Screen.width/15;
		skin = Resources.Load("GUISkin") as GUISkin;
		hasShowed = false;
		chartboostInterstitialOpened = false;
		// Backdates LastAd by 1210000000 FileTime ticks, which is 121 seconds, just past the 120
		// second gap, so the first focus after Awake starts an ad load.
		PlayerPrefs.SetString("LastAd", (DateTime.Now.ToFileTime() - 1210000000).ToString());
		PlayerPrefs.Save();
	}
				
	void OnApplicationFocus (bool status) {
		if(status){
		    // FileTime ticks are 100 ns, so dividing by TicksPerSecond gives whole seconds; the division
		    // is on longs, so the fraction is dropped before the double.
		    double secondsSinceLastAd = (DateTime.Now.ToFileTime() - long.Parse(PlayerPrefs.GetString("LastAd", DateTime.Now.ToFileTime().ToString()))) / TimeSpan.TicksPerSecond;
		    if(secondsSinceLastAd > 120){
				hasShowed = false;
				AndroidLog.Log("Chartboost load begins");
				Chartboost.cacheMoreApps(CBLocation.Default);
				if(isAlreadyCached){
		            StartCoroutine(WaitAndShowChartboost());
		        }
				else{
					Chartboost.cacheInterstitial(CBLocation.Default);
				}
		    }
		}
	}
	
	void OnGUI(){
		// Non-empty only during the 5 second wait in the show coroutines, which set and then clear
		// this text, so the full-screen notice appears only then.
		if(adInfoText != string.Empty){
			GUI.skin = skin;
			GUI.Box(new Rect(0, 0, Screen.width, Screen.height), adInfoText, styleOfText);
		}
	}

	void OnEnable(){
		Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
		Chartboost.didCacheInterstitial += didCacheInterstitial;
		Chartboost.didCacheMoreApps += didCacheMoreApps;
		Chartboost.didDisplayInterstitial += didDisplayInterstitial;
		Chartboost.didCloseInterstitial += didCloseInterstitial;
		ForegroundClikable.IsInterstitialOpened += IsInterstitialOpened;
	}
	
	void OnDisable(){
		Chartboost.didFailToLoadInterstitial -= didFailToLoadInterstitial;
		Chartboost.didCacheInterstitial -= didCacheInterstitial;
		Chartboost.didCacheMoreApps -= didCacheMoreApps;
		Chartboost.didDisplayInterstitial -= didDisplayInterstitial;
		Chartboost.didCloseInterstitial -= didCloseInterstitial;
		ForegroundClikable.IsInterstitialOpened -= IsInterstitialOpened;
	}
	
	void didDisplayInterstitial(CBLocation location) {
		chartboostInterstitialOpened = true;
	}
	
	void didCloseInterstitial(CBLocation location) {
		chartboostInterstitialOpened = false;
	}

	bool IsInterstitialOpened(CBLocation location){
		return chartboostInterstitialOpened;
	}
	
	void didFailToLoadInterstitial(CBLocation location, CBImpressionError error) {
		AndroidLog.Log("Admob load begins " + AndroidAdmobId);
		
		// A new AdMob interstitial is built on each Chartboost load failure, always with the
		// Android unit id, and it is shown only through its AdLoaded handler.
		interstitial = new InterstitialAd(AndroidAdmobId);
   		AdRequest request = new AdRequest.Builder()
    		.AddTestDevice(AdRequest.TestDeviceSimulator)
    		.AddTestDevice("A404E4FFD7B63C0708671CC33E38DE43")
    		.AddTestDevice("5e9217eba29b4ad53aa78205697a05a0")
    		.AddTestDevice("a81b81565b3a4dc335ecefc84f52a247")
    		.Build();
		interstitial.AdLoaded += admobAdWasLoaded;
		interstitial.LoadAd(request);
	}
	
    void admobAdWasLoaded(object sender, EventArgs args) {
		AndroidLog.Log("Admob was loaded");
        StartCoroutine(WaitAndShowAdmob());
    }
	
	void didCacheInterstitial(CBLocation location) {
		AndroidLog.Log("chartboost was loaded");
        isAlreadyCached = true;
		StartCoroutine(WaitAndShowChartboost());
	}
		
	private IEnumerator WaitAndShowChartboost() {
		if(!hasShowed){
			// Set before the wait, so a second callback arriving during the 5 seconds finds it
			// true and exits.
			hasShowed = true;
	        adInfoText = "Soon ad will be shown...";
	        yield return new WaitForSeconds(5);
			adInfoText = string.Empty;
	        Chartboost.showInterstitial(CBLocation.Default);
			// The focus check measures its 120 seconds from this timestamp.
			PlayerPrefs.SetString("LastAd", DateTime.Now.ToFileTime().ToString());
			PlayerPrefs.Save();
		}
    }
	
	private IEnumerator WaitAndShowAdmob() {
		if(!hasShowed){
			hasShowed = true;
	        adInfoText = "Ad will be shown soon...";
			
	        yield return new WaitForSeconds(5);
			adInfoText = string.Empty;				
			interstitial.Show();
			PlayerPrefs.SetString("LastAd", DateTime.Now.ToFileTime().ToString());
			PlayerPrefs.Save();
		}
    }
	
	void didCacheMoreApps(CBLocation location) {
		moreGamesScript.SetVisible();
	}
}
