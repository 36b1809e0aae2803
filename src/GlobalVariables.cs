/*
 * Holds game-wide flags in static fields. Its component survives scene loads, turns off
 * multi-touch and records the app identifier, and DisableLog switches off all Unity logging.
 */
using UnityEngine;

public class GlobalVariables : MonoBehaviour
{
    public static string applicationID = "";
    public static string sceneToLoad = "";
    public static bool fullGameOwned = false;
    public static bool removeAds = false;
    public static bool unlockAll = false;
    public static string selectedCharacter = "";

    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
        Input.multiTouchEnabled = false;
        applicationID = Application.identifier;
    }

    public void DisableLog()
    {
        Debug.unityLogger.logEnabled = false;
    }
}
