/*
 * Measures the screen's aspect against a 0.8 width-to-height target, scales the stage bounds by
 * it, and widens the orthographic camera on narrower screens.
 */
using UnityEngine;

public class CameraPosition : MonoBehaviour
{
    public float definedAspect;
    public float aspectRatio;
    public float multiplyer;

    public Vector3 stageDimensions;

/*
5:4  = 1,25
4:3  = 1,33
3:2  = 1,5
16:9 = 1,78
16:10= 1,6
*/
    //Camera Size
    void Awake()
    {
        definedAspect = 0.8f;
        aspectRatio = (float)Screen.width / Screen.height;
        // For example, a 0.5625 portrait screen gives 0.8 / 0.5625 ≈ 1.42.
        multiplyer = 1 / aspectRatio * definedAspect;
        stageDimensions = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, Screen.height));
        stageDimensions *= multiplyer;
    }

    void Start()
    {
        if (aspectRatio < definedAspect)
        {
            camera.orthographicSize = camera.orthographicSize * multiplyer;
        }
    }

}
