/*
 * Runs a three-phase bathroom mini-game on top of LevelManagerBase. Awake spawns the chosen baby
 * under characterHolder, copies its diaper, onesie and dirt sprites onto the level's images, and
 * wires phase 0. Each ActionDoneInPhase call in the base reports the index of the action just
 * finished within the current phase. The handler for that phase then unlocks or resets the next
 * item, plays a baby animation and shows or hides the progress bar. When the base advances a
 * phase, SetPhase swaps which handler listens, and when the last phase ends LevelDone swaps the
 * home button for the next button.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class BathroomLevelManager : LevelManagerBase
{
    [Header("Bathroom Level Manager")]
    //Game Items
    [Space(10)]
    public GameObject progressBar;
    //Baby item
    [Space(10)]
    public Transform characterHolder;
    public GameObject buttonNext;
    public GameObject buttonHome;
    [Space(10)]
    public Image[] onesie;
    public Image diper;
    public Image[] dirt;

    /// <summary>
    /// The instantiated baby; the phase handlers play clips on its child Animator, so it must exist
    /// before any action is reported.
    /// </summary>
    private GameObject babyPrefab;

    void Awake()
    {
        //Set Up game
        progressBar.SetActive(false);
        buttonNext.SetActive(false);
        buttonHome.SetActive(true);

        // Clearing first leaves LevelDone as the only runtime listener on the base's level event.
        OnLevelDone.RemoveAllListeners();
        OnLevelDone.AddListener(LevelDone);

        // Phase 0 is wired by hand because the base raises OnPhaseDone only when a phase finishes,
        // passing the new index (1, 2, ...).
        SetPhase(0);
        OnPhaseDone.RemoveAllListeners();
        OnPhaseDone.AddListener(SetPhase);

        // An empty selection falls back to the BabyBoy prefab under Resources/Characters.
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
        // Moving the baby to first place among characterHolder's children draws it behind the
        // other UI under that holder.
        babyPrefab.transform.SetAsFirstSibling();
        babyPrefab.GetComponent<BabyCharacter>().SetBabyClothes(BabyClothesStyle.Naked);

        // The level's loose diaper, onesie and dirt images take the chosen baby's sprites so they
        // match its look. Both onesie arrays need at least three entries, and the baby's dirt
        // array needs at least as many sprites as this dirt array.
        diper.sprite = babyPrefab.GetComponent<BabyCharacter>().dieper.GetComponent<Image>().sprite;
        onesie[0].sprite = babyPrefab.GetComponent<BabyCharacter>().onesie[0].GetComponent<Image>().sprite;
        onesie[1].sprite = babyPrefab.GetComponent<BabyCharacter>().onesie[1].GetComponent<Image>().sprite;
        onesie[2].sprite = babyPrefab.GetComponent<BabyCharacter>().onesie[2].GetComponent<Image>().sprite;
        for (int i = 0; i < dirt.Length; i++)
        {
            dirt[i].sprite = babyPrefab.GetComponent<BabyCharacter>().dirt[i];
        }
    }

    /// <summary>
    /// Called with the index of the phase now starting, and each case replaces the single
    /// OnActionDone listener. Any other index, such as 3 once a three-phase level ends, only logs
    /// and leaves the previous handler attached.
    /// </summary>
    public void SetPhase(int phaseToSet)
    {
        Debug.Log("Set Phase: " + phaseToSet);
        switch (phaseToSet)
        {
            case 0:
                OnActionDone.RemoveAllListeners();
                OnActionDone.AddListener(PhaseOneActions);
                break;
            case 1:
                OnActionDone.RemoveAllListeners();
                OnActionDone.AddListener(PhaseTwoActions);
                break;
            case 2:
                OnActionDone.RemoveAllListeners();
                OnActionDone.AddListener(PhaseThreeActions);
                break;
            default:
                Debug.Log("Phase not handeled: " + phaseToSet);
                break;
        }
    }
    /// <summary>
    /// Receives the action index before the base increments it. phasesDone is still 0 here even for
    /// this phase's last action, which is why later-phase items are addressed by literal index.
    /// </summary>
    public void PhaseOneActions(int compleatedAction)
    {
        switch (compleatedAction)
        {
            case 0:
                // Action n readies item n+1; after item 0 is done, item 1 is reset for dragging.
                levelConfig[phasesDone].itemsInPhase[compleatedAction + 1].GetComponent<ItemDrag>().ItemReset();
                break;
            case 1:
                levelConfig[phasesDone].itemsInPhase[compleatedAction + 1].GetComponent<Button>().interactable = true;
                babyPrefab.GetComponentInChildren<Animator>().Play("Action_Giggle");
                break;
            case 2:
                // Item 2 is a button and is disabled once used. The callback given 4f resets
                // draggable item 3 and shows the progress bar again.
                levelConfig[phasesDone].itemsInPhase[compleatedAction].GetComponent<Button>().interactable = false;
                Timer.Schedule(this, 4f, () =>
                {
                    levelConfig[0].itemsInPhase[3].GetComponent<ItemDrag>().ItemReset();
                    progressBar.SetActive(true);
                });

                babyPrefab.GetComponentInChildren<Animator>().Play("Action_Giggle");
                break;
            case 3:
                levelConfig[phasesDone].itemsInPhase[compleatedAction + 1].GetComponent<ItemDrag>().ItemReset();
                babyPrefab.GetComponentInChildren<Animator>().Play("Action_Giggle");
                progressBar.SetActive(false);
                break;
            case 4:
                // Phase 1's first item is named by literal index because phasesDone has not yet
                // advanced when this runs.
                Timer.Schedule(this, 3f, () =>
                {
                    levelConfig[1].itemsInPhase[0].GetComponent<ItemDrag>().ItemReset();
                    progressBar.SetActive(true);
                });
                babyPrefab.GetComponentInChildren<Animator>().Play("Action_Splash");
                break;
            default:
                Debug.Log("Action not handeled: " + compleatedAction);
                break;
        }
    }
    //Phase 2 result actions
    public void PhaseTwoActions(int compleatedAction)
    {
        // During phase 1 phasesDone equals 1, so items come from levelConfig[1]. Actions 0 and 1
        // reset the next draggable item, and action 2 unlocks item 3's button.
        switch (compleatedAction)
        {
            case 0:
                levelConfig[phasesDone].itemsInPhase[compleatedAction + 1].GetComponent<ItemDrag>().ItemReset();
                break;
            case 1:
                levelConfig[phasesDone].itemsInPhase[compleatedAction + 1].GetComponent<ItemDrag>().ItemReset();
                break;
            case 2:
                levelConfig[phasesDone].itemsInPhase[compleatedAction + 1].GetComponent<Button>().interactable = true;
                progressBar.SetActive(false);
                break;
            case 3:
                // After the button action the baby splashes. The callback given 5f disables that
                // button, resets item 4 and enables that item's second drop target, targets[1].
                babyPrefab.GetComponentInChildren<Animator>().Play("Action_Splash");
                Timer.Schedule(this, 5f, () =>
                {
                    levelConfig[1].itemsInPhase[3].GetComponent<Button>().interactable = false;
                    levelConfig[1].itemsInPhase[4].GetComponent<ItemDrag>().ItemReset();
                    levelConfig[1].itemsInPhase[4].GetComponent<ItemDrag>().targets[1].enabled = true;
                });
                break;
            case 4:
                // phasesDone + 1 is 2 here, so the third phase's first item is readied before the
                // base switches handlers.
                levelConfig[phasesDone + 1].itemsInPhase[0].GetComponent<ItemDrag>().ItemReset();
                babyPrefab.GetComponentInChildren<Animator>().Play("Action_Giggle");
                progressBar.SetActive(true);
                break;
            default:
                Debug.Log("Action not handeled: " + compleatedAction);
                break;
        }
    }
    /// <summary>
    /// Only action 0 is handled. It marks the first option of phase 2's item 1 popup as chosen by
    /// copying that option's ItemImage sprite to the popup target and turning on its SelectedImage
    /// marker. It then opens the popup through the MenuManager on the object named Canvas.
    /// </summary>
    public void PhaseThreeActions(int compleatedAction)
    {
        switch (compleatedAction)
        {
            case 0:
                levelConfig[phasesDone].itemsInPhase[compleatedAction + 1].GetComponent<PopUpSelectItem>().target.sprite =
                     levelConfig[phasesDone].itemsInPhase[compleatedAction + 1].GetComponent<PopUpSelectItem>().contentHolder.GetChild(0).Find("ItemImage").GetComponent<Image>().sprite;

                levelConfig[phasesDone].itemsInPhase[compleatedAction + 1].GetComponent<PopUpSelectItem>().contentHolder.GetChild(0).Find("SelectedImage").gameObject.SetActive(true);
                GameObject.Find("Canvas").GetComponent<MenuManager>().ShowPopUpMenu(levelConfig[phasesDone].itemsInPhase[compleatedAction + 1]);
                babyPrefab.GetComponentInChildren<Animator>().Play("Action_Giggle");
                progressBar.SetActive(false);
                break;

            default:
                Debug.Log("Action not handeled: " + compleatedAction);
                break;
        }
    }




    /// <summary>
    /// Plays the level-done sound only when a SoundManager exists, swaps the home button for the
    /// next button and reports the finish through AndroidInterface.
    /// </summary>
    public void LevelDone()
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.Play_SoundFX(AudioName.LevelDone);
        }
        buttonNext.SetActive(true);
        buttonHome.SetActive(false);
        Debug.Log("Level is done");
        AndroidInterface.Instance.GameFinish();
    }

}
