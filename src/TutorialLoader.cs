/*
 * Keeps the screen awake and shows the tutorial only on first launch, skipping to MainLevel
 * afterwards.
 */
using UnityEngine;

public class TutorialLoader : MonoBehaviour 
{

	void Awake()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		int showTutorial = PlayerPrefs.GetInt ("ShowTutorial", 1);		
		if (showTutorial == 0)
		{
			Application.LoadLevel("MainLevel");

		}
		else
		{
			PlayerPrefs.SetInt("ShowTutorial", 0);
			PlayerPrefs.Save();

		}

	}
}
