/*
 * Writes a message to the Unity log behind a fixed tag prefix.
 */
using System;
using UnityEngine;

public class AndroidLog : MonoBehaviour
{

    public static void Log(String message)
    {
        print("gameofcats_log " + message);
    }

}
