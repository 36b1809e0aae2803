/*
 * Runs the playground level in two stages: building a sand castle, then playing on the swing and
 * slides. Awake spawns the baby in play clothes and wires OnLevelDone and OnPhaseDone. SetPhase
 * attaches PhaseCastleActions for phase 0 and PhasePlayActions for phase 5. Phases 1 to 4 attach
 * no handler, so the castle handler keeps running through them and branches on phasesDone to pick
 * which castle level to show. Slide actions start the BabySlide coroutine to move and grow a
 * dragged item toward slideEndPos. LevelDone reports the finish at once and swaps the buttons 2
 * seconds later.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/******************* SCRIPT MANAGES A LEVEL *******************/

public class PlaygroundLevelManager : LevelManagerBase
{
    /// <summary>
    /// Index 0 is shown in Awake, index 1 after the last castle step and index 2 during play, so at
    /// least three sprites are needed.
    /// </summary>
    [Header("Thoughts")]
    public Sprite[] thoughts;

    /* -- VARIABLES ------------------------------------------ */
    [Header("Playground Level Manager")]
    public Transform slideEndPos;
    /// <summary>
    /// Start hides every child, and action 0 of the castle handler shows them one by name.
    /// </summary>
    public Transform castleHolder;
    public Transform characterHolder;
    public GameObject buttonNext;
    public GameObject buttonHome;
    [Space(10)]
    public GameObject sandPile;

    private GameObject babyPrefab;

    /* -- MONOBEHAVIOR METHODS ------------------------------- */
    void Awake()
    {       
        buttonNext.SetActive(false);
        buttonHome.SetActive(true);

        // Setup events.
        OnLevelDone.RemoveAllListeners();
        OnLevelDone.AddListener(LevelDone);
        SetPhase(0);

        OnPhaseDone.RemoveAllListeners();
        OnPhaseDone.AddListener(SetPhase);

        // Get Baby
        if (GlobalVariables.selectedCharacter != "") {
            babyPrefab = Instantiate(Resources.Load("Characters/" + GlobalVariables.selectedCharacter), characterHolder) as GameObject;
        } else {
            babyPrefab = Instantiate(Resources.Load("Characters/BabyBoy"), characterHolder) as GameObject;
        }
        babyPrefab.transform.localPosition = Vector3.zero;
        babyPrefab.transform.localScale = Vector3.one;
        // The path "AnimationHolder/CloudHolder" must exist in every character prefab, or Find
        // returns null and this line throws.
        babyPrefab.transform.Find("AnimationHolder/CloudHolder").localScale = new Vector3(2f, 2f, 2f);
        babyPrefab.GetComponent<BabyCharacter>().SetBabyClothes(BabyClothesStyle.Play);
        babyPrefab.GetComponent<BabyCharacter>().ShowThought(thoughts[0]);
    }

    /// <summary>
    /// Start runs after all Awake calls, so the castle pieces are hidden before any action can show
    /// one.
    /// </summary>
    void Start()
    {
        foreach (Transform castle in castleHolder)
        {
            castle.gameObject.SetActive(false);
        }
    }

    /* -- MAIN METHODS --------------------------------------- */
    public void SetPhase(int phaseToSet)
    {
        Debug.Log("Set Phase: " + phaseToSet);
        // Only indices 0 and 5 swap the handler. Indices 1 to 4 are logged and keep
        // PhaseCastleActions attached, so one handler serves all five castle phases.
        switch(phaseToSet)
        {
            case 0:
                OnActionDone.RemoveAllListeners();
                OnActionDone.AddListener(PhaseCastleActions);
                break;
            case 5:
                OnActionDone.RemoveAllListeners();
                OnActionDone.AddListener(PhasePlayActions);
                break;
            default: 
                Debug.Log("Phase not handeled: " + phaseToSet);
                break;
        }
    }

