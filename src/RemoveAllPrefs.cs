/*
 * Erases every stored player preference, resetting level, cookies and settings.
 */
using UnityEngine;

public class RemoveAllPrefs : MonoBehaviour {

    public static void RemoveAll()
    {
        PlayerPrefs.DeleteAll();
    }
}
