using UnityEngine;

public class HardwareButtonsScriptLevel : MonoBehaviour
{

    public SettingsMenuScript smScript;
    
    // Update is called once per frame
	void Update () {
	    // Escape (the Android back button) acts as a settings tap.
	    if (Input.GetKeyDown(KeyCode.Escape))
	    {
	        ForegroundClikable.OuterSettingsClick();
	    }
	}
}
