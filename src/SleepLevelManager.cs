/*
 * Runs a sleep-routine level built on LevelManagerBase. Awake spawns the selected baby character
 * under characterHolder, wires the level, phase and action events, and shows the first thought.
 * Each phase swaps the OnActionDone listener, so the same action index means a different step in
 * each phase. The handlers open selection pop-ups, reset draggable items, change thought bubbles
 * and play baby animations. Item lookups index into levelConfig[phasesDone].itemsInPhase, so the
 * item order in each phase's config must match the action numbers.
 */
using UnityEngine;
using UnityEngine.UI;

public class SleepLevelManager : LevelManagerBase
{
    [Header("Thoughts")]
    public Sprite[] thoughts;

    [Header("Sleep Level Manager")]
    [Space(10)] public Transform characterHolder;
    public GameObject buttonNext;
    public GameObject buttonHome;
    /// <summary>
    /// Indexed in step with replacementSprites; indices 0, 1, 3, 4 and 5 are also read as thought
    /// images, so it needs at least six entries.
    /// </summary>
    [Space(10)] public Image[] imagesToReplace;
    public Sprite[] replacementSprites;

    private GameObject babyPrefab;

    void Awake()
    {
        buttonNext.SetActive(false);
        buttonHome.SetActive(true);
        // Clearing before adding keeps LevelDone bound only once among the runtime listeners.
        OnLevelDone.RemoveAllListeners();
        OnLevelDone.AddListener(LevelDone);

        // SetPhase(0) is called directly to bind the phase one actions, and OnPhaseDone then
        // routes later phase numbers back into SetPhase.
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
            babyPrefab = Instantiate(Resources.Load("Characters/BabyBoy"), characterHolder) as GameObject;
        }
        // Local position and scale are reset so the character fits its holder whatever the
        // prefab's own transform holds.
        babyPrefab.transform.localPosition = Vector3.zero;
        babyPrefab.transform.localScale = Vector3.one;
        babyPrefab.GetComponent<BabyCharacter>().SetBabyClothes(BabyClothesStyle.Sleep);

        GameObject rattleTarget = GameObject.Find("RattleTarget");
        if (rattleTarget != null)
        {
            Transform rattle = rattleTarget.transform;
            // Reparents the rattle into the baby's torso and places it at sibling index 3 among
            // the torso's children.
            rattle.SetParent(babyPrefab.transform.Find("AnimationHolder/Torso"));
            rattle.SetSiblingIndex(3);
        }

        if (GlobalVariables.selectedCharacter == "BabyGirl")
        {
            // For BabyGirl, each image takes the replacement sprite at the same index.
            for (int i = 0; i < imagesToReplace.Length; i++)
            {
                imagesToReplace[i].sprite = replacementSprites[i];
            }
        }

