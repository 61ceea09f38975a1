/*
 * A settings button placed in the stage's bottom-right corner that answers ForegroundClikable's
 * hit, click and open-state queries while it is enabled. Each click toggles a shared flag that
 * shows the settings canvas, hides the experience and cookie bars, and sends a design event.
 */
using UnityEngine;

public class SettingsMenuScript : MonoBehaviour {
	public Canvas canvas;

	public GameObject ExpBar;
	public GameObject CookieBar;

	private CameraPosition _cameraPosition;
	/// <summary>
	/// The flag is static, so the open state is shared by every instance; Awake resets it to
	/// closed.
	/// </summary>
	private static bool isSettingsShowed;

	void Awake()
	{
		isSettingsShowed = false;
	}

	// Use this for initialization
	void Start () 
	{
		_cameraPosition = Camera.main.GetComponent<CameraPosition>();
		this.transform.position = 
			new Vector3(_cameraPosition.stageDimensions.x - this.transform.renderer.bounds.size.x /2, 
			            -_cameraPosition.stageDimensions.y + this.transform.renderer.bounds.size.y / 2, this.transform.position.z );
	}
	
	void OnEnable()
	{
		// These handlers are removed in OnDisable, so a disabled button stops answering.
		ForegroundClikable.IsSettingsHitted += IsSettingsHitted;
		ForegroundClikable.OnSettingsClick  += OnSettingsClick;
		ForegroundClikable.IsSettingsOpened += IsSettingsOpened;
	}
	void OnDisable()
	{
		ForegroundClikable.IsSettingsHitted -= IsSettingsHitted;
		ForegroundClikable.OnSettingsClick  -= OnSettingsClick;
		ForegroundClikable.IsSettingsOpened  -= IsSettingsOpened;
	}
	
	private bool IsSettingsHitted(Vector3 clickPosition)
	{
		 

		if (this.collider2D.OverlapPoint(clickPosition))
		{
			return true;
		}
		return false;	
	}
	
	private bool IsSettingsOpened()
	{
		return isSettingsShowed;
	}
	
	public void OnSettingsClick()
	{
		isSettingsShowed = !isSettingsShowed;
		ExpBar.SetActive(!isSettingsShowed);
		CookieBar.SetActive(!isSettingsShowed);
		canvas.gameObject.SetActive(isSettingsShowed);
		GA.API.Design.NewEvent("Settings was " + (isSettingsShowed ? "opened" : "closed"));
	}
}
