/*
 * Scales the object uniformly at start so its renderer bounds fit the camera's stage.
 */
using UnityEngine;

public class ScrollSizeAndText : MonoBehaviour 
{
	private CameraPosition _cameraPosition;

	void Awake()
	{
		_cameraPosition = Camera.main.GetComponent<CameraPosition>();
			
	}
	void Start () 
	{

		float coeff = 1;
		// A sprite wider than the stage's aspect is fitted by width: with stage half-width 5 and
		// sprite width 4, coeff is 2.5.
		if (_cameraPosition.aspectRatio < this.renderer.bounds.size.x / this.renderer.bounds.size.y)
		{
			coeff = _cameraPosition.stageDimensions.x * 2 / this.renderer.bounds.size.x;
		}
		else
		{
			coeff = _cameraPosition.stageDimensions.y * 2 / this.renderer.bounds.size.y;
		}

		this.transform.localScale = new Vector3(this.transform.localScale.x * coeff, this.transform.localScale.y * coeff, 1);
	}
}
