/*
 * Drives the corn porridge steps. Awake makes this class's handlers the only listeners on the base
 * class's OnLevelDone and OnActionDone events. On enable, each child ItemDrag is initialized
 * through Timer.Schedule. ActionDone takes each finished step number, unlocks the next item in the
 * current phase of levelConfig and plays pot animations. When the level is done, a coroutine waits
 * four seconds, raises actionDoneInPhase and closes the parent popup through the Canvas object's
 * MenuManager.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MiniGameCooking : LevelManagerBase {
  [Header("Pot Animator")]
  public Animator pot;

  [Header("Mini Game Cooking")]
  public GameEvent actionDoneInPhase;

  GameObject popup;

  void Awake() {
    // Cached once for use in CookingFinished.
    popup = GetComponentInParent<Menu>().gameObject;

    OnLevelDone.RemoveAllListeners();
    OnLevelDone.AddListener(MiniGameFinished);

    OnActionDone.RemoveAllListeners();
    OnActionDone.AddListener(ActionDone);
  }

  void OnEnable() {
    // An aspect of 2.0 or more means the width is at least twice the height; for example,
    // 2340x1080 gives about 2.17. Such screens get 90% scale.
    if (Camera.main.aspect >= 2.0f) {
      transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
    }

    ItemDrag[] items = GetComponentsInChildren<ItemDrag>();

    foreach (ItemDrag item in items) {
      // C# foreach gives each iteration a fresh variable, so each deferred callback initializes
      // its own item.
      Timer.Schedule(this, 1, () => { item.Initialize(); });

      Debug.Log("Inicijalizujemo: " + item.transform.name);
    }
  }

  /// <summary>
  /// Called everytime the action is done
  /// Handles each of the actions in the Mini Game
  /// </summary>
  /// <param name="compleatedAction">Compleated action.</param>
  public void ActionDone(int compleatedAction) {
    // Step numbers index itemsInPhase of the current phase, and most cases unlock item
    // compleatedAction + 1 with ItemReset. The item order must therefore follow the step order.
    switch (compleatedAction) {
      // Inicijalizacija Mini igre za spremanje kukuruzne kaše
      // Okrenuti posudu da je uspravno
      case 0:
        // Tips the item by -90 degrees. Case 3 turns it back by +90.
        levelConfig[phasesDone].itemsInPhase[compleatedAction].GetComponent<RectTransform>().Rotate(new Vector3(0, 0, -90));

        //Iskljuciti dugme za stavljanje palice, omoguciti da treba da mrda u gore dole
        levelConfig[phasesDone].itemsInPhase[compleatedAction].GetComponent<Button>().enabled = false;

        //Postaviti da se aktivira item za stavljanje posude
        levelConfig[phasesDone].itemsInPhase[compleatedAction + 1].GetComponent<ItemDrag>().ItemReset();

        //Pokreni paru u posudi
        pot.Play("CornPoridge_Steaming");
        break;
      // Staviti da treba palica da mrda gore dole, 
      case 1:
        levelConfig[phasesDone].itemsInPhase[compleatedAction + 1].GetComponent<ItemDrag>().ItemReset();
        break;
      // Zavrsava se korak sa mesanjem
      case 2:
        pot.Play("CornPoridge_Spoon");

        // The next button stays disabled until the Timer callback runs. compleatedAction and
        // phasesDone are read at that time.
        Timer.Schedule(this, 3, () => {
          levelConfig[phasesDone].itemsInPhase[compleatedAction + 1].GetComponent<Button>().enabled = true;
        });
        break;
      //Pocinje sa vracanjem posude u normalu
      case 3:
        // Undoes case 0's rotation so the item is upright again.
        levelConfig[phasesDone].itemsInPhase[compleatedAction].GetComponent<RectTransform>().Rotate(new Vector3(0, 0, 90));
        levelConfig[phasesDone].itemsInPhase[compleatedAction].GetComponent<Button>().enabled = false;

        levelConfig[phasesDone].itemsInPhase[compleatedAction + 1].GetComponent<ItemDrag>().ItemReset();
        break;
      case 4:
        levelConfig[phasesDone].itemsInPhase[compleatedAction + 1].GetComponent<ItemDrag>().ItemReset();
        break;
      // The last step only plays the mixer animation. Finishing is handled through OnLevelDone.
      case 5:
        pot.Play("CornPoridge_Mixer");
        break;
      default:
        Debug.Log("Action not handeled: " + compleatedAction);
        break;
    }
  }

  /// <summary>
  /// Called after OnLevelDone is called.
  /// Handles the mini game finish
  /// </summary>
  void MiniGameFinished() {
    StartCoroutine(CookingFinished());
  }

  IEnumerator CookingFinished() {
    // Delays both the event and the popup close by four seconds of scaled time.
    yield return new WaitForSeconds(4f);
    actionDoneInPhase.Rise();
    GameObject.Find("Canvas").GetComponent<MenuManager>().ClosePopUpMenu(popup);
  }
}
