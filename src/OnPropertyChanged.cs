using UnityEngine;

public class OnPropertyChanged : MonoBehaviour
    {

    public delegate void ChangeMusicProperty(int value);

    public static event ChangeMusicProperty OnMusicPropertyChanged;

    public static void MusicPropChange(int value)
    {
        // Stored first, so MusicSingleton.Awake reads the setting at the next start.
        PlayerPrefs.SetInt("Music", value);
        PlayerPrefs.Save();
        if (OnMusicPropertyChanged != null) OnMusicPropertyChanged(value);
    }
}
