/*
 * Runs the milk steps the same way as the cooking game but always reads phase 0 of levelConfig,
 * with each finished step unlocking the next draggable item. On finish it raises miniGameFinished
 * and closes the enclosing popup at once, with no delay.
 */
using UnityEngine;

public class MiniGamePrepareMilk : LevelManagerBase {
  [Header("Mini Game Prepare Milk")]
  public GameEvent miniGameFinished;

  void Awake() {
    OnLevelDone.RemoveAllListeners();
    OnLevelDone.AddListener(MiniGameFinished);

    OnActionDone.RemoveAllListeners();
    OnActionDone.AddListener(ActionDone);
  }

  /// <summary>
  /// On wide screens the content is scaled to 90%. Each child item's Initialize is deferred through
  /// Timer.Schedule.
  /// </summary>
  void OnEnable() {
    if (Camera.main.aspect >= 2.0f) {
      transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
    }

    ItemDrag[] items = GetComponentsInChildren<ItemDrag>();

    foreach (ItemDrag item in items) {
      Timer.Schedule(this, 1, () => { item.Initialize(); Debug.Log("Inicijalizujemo: " + item.transform.name); });
    }
  }

  /// <summary>
  /// Called everytime the action is done
  /// Handles each of the actions in the Mini Game
  /// </summary>
  /// <param name="compleatedAction">Compleated action.</param>
  public void ActionDone(int compleatedAction) {
    Debug.Log("akcija doned mlekce " + compleatedAction);
    // Cases 0 to 2 unlock item compleatedAction + 1, so itemsInPhase needs at least four entries.
    // Any other step is only logged.
    switch (compleatedAction) {
      case 0:
        levelConfig[0].itemsInPhase[compleatedAction + 1].GetComponent<ItemDrag>().ItemReset();
        break;
      case 1:
        levelConfig[0].itemsInPhase[compleatedAction + 1].GetComponent<ItemDrag>().ItemReset();
        break;
      case 2:
        // Item 3 also gets ResetTargets before ItemReset.
        levelConfig[0].itemsInPhase[compleatedAction + 1].GetComponent<ItemDrag>().ResetTargets();
        levelConfig[0].itemsInPhase[compleatedAction + 1].GetComponent<ItemDrag>().ItemReset();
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
    miniGameFinished.Rise();
    // The popup is looked up from the parent Menu at close time rather than cached.
    GameObject.Find("Canvas").GetComponent<MenuManager>().ClosePopUpMenu(GetComponentInParent<Menu>().gameObject);
  }
}
