/*
 * Plays its sound once on start and removes itself after its animation.
 */
using UnityEngine;

public class CatSplashScript : MonoBehaviour
{

    public AnimationClip animationClip;
    // Use this for initialization
	void Start () {
	    MusicSingleton.PlayOneShot(audio.clip);
        Destroy(gameObject, animationClip.length);
	}
}