        // This reads the image after any swap, so the girl variant's sprite is shown as the first
        // thought.
        babyPrefab.GetComponent<BabyCharacter>().ShowThought(imagesToReplace[3].sprite);
    }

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

    public void PhaseOneActions(int compleatedAction)
    {
        switch (compleatedAction)
        {
            case 0:
                // Action 0 opens the next item as a pop-up with its first option pre-marked as
                // selected, and hides the thought bubble.
                GameObject.Find("Canvas").GetComponent<MenuManager>().ShowPopUpMenu(levelConfig[phasesDone].itemsInPhase[compleatedAction + 1]);

                levelConfig[phasesDone].itemsInPhase[compleatedAction + 1].GetComponent<PopUpSelectItem>().contentHolder.GetChild(0).Find("SelectedImage").gameObject.SetActive(true);

                babyPrefab.GetComponent<BabyCharacter>().HideThought();
                break;
            case 1:
                // After 2 seconds, phase one's first item is moved back to a fixed world position
                // and its drag targets and state are reset, while the splash animation starts at
                // once.
                Timer.Schedule(this, 2f, () =>
                {
                    levelConfig[0].itemsInPhase[0].transform.position = new Vector3(0.5f, -3.5f, 0f);
                    levelConfig[0].itemsInPhase[0].GetComponent<ItemDrag>().ResetTargets();
                    levelConfig[0].itemsInPhase[0].GetComponent<ItemDrag>().ItemReset();
                });
                babyPrefab.GetComponentInChildren<Animator>().Play("Action_Splash");
                break;
            default:
                Debug.Log("Action not handeled: " + compleatedAction);
                break;
        }
    }

    public void PhaseTwoActions(int compleatedAction)
    {

        switch (compleatedAction)
        {
            case 0:
                levelConfig[phasesDone].itemsInPhase[compleatedAction + 1].GetComponent<ItemDrag>().ItemReset();
                babyPrefab.GetComponent<BabyCharacter>().ShowThought(imagesToReplace[4].sprite);
                break;
            case 1:
                // A scale of -1, -1 flips the item on both axes.
                levelConfig[phasesDone].itemsInPhase[compleatedAction].transform.localScale = new Vector3(-1f, -1f, 1f);

                GameObject.Find("Canvas").GetComponent<MenuManager>().ShowPopUpMenu(levelConfig[phasesDone].itemsInPhase[compleatedAction + 1]);

                babyPrefab.GetComponent<BabyCharacter>().HideThought();
                levelConfig[phasesDone].itemsInPhase[compleatedAction + 1].GetComponent<PopUpSelectItem>().contentHolder.GetChild(0).Find("SelectedImage").gameObject.SetActive(true);
                break;
            case 2:
                levelConfig[phasesDone].itemsInPhase[compleatedAction + 1].GetComponent<Button>().interactable = true;
                babyPrefab.GetComponent<BabyCharacter>().ShowThought(imagesToReplace[1].sprite);
                break;
            case 3:
                // The button is disabled and hidden before the next pop-up opens, so it cannot
                // trigger action 3 again.
                levelConfig[phasesDone].itemsInPhase[compleatedAction].GetComponent<Button>().interactable = false;
                levelConfig[phasesDone].itemsInPhase[compleatedAction].SetActive(false);

                GameObject.Find("Canvas").GetComponent<MenuManager>().ShowPopUpMenu(levelConfig[phasesDone].itemsInPhase[compleatedAction + 1]);
                break;
            case 4:
                // Uses fixed index 0 rather than phasesDone, moving phase one's first item under
                // ItemsHolder at a fixed local position.
                levelConfig[0].itemsInPhase[0].transform.SetParent(GameObject.Find("ItemsHolder").transform);
                levelConfig[0].itemsInPhase[0].transform.localPosition = new Vector3(595f, -105f, 0f);
                levelConfig[phasesDone].itemsInPhase[compleatedAction + 1].GetComponent<ItemDrag>().ItemReset();
                break;
            case 5:
                babyPrefab.GetComponent<BabyCharacter>().HideThought();
                babyPrefab.GetComponentInChildren<Animator>().Play("Action_Eat");
                // The reset of phase three's first item waits 4 seconds, while the eat animation
                // plays.
                Timer.Schedule(this, 4f, () =>
                {
                    levelConfig[2].itemsInPhase[0].GetComponent<ItemDrag>().ItemReset();
                });
                break;
            default:
                Debug.Log("Action not handeled: " + compleatedAction);
                break;
        }
    }

    public void PhaseThreeActions(int compleatedAction)
    {
        switch (compleatedAction)
        {
            case 0:
                // Action 0 removes the bib, resets the next item, returns the baby to its default
                // animation and shows the next thought.
                babyPrefab.GetComponent<BabyCharacter>().BibState(false);
                levelConfig[phasesDone].itemsInPhase[compleatedAction + 1].GetComponent<ItemDrag>().ItemReset();
                babyPrefab.GetComponentInChildren<Animator>().Play("Action_Default");
                babyPrefab.GetComponent<BabyCharacter>().ShowThought(imagesToReplace[5].sprite);
                break;
            case 1:
                GameObject.Find("Canvas").GetComponent<MenuManager>().ShowPopUpMenu(levelConfig[phasesDone].itemsInPhase[compleatedAction + 1]);

                babyPrefab.GetComponent<BabyCharacter>().HideThought();
                levelConfig[phasesDone].itemsInPhase[compleatedAction + 1].GetComponent<PopUpSelectItem>().contentHolder.GetChild(0).Find("SelectedImage").gameObject.SetActive(true);
                break;
            case 2:
                levelConfig[phasesDone].itemsInPhase[compleatedAction + 1].GetComponent<Button>().interactable = true;
                babyPrefab.GetComponent<BabyCharacter>().ShowThought(imagesToReplace[0].sprite);
                break;
            case 3:
                babyPrefab.GetComponent<BabyCharacter>().HideThought();
                // The child at path 1/0/1 is enabled for BabyGirl and the one at 1/0/0 otherwise,
                // so the pop-up's hierarchy must keep that order.
                if (GlobalVariables.selectedCharacter == "BabyGirl")
                {
                    levelConfig[phasesDone].itemsInPhase[compleatedAction + 1].transform.GetChild(1).GetChild(0).GetChild(1).gameObject.SetActive(true);
                }
                else
                {
                    levelConfig[phasesDone].itemsInPhase[compleatedAction + 1].transform.GetChild(1).GetChild(0).GetChild(0).gameObject.SetActive(true);
                }
                levelConfig[phasesDone].itemsInPhase[compleatedAction].GetComponent<Button>().interactable = false;

                GameObject.Find("Canvas").GetComponent<MenuManager>().ShowPopUpMenu(levelConfig[phasesDone].itemsInPhase[compleatedAction + 1]);
                break;
            default:
                Debug.Log("Action not handeled: " + compleatedAction);
                break;
        }
    }

    public void LevelDone()
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.Play_SoundFX(AudioName.LevelDone);
        }
        // LevelDone reads the thoughts array rather than imagesToReplace, so thoughts needs at
        // least one sprite.
        babyPrefab.GetComponent<BabyCharacter>().ShowThought(thoughts[0]);
        babyPrefab.GetComponentInChildren<Animator>().Play("Action_Sleep");
        // Reverses the button setup from Awake: Next appears and Home is hidden once the level
        // ends.
        buttonNext.SetActive(true);
        buttonHome.SetActive(false);
        Debug.Log("Level is done");
        AndroidInterface.Instance.GameFinish();
    }
}