    /// <summary>
    /// Action 0 shows the castle piece for phasesDone and opens the popup for the next item. Action
    /// 1 prepares the first item of the next phase.
    /// </summary>
    public void PhaseCastleActions(int compleatedAction)
    {
        switch(compleatedAction)
        {
            case 0: // Pick up castle!
                GameObject.Find("Canvas").GetComponent<MenuManager>().ShowPopUpMenu(levelConfig[phasesDone].itemsInPhase[compleatedAction + 1]);
                // Phase 3 shows "Level2" again and runs effect 1 on the sand pile. Phase 4 shows
                // "Level3".
                if (phasesDone == 3) { // Castle Phase 2.1
                    castleHolder.Find("Level2").gameObject.SetActive(true);
                    castleHolder.Find("Level2").GetComponent<ItemEffect>().ExecuteEffect(0);
                    sandPile.GetComponent<ItemEffect>().ExecuteEffect(1);
                } else if (phasesDone == 4) { // Castle Phase 3
                    castleHolder.Find("Level3").gameObject.SetActive(true);
                    castleHolder.Find("Level3").GetComponent<ItemEffect>().ExecuteEffect(0);
                } else {
                    // Any other phase finds its piece by name; phasesDone 2, for example, looks up
                    // "Level2". The piece must exist under castleHolder.
                    castleHolder.Find("Level" + phasesDone).gameObject.SetActive(true);
                    castleHolder.Find("Level" + phasesDone).GetComponent<ItemEffect>().ExecuteEffect(0);
                }
                break;
            case 1: // Put on castle!
                // In phase 2 the next item is reset only after a 3-second delay, while the splash
                // and sand effects play. In every other phase it is reset at once.
                if (phasesDone == 2) { // Castle Phase 2.1
                    babyPrefab.GetComponentInChildren<Animator>().Play("Action_Splash");
                    sandPile.GetComponent<ItemEffect>().ExecuteEffect(0);
                    castleHolder.Find("Level2").GetComponent<ItemEffect>().ExecuteEffect(1);
                    Timer.Schedule(this, 3,
                                        delegate(){ 
                                            levelConfig[phasesDone + 1].itemsInPhase[0].GetComponent<ItemDrag>().ResetTargets();
                                            levelConfig[phasesDone + 1].itemsInPhase[0].GetComponent<ItemDrag>().ItemReset();
                                        } );
                } else { // All other castle phases
                    levelConfig[phasesDone + 1].itemsInPhase[0].GetComponent<ItemDrag>().ResetTargets();
                    levelConfig[phasesDone + 1].itemsInPhase[0].GetComponent<ItemDrag>().ItemReset();
                }
                // After the last castle step the baby shows the second thought.
                if (phasesDone == 4) { // Last Castle Phase
                    babyPrefab.GetComponent<BabyCharacter>().ShowThought(thoughts[1]);
                }
                break;
            default:
                Debug.Log("Action not handeled: " + compleatedAction);
                break;
        }
    }

