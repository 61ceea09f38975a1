/*
 * Draws a small HUD in the top-right corner using immediate-mode GUI: an icon cut out of a sprite
 * atlas, a current/maximum count to its left and a seconds value below it. Awake computes every
 * rectangle once from the screen size. Other code pushes values in through SetCookies and
 * SetSeconds and triggers the two sounds.
 */
using UnityEngine;

public class CookieBarScript : MonoBehaviour {

	private float frameMarginLeft;
	private float frameMarginTop;
	private float frameWidth;
	private float frameHeight;
	private float textCountFrameWidth;
	private float textSecondsFrameWidth;
	
	private Texture atlas;
	public Sprite cookieTextureSprite;
	private Rect cookiePosition;
	
	private int curCookies;
	private int maxCookies;
	private int curSeconds;
	
	private Rect cookieRect;
	private Rect countRect;
	private Rect timeRect;
		
	private GUIStyle styleOfTimeText;
	private GUIStyle styleOfCountText;
	private GUISkin skin;
	
	private AudioSource addCookieSound;
	private AudioSource notEnoughCookieSound;
	
	void Awake () {
		curCookies = 0;
		curSeconds = 0;
		maxCookies = 0;
		
		atlas = cookieTextureSprite.texture;
		// UV rectangle of the sprite inside its atlas, normalised to 0..1 as
		// DrawTextureWithTexCoords expects; for example, a 64x64 sprite at (128, 0) in a 512x512
		// atlas gives (0.25, 0, 0.125, 0.125).
		cookiePosition = new Rect(cookieTextureSprite.textureRect.position.x/atlas.width,
		             				cookieTextureSprite.textureRect.position.y/atlas.height,
		             				cookieTextureSprite.textureRect.width/atlas.width,
		             				cookieTextureSprite.textureRect.height/atlas.height);
		
		// Screen sizes are ints, so these divisions truncate: at a height of 1920 px the icon is
		// 64 px tall and the top margin is 96 px, while the width keeps the sprite's aspect ratio.
		frameHeight = Screen.height/30;
		frameWidth = frameHeight/cookieTextureSprite.textureRect.height*cookieTextureSprite.textureRect.width;
		frameMarginTop = Screen.height/20;
		// The right margin equals the top margin, so the icon sits frameMarginTop pixels in from
		// the right edge.
		frameMarginLeft = Screen.width - (frameMarginTop + frameWidth);
				
		cookieRect = new Rect(frameMarginLeft,
		             			frameMarginTop,
		             			frameMarginLeft + frameWidth,
		             			frameMarginTop + frameHeight);
		
		float textMargin = Screen.width/20;
		textCountFrameWidth = Screen.width/5;		
		countRect = new Rect(frameMarginLeft - textCountFrameWidth - textMargin,
		             			frameMarginTop,
		             			frameMarginLeft - textMargin,
		             			frameMarginTop + frameHeight);
		
		timeRect = new Rect(frameMarginLeft,
		             			frameMarginTop + frameHeight + textMargin,
		             			frameMarginLeft + frameWidth,
		             			frameMarginTop + frameHeight + textMargin + frameHeight);
		
		styleOfTimeText = new GUIStyle();
		styleOfTimeText.normal.textColor = Color.black;
		styleOfTimeText.alignment = TextAnchor.UpperCenter;
		
		styleOfCountText = new GUIStyle(styleOfTimeText);
		styleOfCountText.alignment = TextAnchor.UpperCenter;

		styleOfTimeText.fontSize = Screen.width/15;
		styleOfCountText.fontSize = Screen.width/15;
		
		skin = Resources.Load("GUISkin") as GUISkin;
		
		// Needs at least two AudioSource components on this object, and their order matters: the
		// first is the add sound and the second is the not-enough sound.
		AudioSource[] audioSources = GetComponents<AudioSource>();
		addCookieSound = audioSources[0];
		notEnoughCookieSound = audioSources[1];
	}
		
	void OnGUI () {
		
		GUI.skin = skin;
		GUI.BeginGroup(cookieRect);
		GUI.DrawTextureWithTexCoords(new Rect(0, 0,
		                                      frameWidth,
		                                      frameHeight), atlas, cookiePosition);
		GUI.EndGroup();
		
		// The count turns red when it is zero or below and black otherwise; the colour is set on
		// every GUI pass.
		if(curCookies <= 0) styleOfCountText.normal.textColor = Color.red;
		else styleOfCountText.normal.textColor = Color.black;
		
		GUI.BeginGroup(countRect);
		GUI.Box(new Rect(0, 0,
		                 textCountFrameWidth,
		                 frameHeight), curCookies + " / " + maxCookies, styleOfCountText);
		GUI.EndGroup();
		
		GUI.BeginGroup(timeRect);
		GUI.Box(new Rect(0, 0,
		                 frameWidth,
		                 frameHeight), "" + curSeconds, styleOfTimeText);
		GUI.EndGroup();
		
	}
	
	public void SetCookies(int cur, int max){
		curCookies = cur;
		maxCookies = max;
	}
	
	public void SetSeconds(int cur){
		curSeconds = cur;
	}
	
	public void PlayCookieSound(){
		MusicSingleton.PlayOneShot(addCookieSound.clip);
	}
	
	public void PlayEmptyCookieSound(){
		MusicSingleton.PlayOneShot(notEnoughCookieSound.clip);
	}
}
