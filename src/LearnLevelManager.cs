/*
 * Tracks a set of learning mini-games, each one of phase 0's items in LevelManagerBase, and
 * finishes the level once each has reported completion. Awake sizes the finished flags to phase 0
 * and subscribes CheckLearnMiniGame to the GameEventListener_Int on the same object, which passes
 * the mini-game's index.
 */
using UnityEngine;
using UnityEngine.Events;

public class LearnLevelManager : LevelManagerBase
{
    [Header("Learn Level Manager")]
    //Game Characted
    [Space(10)]
    public Transform characterHolder;

    public GameObject buttonNext;
    public GameObject buttonHome;


    private bool[] miniGamesFinished;

    private GameObject babyPrefab;

    void Awake()
    {
        // Narrow screens, with an aspect of 1.4 or less such as 4:3, recenter Canvas/Background.
        if (Camera.main.aspect <= 1.4 )
        {
            GameObject.Find("Canvas/Background").transform.localPosition = Vector3.zero;
        }

        buttonNext.SetActive(false);
        buttonHome.SetActive(true);

        //Set Up mini game items
        miniGamesFinished = new bool[levelConfig[0].itemsInPhase.Length];

        Debug.Log(miniGamesFinished.Length);
        // Removing before adding keeps a single subscription.
        GetComponent<GameEventListener_Int>().RemoveListener(CheckLearnMiniGame);
        GetComponent<GameEventListener_Int>().AddListener(CheckLearnMiniGame);

        OnLevelDone.RemoveAllListeners();
        OnLevelDone.AddListener(LevelDone);

        if (GlobalVariables.selectedCharacter != "")
        {
            babyPrefab = Instantiate(Resources.Load("Characters/" + GlobalVariables.selectedCharacter), characterHolder) as GameObject;
        }
        else
        {
            babyPrefab = Instantiate(Resources.Load("Characters/" + "BabyBoy"), characterHolder) as GameObject;
        }
        babyPrefab.transform.localPosition = Vector3.zero;
        babyPrefab.transform.localScale = Vector3.one;
    }

    public void CheckLearnMiniGame(int miniGameIndex)
    {
        Debug.Log("Learn mini game doned: " + miniGameIndex);
        // Only the first report per index counts toward progress and hides that item's
        // HandTutorial child; repeats are ignored.
        if (!miniGamesFinished[miniGameIndex])
        {
            miniGamesFinished[miniGameIndex] = true;
            ActionDoneInPhase();
            levelConfig[0].itemsInPhase[miniGameIndex].transform.Find("HandTutorial").gameObject.SetActive(false);
        }

    }

    public void LevelDone()
    {
        // GameFinish is called right away, while the sound and button swap run in the callback
        // given a delay value of 1.
        Timer.Schedule(this, 1, ()=> {
            if (SoundManager.Instance != null)
            {
                SoundManager.Instance.Play_SoundFX(AudioName.LevelDone);
            }
            buttonNext.SetActive(true);
            buttonHome.SetActive(false);
        });
        
        Debug.Log("Level is done");
        AndroidInterface.Instance.GameFinish();

    }
}