    /// <summary>
    /// Index 0 is the swing, 1 and 2 are the two slides, and 3 is the last slide, which prepares no
    /// next item. Invoke calls ItemDrag methods by their string names, so renaming those methods
    /// breaks these calls without a compile error.
    /// </summary>
    public void PhasePlayActions(int compleatedAction)
    {
        switch(compleatedAction)
        {
            case 0: // Swing!
                babyPrefab.GetComponent<BabyCharacter>().HideThought();
                Debug.Log("Swinging started " + Time.time);
                levelConfig[phasesDone].itemsInPhase[compleatedAction].GetComponent<ItemDrag>().targets[0].GetComponentInParent<Animator>().Play("Swinging");
                babyPrefab.GetComponentInChildren<Animator>().Play("Action_Slide");
                
                // After the swing animation is done.
                Timer.Schedule(this, 5f,
                                    delegate(){ 
                                        // Five seconds after the swing starts, the swing item's
                                        // first target is removed, so the same target can't be
                                        // dropped on again.
                                        levelConfig[phasesDone].itemsInPhase[compleatedAction].GetComponent<ItemDrag>().targets.RemoveAt(0);
                                        // The Invoke delays count from when the timer fires, so
                                        // ResetTargets runs about 6 seconds after the swing and
                                        // ItemReset about 7 seconds after it.
                                        levelConfig[phasesDone].itemsInPhase[compleatedAction + 1].GetComponent<ItemDrag>().Invoke("ResetTargets", 1);
                                        levelConfig[phasesDone].itemsInPhase[compleatedAction + 1].GetComponent<ItemDrag>().Invoke("ItemReset", 2);
                                        babyPrefab.GetComponent<BabyCharacter>().ShowThought(thoughts[2]);
                                    } );
                break;

            case 1: // Castle Slide
            case 2: // Side Slide
                babyPrefab.GetComponent<BabyCharacter>().HideThought();
                Timer.Schedule(this, 2f,
                                        delegate(){ 
                                            babyPrefab.GetComponent<BabyCharacter>().ShowThought(thoughts[2]);
                                        } );
                // ResetTargets runs after 1 second and ItemReset after 2, so the targets are ready
                // before the next item is reset.
                levelConfig[phasesDone].itemsInPhase[compleatedAction + 1].GetComponent<ItemDrag>().Invoke("ResetTargets", 1);
                levelConfig[phasesDone].itemsInPhase[compleatedAction + 1].GetComponent<ItemDrag>().Invoke("ItemReset", 2);
                StopCoroutine(BabySlide(levelConfig[phasesDone].itemsInPhase[compleatedAction].transform));
                StartCoroutine(BabySlide(levelConfig[phasesDone].itemsInPhase[compleatedAction].transform));
                break;
            
            case 3: // Ernie Slide
                babyPrefab.GetComponent<BabyCharacter>().HideThought();
                StopCoroutine(BabySlide(levelConfig[phasesDone].itemsInPhase[compleatedAction].transform));
                StartCoroutine(BabySlide(levelConfig[phasesDone].itemsInPhase[compleatedAction].transform));
                break;
            
            default:
                Debug.Log("Action not handeled: " + compleatedAction);
                break;
        }
    }

    /// <summary>
    /// GameFinish is called right away; the sound and button swap wait 2 seconds in
    /// LevelDoneCoroutine.
    /// </summary>
    public void LevelDone()
    {
        StartCoroutine(LevelDoneCoroutine());
        Debug.Log("Level is done");
        AndroidInterface.Instance.GameFinish();
    }

    /// <summary>
    /// Shrinks the slid item to 0.3 scale. After a 1-second pause it moves the item toward
    /// slideEndPos, growing it to 0.4, and turns off dragging for the whole slide.
    /// </summary>
    IEnumerator BabySlide(Transform baby)
    {
        Vector3 targetScale = new Vector3(0.4f, 0.4f, 1f);
        baby.localScale = new Vector3(0.3f, 0.3f, 1f);
        baby.GetComponentInChildren<Animator>().Play("Action_Slide");
        baby.GetComponent<ItemDrag>().isDraggable = false;

        // Both steps are worked out once, from the first frame's deltaTime. For example, a
        // distance of 10 and a deltaTime of 0.02 give 0.2 units per frame, about 50 frames
        // whatever the later frame rate. The scale distance from 0.3 to 0.4 on x and y is about
        // 0.141.
        float step = Vector3.Distance(baby.position, slideEndPos.position) * Time.deltaTime;
        float scaleStep = Vector3.Distance(baby.localScale, targetScale) * Time.deltaTime;

         yield return new WaitForSeconds(1f);
        // This stops the ItemDrag coroutine started under the name "LerpToTargetPos"; the string
        // must match that name exactly.
        baby.GetComponent<ItemDrag>().StopCoroutine("LerpToTargetPos");
        yield return null;

        // The loop ends within 0.5 units of the end point, and the final position and scale are
        // then set exactly.
        while (Vector3.Distance(baby.position, slideEndPos.position) > 0.5f)
        {
            yield return null;
            baby.position = Vector3.MoveTowards(baby.position, slideEndPos.position, step);
            baby.localScale = Vector3.MoveTowards(baby.localScale, targetScale, scaleStep);
        }
        baby.localScale = targetScale;
        baby.position = slideEndPos.position;
    }

    IEnumerator LevelDoneCoroutine()
    {
        yield return new WaitForSeconds(2f);

        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.Play_SoundFX(AudioName.LevelDone);
        }
        buttonNext.SetActive(true);
        buttonHome.SetActive(false);
    }
}
