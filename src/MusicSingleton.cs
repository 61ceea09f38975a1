/*
 * Keeps one music player alive across scenes. The first instance persists, and any later one
 * passes on a different clip and volume, then destroys itself. Playback follows the Music
 * preference and its change event, and the play position carries over scene loads. PlayOneShot
 * plays effects at the camera when the Sound preference is 1.
 */
using UnityEngine;

public class MusicSingleton : MonoBehaviour
{

    private static MusicSingleton instance = null;
    public static MusicSingleton Instance
    {
        get { return instance; }
    }
    private int music;
    private static float currentMusicTime;

    void Awake()
    {

        music = PlayerPrefs.GetInt("Music", 1);

        if (instance != null && instance != this)
        {
            if (instance.audio.clip != this.audio.clip)
            {
                instance.audio.clip = this.audio.clip;
                instance.audio.volume = this.audio.volume;
                if (music == 1) instance.audio.Play();
            }
            DestroyImmediate(this.gameObject);
            return;
        }
        else
        {
            instance = this;
            if (music == 1) this.audio.Play();
        }


        DontDestroyOnLoad(this.gameObject);
    }

    void Update()
    {
        // Stored statically so OnLevelWasLoaded can resume from it.
        currentMusicTime = audio.time;
    }

    void OnEnable()
    {
        OnPropertyChanged.OnMusicPropertyChanged += OnMusicChange;
    }
    void OnDisable()
    {
        OnPropertyChanged.OnMusicPropertyChanged -= OnMusicChange;
    }

    void OnMusicChange(int value)
    {
        if (value == 1)
        {
            audio.Play();
        }
        else
        {
            audio.Stop();
        }
    }

    void OnLevelWasLoaded(int level)
    {
        audio.time = currentMusicTime;
    }

    public static void PlayOneShot(AudioClip clip)
    {
        int sound = PlayerPrefs.GetInt("Sound", 1);
        if (sound == 1)
        AudioSource.PlayClipAtPoint(clip, Camera.main.transform.position);
    }
}
