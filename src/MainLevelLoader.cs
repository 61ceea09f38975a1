/*
 * Keeps the screen awake and switches to the tutorial scene while the ShowTutorial preference is
 * 1, its default.
 */
using UnityEngine;

public class MainLevelLoader : MonoBehaviour {
    
    void Awake()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        int showTutorial = PlayerPrefs.GetInt("ShowTutorial", 1);

        if (showTutorial == 1)
        {
            Application.LoadLevel("tutorial");
        }
    }
}
