/*
 * A toggle button that opens or closes the button group matching the mode of the SceneController
 * on "Main Camera". Each click plays the group's Open or Close animation and copies the open state
 * into SceneController.buttonGroupOpen. It then flips its own state and rotates the icon to match.
 * Draw mode picks between two groups depending on the static GameController.gameMode.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuButtonController : MonoBehaviour
{
    public GameObject constructButtonGroup;
    public GameObject drawButtonGroup;
    public GameObject puzzleButtonGroup;
    public GameObject constructDrawButtonGroup;

    public GameObject icon;
    /// <summary>
    /// 0 means the group is closed and the icon is turned 180 degrees; 1 means it is open. Each
    /// Click flips it.
    /// </summary>
    public int state;

    public enum buttonState
    {
        MENU
    }

    // Start is called before the first frame update
    void Start()
    {
        // Resetting the rotation before turning it makes the icon face the closed direction,
        // whatever rotation the prefab had.
        icon.transform.localRotation = Quaternion.identity;
        icon.transform.Rotate(new Vector3(0, 0, 180));
    }

    public void Click()
    {
        // The camera must be named exactly "Main Camera" and carry a SceneController. Otherwise
        // Find or GetComponent yields null and this line throws.
        switch (GameObject.Find("Main Camera").GetComponent<SceneController>().mode)
        {
            case SceneController.SceneMode.Draw:

                if (state == 0)
                {
                    // In Draw mode, the Construct game mode uses its own draw group, while Puzzle
                    // and the in-app modes use drawButtonGroup.
                    if (GameController.gameMode == (int)GameController.gameModes.Construct)
                    {
                        constructDrawButtonGroup.GetComponent<Animator>().Play("Open");                        
                    }
                    else
                    {
                        drawButtonGroup.GetComponent<Animator>().Play("Open");                        
                    }
                    GameObject.Find("Main Camera").GetComponent<SceneController>().buttonGroupOpen = true;
                }
                else
                {
                    if (GameController.gameMode == (int)GameController.gameModes.Construct)
                    {
                        constructDrawButtonGroup.GetComponent<Animator>().Play("Close");                        
                    }
                    else
                    {
                        drawButtonGroup.GetComponent<Animator>().Play("Close");                        
                    }
                    GameObject.Find("Main Camera").GetComponent<SceneController>().buttonGroupOpen = false;
                }

                break;

            // The Move and Construct scene modes both drive constructButtonGroup.
            case SceneController.SceneMode.Move:

                if (state == 0)
                {
                    constructButtonGroup.GetComponent<Animator>().Play("Open");
                    GameObject.Find("Main Camera").GetComponent<SceneController>().buttonGroupOpen = true;
                }
                else
                {
                    constructButtonGroup.GetComponent<Animator>().Play("Close");
                    GameObject.Find("Main Camera").GetComponent<SceneController>().buttonGroupOpen = false;
                }

                break;

            case SceneController.SceneMode.Puzzle:

                if (state == 0)
                {
                    puzzleButtonGroup.GetComponent<Animator>().Play("Open");
                    GameObject.Find("Main Camera").GetComponent<SceneController>().buttonGroupOpen = true;
                }
                else
                {
                    puzzleButtonGroup.GetComponent<Animator>().Play("Close");
                    GameObject.Find("Main Camera").GetComponent<SceneController>().buttonGroupOpen = false;
                }

                break;

            case SceneController.SceneMode.Construct:

                if (state == 0)
                {
                    constructButtonGroup.GetComponent<Animator>().Play("Open");
                    GameObject.Find("Main Camera").GetComponent<SceneController>().buttonGroupOpen = true;
                }
                else
                {
                    constructButtonGroup.GetComponent<Animator>().Play("Close");
                    GameObject.Find("Main Camera").GetComponent<SceneController>().buttonGroupOpen = false;
                }

                break;
        }

        // This runs even when the mode matched no case, so the icon and state can flip with no
        // group animating. Opening sets the identity rotation, and closing turns the icon back by
        // 180 degrees.
        if (state == 0)
        {
            icon.transform.localRotation = Quaternion.identity;
            state = 1;
        }
        else
        {
            icon.transform.localRotation = Quaternion.identity;
            icon.transform.Rotate(new Vector3(0,0,180));
            state = 0;
        }
    }

}
