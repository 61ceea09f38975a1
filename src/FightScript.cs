using UnityEngine;

/// <summary>
/// Removes the fight effect once its animation clip has played through.
/// </summary>
public class FightScript : MonoBehaviour {

    public AnimationClip animationClip;
	// Use this for initialization
	void Start () {
        Destroy(gameObject, animationClip.length);
	}
}
