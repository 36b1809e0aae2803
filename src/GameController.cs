/*
 * Keeps a single GameController alive across scene loads and holds global static settings: game
 * mode, purchase and video flags, and notification and error texts. Awake keeps the first instance
 * and destroys later copies. When the app is paused it calls Save and SetNotification, then writes
 * PlayerPrefs; when it resumes it calls ClearNotification.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Set by the first GameController to wake, so other code can reach the surviving object
    /// through it.
    /// </summary>
    public static GameController instance;

    public SceneData[] scenes;
    public int sceneSelected;
    public int episodeSelected;
    /// <summary>
    /// Defaults to Puzzle, which is 2 because Construct starts the enum at 1 (InApp1 is 3 and
    /// InApp2 is 4).
    /// </summary>
    public static int gameMode = (int)gameModes.Puzzle;
    public static bool removeAds = false, scene1video = false, scene2video = false, scene3video = false, scene4video = false;
    public TextAsset messages;

    public static string NOTIFICATION1 = "The fairy princess is waiting for you in her kingdom! Come back and play again!", 
        NOTIFICATION2 = "Our beautiful princess needs you! Come back to give colors to her world!", 
        NOTIFICATION3 = "Color up our fairytale world! Come back and play!",
        NOINAPP = "In app purchase not available at the moment. Please check your Internet connection or try again later.",
        NOVIDEO = "Video not available at the moment. Please try again later.";

    public static bool canShowStartInterstitial = false;

    public enum gameModes
    {
        Construct = 1,
        Puzzle,
        InApp1,
        InApp2
    }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        // Destroy only takes effect at the end of the frame, so this check stops a duplicate from
        // also being marked to persist.
        if (instance == this)
        {
            DontDestroyOnLoad(gameObject);
        }

        if (Input.multiTouchEnabled)
        {
            Input.multiTouchEnabled = false;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    void OnApplicationPause(bool p)
    {
        if (p)
        {
            Save();
            SetNotification();

            // Unity writes PlayerPrefs to disk by itself on quit but not on pause, so they are
            // written explicitly here.
            PlayerPrefs.Save();
        }
        else
        {
            ClearNotification();
        }
    }

    private void OnApplicationQuit()
    {
        Save();
        SetNotification();
    }

    private void Save()
    {
    }

    private void Load()
    {
    }

    void SetNotification()
    {
    }

    void ClearNotification()
    {
    }

    private void LoadTexts()
    {
        XmlDocument xml = new XmlDocument();
        xml.LoadXml(messages.text);
        Debug.Log("TEXTS XML LOADED!");
        NOINAPP = xml.SelectSingleNode("/xml/inappunavailable").InnerText;
        NOVIDEO = xml.SelectSingleNode("/xml/videounavaiable").InnerText;
    }

}
