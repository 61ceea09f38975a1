using UnityEngine;

public class OnPropertyChanged : MonoBehaviour
    {

    public delegate void ChangeMusicProperty(int value);

    public static event ChangeMusicProperty OnMusicPropertyChanged;

    public static void MusicPropChange(int value)
    {
        // Throws when nothing has subscribed.
        OnMusicPropertyChanged(value);
    }
}
