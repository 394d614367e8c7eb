using UnityEngine;

/**
 * A simple example for Umeng Analytics integration in Unity.
 */
public class Example : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
        // Don't initialize Umeng Analytics in multiple scenes.
        Umeng.Analytics.StartWithAppKeyAndChannelId("app key", "App Store");
        Umeng.Analytics.SetLogEnabled(true); // Turn on debug mode
    }

    /// <summary>
    /// Button rects are in screen pixels. Start and finish use the same level name so they pair up.
    /// </summary>
    void OnGUI()
    {
        if (GUI.Button(new Rect(150, 100, 500, 100), "StartLevel")) {
            Umeng.GA.StartLevel("your level name");
        }
        if (GUI.Button(new Rect(150, 300, 500, 100), "FinishLevel")) {
            Umeng.GA.FinishLevel("your level name");
        }
    }
}
