/*
 * Controls a sprite button, placed from the camera's stage dimensions, that opens Chartboost's
 * more-apps page. It starts hidden unless Chartboost already has more-apps content and becomes
 * visible through SetVisible. It answers ForegroundClikable's hit test and open-state queries,
 * tracking the open state from the click until Chartboost's close callback.
 */
using UnityEngine;
using ChartboostSDK;

public class MoreGamesScript : MonoBehaviour {

	private CameraPosition _cameraPosition;
	
	bool MoreAppsOpened = false;
	
	void Start () {
		renderer.enabled = Chartboost.hasMoreApps(CBLocation.Default);
		MoreAppsOpened = false;
		_cameraPosition = Camera.main.GetComponent<CameraPosition>();
		// Moves the sprite inward by half its rendered size from (-stageDimensions.x,
		// -stageDimensions.y), so it stays in that corner whatever its size.
		transform.position = new Vector3(-_cameraPosition.stageDimensions.x + transform.renderer.bounds.size.x/2, -_cameraPosition.stageDimensions.y + transform.renderer.bounds.size.y/2, transform.position.z);
	}
	
	public void SetVisible(){
		renderer.enabled = true;
	}
	
	void OnEnable(){
		Chartboost.didCloseMoreApps += didCloseMoreApps;
		ForegroundClikable.IsMoreGamesHitted += IsMoreGamesHitted;
		ForegroundClikable.OnMoreGamesClick += OnMoreGamesClick;
		ForegroundClikable.IsMoreAppsOpened += IsMoreAppsOpened;
	}
	
	void OnDisable(){
		Chartboost.didCloseMoreApps -= didCloseMoreApps;
		ForegroundClikable.IsMoreGamesHitted -= IsMoreGamesHitted;
		ForegroundClikable.OnMoreGamesClick -= OnMoreGamesClick;
		ForegroundClikable.IsMoreAppsOpened -= IsMoreAppsOpened;
	}
	
	void didCloseMoreApps(CBLocation location) {
		GA.API.Design.NewEvent("More games war closed");
		MoreAppsOpened = false;
		Debug.Log(string.Format("didCloseMoreApps at location: {0}", location));
	}

	bool IsMoreGamesHitted(Vector3 clickPosition){
		// A hidden button never reports a hit, even when the point lies inside its collider.
		if(renderer.enabled && collider2D.OverlapPoint(clickPosition)){
			return true;
		}
		return false;
	}
	
	bool IsMoreAppsOpened(){
		GA.API.Design.NewEvent("More games war opened");
		return MoreAppsOpened;
	}
	
	void OnMoreGamesClick(){
		 MoreAppsOpened = true;
		 Chartboost.showMoreApps(CBLocation.Default);
	}
}
