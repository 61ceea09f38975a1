/*
 * Draws a progress bar with immediate-mode GUI: a foreground sprite clipped to a fraction of the
 * bar width, a frame sprite over it, and a "cur/max" label below. Awake sizes everything from the
 * screen resolution and converts both atlas sprite rectangles to texture coordinates. OnGUI
 * redraws from whatever SetExp and SetPoints last stored.
 */
using UnityEngine;

public class ExpierenceScript : MonoBehaviour 
{
	private float frameMarginLeft;
	private float frameMarginTop;
	private float frameWidth;
	private float frameHeight;
	private float textFrameWidth;
	private Texture atlasForeground;
	private Texture atlasFrame;
	public Sprite foregroundTextureSprite;
	public Sprite frameTextureSprite;
	private Rect foregroundPosition;
	private Rect framePosition;

	private float percentage;
	private int curPoints;
	private int maxPoints;
	private Rect foregroundGroupRect;
	private Rect frameGroupRect;
	private Rect textGroupRect;
	private GUIStyle styleOfText;

	private GUISkin skin;


	void Awake()
	{
		percentage = 0;
		curPoints = 0; 
		maxPoints = 0; 
		// Screen sizes are ints, so these divisions truncate before the float store: a screen 1080
		// pixels high gives a 36-pixel bar.
		frameHeight = Screen.height / 30;
		frameWidth = Screen.width / 3;
		frameMarginTop = Screen.height / 20;
		frameMarginLeft = Screen.height / 20;
			
		foregroundGroupRect = new Rect (frameMarginLeft, frameMarginTop, frameMarginLeft + frameWidth, frameMarginTop + frameHeight);
		frameGroupRect = new Rect (frameMarginLeft, frameMarginTop, frameMarginLeft + frameWidth, frameMarginTop + frameHeight);
		
		textFrameWidth = Screen.width / 2;
		float fontMargin = Screen.width / 20;
		textGroupRect = new Rect (frameMarginLeft, frameMarginTop + frameHeight + fontMargin, frameMarginLeft + textFrameWidth, frameMarginTop + frameHeight + fontMargin + frameHeight);
		styleOfText = new GUIStyle ();
		styleOfText.normal.textColor = Color.black;
		styleOfText.fontSize = Screen.width / 15;
		styleOfText.alignment = TextAnchor.UpperLeft;

		// If no "GUISkin" asset exists under Resources, the as cast yields null and the next line
		// throws.
		skin = Resources.Load ("GUISkin") as GUISkin;
		skin.box.fontSize = Screen.width / 15;


		atlasForeground = foregroundTextureSprite.texture;
		atlasFrame = frameTextureSprite.texture;

		// Converts the sprite's pixel rectangle to 0–1 atlas coordinates: a sprite at x 64 in a
		// 256-wide atlas starts at u 0.25.
		foregroundPosition = new Rect(
			foregroundTextureSprite.textureRect.position.x/atlasForeground.width,
			foregroundTextureSprite.textureRect.position.y/atlasForeground.height,
			foregroundTextureSprite.textureRect.width/atlasForeground.width,
			foregroundTextureSprite.textureRect.height/atlasForeground.height
			);

		framePosition = new Rect(
			frameTextureSprite.textureRect.position.x/atlasFrame.width,
			frameTextureSprite.textureRect.position.y/atlasFrame.height,
			frameTextureSprite.textureRect.width/atlasFrame.width,
			frameTextureSprite.textureRect.height/atlasFrame.height
			);
	}
	void OnGUI() {
		GUI.skin = skin;

		// Indicator bar
		foregroundGroupRect.width = percentage * frameWidth;
	
		// The group clips what is drawn inside it. With percentage 0.5 and frameWidth 300, only
		// the left 150 pixels of the full-width fill show, under the frame drawn next.
		GUI.BeginGroup(foregroundGroupRect);
		GUI.DrawTextureWithTexCoords(new Rect(0, 0, frameWidth, frameHeight), atlasForeground, foregroundPosition);
		GUI.EndGroup();

		GUI.BeginGroup(frameGroupRect);
		GUI.DrawTextureWithTexCoords(new Rect(0, 0, frameWidth, frameHeight), atlasFrame, framePosition);
		GUI.EndGroup();

		GUI.BeginGroup(textGroupRect);
		GUI.Box(new Rect(0, 0, textFrameWidth, frameHeight), " "+curPoints+"/"+maxPoints, styleOfText); 
		GUI.EndGroup();
	}
   

	/// <summary>
	/// The value is stored unchecked; 0 gives an empty bar and 1 a full one.
	/// </summary>
	public void SetExp(float percentage)
	{
		this.percentage = percentage;
	}

	public void SetPoints(int cur, int max)
	{
		this.curPoints = cur;
		this.maxPoints = max;
	}
}
