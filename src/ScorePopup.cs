/*
 * Floats a shadowed "+score" label upward from the object's screen position, then fades it out and
 * destroys the object; nothing happens until RunAnimation is called.
 */
using UnityEngine;

public class ScorePopup : MonoBehaviour
{
    bool isRunning;
    int score;
    float targY, hitEffect;
    Vector3 screenPos;

    public GUISkin PointSkin, PointSkinShadow;
    void Awake()
    {
		isRunning = false;
		score = 0;
        screenPos = Camera.main.camera.WorldToScreenPoint(transform.position);
        // GUI y runs down from the top, unlike screen y. The position is taken once, so the label
        // ignores any later movement of the object.
        targY = Screen.height - screenPos.y;
        hitEffect = 0;


		PointSkin.label.fontSize = Screen.width / 7;
		PointSkinShadow.label.fontSize = Screen.width / 7 ;
    }
    void Update()
    {
        if (isRunning)
        {
            targY -= Time.deltaTime * 50;
        }
    }
    void OnGUI()
    {
        if (isRunning)
        {
            hitEffect += Time.deltaTime * 30;
            // The label stays opaque until hitEffect reaches 50 and is transparent at 57, where
            // the check below destroys the object.
            GUI.color = new Color(1, 1, 1, 1 - (hitEffect - 50) / 7);
            GUI.skin = PointSkinShadow;
            GUI.Label(new Rect(screenPos.x + 8, targY - 2, Screen.height / 2, Screen.width), "+" + score);
            GUI.skin = PointSkin;
            GUI.Label(new Rect(screenPos.x + 10, targY, Screen.height / 2, Screen.width), "+" + score);

        }
        if ((hitEffect - 50) / 7 >= 1)
        {
            Destroy(gameObject);
        }
    }
    public void RunAnimation(int score)
    {
        isRunning = true;
        this.score = score;
    }
}
