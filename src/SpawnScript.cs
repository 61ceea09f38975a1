/*
 * Each frame, adds one cat through the middleground whenever fewer than maxCats cats exist,
 * counting both spawning and active ones.
 */
using UnityEngine;

public class SpawnScript : MonoBehaviour {
    public GameObject middleground;
    public int maxCats;

    private MiddlegroundScript mgScript;

	// Use this for initialization
	void Awake () {
        maxCats = 5;
        mgScript = middleground.GetComponent<MiddlegroundScript>();
	}
	
	// Update is called once per frame
	void Update () {
        GameObject[] catsArray = GameObject.FindGameObjectsWithTag("Cat");
        GameObject[] catsSpawningArray = GameObject.FindGameObjectsWithTag("CatSpawning");
        // At most one cat is added per frame.
        if (catsArray.Length + catsSpawningArray.Length < maxCats)
        {
            mgScript.AddCat();
        }
	}
}
