/*
 * Lets a UI item be dragged by finger or mouse. Pointer-down starts holding it, and each Update
 * eases the item toward the pointer's world position, clamped inside up to four limit transforms.
 * Start resolves those limits once, using the assigned transforms or else scene objects named
 * TopLimit, BotLimit, LeftLimit and RightLimit, so limit positions are read only at startup.
 * Releasing the pointer or pausing the app drops the item, and when returnToStartPosition is set
 * it glides back to the local position recorded in Awake. While it is held, the item is drawn
 * above its siblings and can be scaled.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PotionDragScript : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
  /// <summary>
  /// Multiplied by Time.deltaTime to give the Lerp fraction each frame, so a value of 10 at 60 fps
  /// moves the item about 17% of the remaining gap per frame. The return trip uses this value
  /// divided by 1.5.
  /// </summary>
  public float draggingSpeed;

  public bool isHoldingItem;
  public Vector3 startPosition;
  /// <summary>
  /// Added in pixels to the pointer's screen position before conversion, so the item can sit away
  /// from the finger.
  /// </summary>
  public Vector3 offsetVector;

  [Header("Drag behaviour")]
  public Transform topLimitTransform;
  public Transform botLimitTransform;
  public Transform leftLimitTransform;
  public Transform rightLimitTransform;
  public bool scaleWhenGrabbed;
  public Vector3 scaleVector;

  /// <summary>
  /// returnToStartPosition turns the glide back on or off. returningToStartPosition marks a glide
  /// in progress: release sets it and arrival clears it.
  /// </summary>
  public bool returnToStartPosition;
  public bool returningToStartPosition;
  int startSiblingIndex;

  //PRIVATE
  Vector3 topLimit;
  Vector3 botLimit;
  Vector3 leftLimit;
  Vector3 rightLimit;

  Vector3 screenPoint;
  Vector3 targetVector;

  public void Awake() {
    isHoldingItem = false;
    // Captured before any drag as the local position the item returns to.
    startPosition = this.transform.localPosition;

    returningToStartPosition = false;
  }

  void Start() {
    SetItemBorders();
  }

  public void OnPointerDown(PointerEventData eventData) {
    Debug.Log("Draging speed " + draggingSpeed);

    isHoldingItem = true;

    if (scaleWhenGrabbed) {
      transform.localScale = scaleVector;
    }

    // The index is remembered so release can restore the item's place in the parent's draw order.
    // Being last sibling draws it on top while dragged.
    startSiblingIndex = transform.GetSiblingIndex();
    transform.SetAsLastSibling();
  }

  public void OnPointerUp(PointerEventData eventData) {
    isHoldingItem = false;
    if(scaleWhenGrabbed)
      transform.localScale = new Vector3(1f, 1f, 1f);

    // This is set even when returnToStartPosition is off, but Update needs both flags, so the item
    // then stays where it was dropped.
    returningToStartPosition = true;
    transform.SetSiblingIndex(startSiblingIndex);
  }

  /// <summary>
  /// A pause is treated like a release for holding, scale and return.
  /// </summary>
  public void OnApplicationPause(bool paused) {
    isHoldingItem = false;
    if (scaleWhenGrabbed)
      transform.localScale = new Vector3(1f, 1f, 1f);

    returningToStartPosition = true;
  }

  void Update() {
    if (isHoldingItem) {
      screenPoint = Input.mousePosition + offsetVector;
      // z only sets the depth at which ScreenToWorldPoint projects. The limits below are compared
      // in world x and y.
      screenPoint.z = 100F; //distance of the plane from the camera

      targetVector = Camera.main.ScreenToWorldPoint(screenPoint);

      ClampToBorders();

      // A fraction of 1 or more, for example speed 60 at 60 fps, reaches the target in one frame.
      // Smaller values ease toward it.
      transform.position = Vector3.Lerp(transform.position, targetVector, draggingSpeed * Time.deltaTime);
    }

    if (!isHoldingItem && returnToStartPosition && returningToStartPosition) {
      screenPoint = startPosition;
      screenPoint.z = 10F; //distance of the plane from the camera

      // Moves in local space toward startPosition with its z replaced by 10, at two thirds of the
      // drag rate.
      transform.localPosition = Vector3.Lerp(transform.localPosition, screenPoint, draggingSpeed * Time.deltaTime / 1.5f);

      // Lerp only approaches the target and never quite reaches it, so the item snaps into place
      // once it is within 0.2 units and the return ends.
      if (Vector3.Distance(transform.localPosition, screenPoint) < 0.2f) {
        transform.localPosition = screenPoint;

        returningToStartPosition = false;
      }
    }
  }

  /// <summary>
  /// A limit that is neither assigned nor found stays null, and that side is not clamped.
  /// </summary>
  void SetItemBorders() {
    //If the transforms are not null use them and don't search for the scene objects - TopLimit
    if (topLimitTransform == null) {
      if (GameObject.Find("TopLimit") == null) {
        Debug.LogWarning("There is no 'TopLimit' game object on the scene!");
      }
      else {
        topLimitTransform = GameObject.Find("TopLimit").transform;
        topLimit = topLimitTransform.position;
      }
    }
    else {
      topLimit = topLimitTransform.position;
    }

    //If the transforms are not null use them and don't search for the scene objects - BotLimit
    if (botLimitTransform == null) {
      if (GameObject.Find("BotLimit") != null) {
        botLimitTransform = GameObject.Find("BotLimit").transform;
        botLimit = botLimitTransform.position;
      }
    }
    else {
      botLimit = botLimitTransform.position;
    }

    //If the transforms are not null use them and don't search for the scene objects - LeftLimit
    if (leftLimitTransform == null) {
      if (GameObject.Find("LeftLimit") != null) {
        leftLimitTransform = GameObject.Find("LeftLimit").transform;
        leftLimit = leftLimitTransform.position;
      }
    }
    else {
      leftLimit = leftLimitTransform.position;
    }

    //If the transforms are not null use them and don't search for the scene objects - RightLimit
    if (rightLimitTransform == null) {
      if (GameObject.Find("RightLimit") != null) {
        rightLimitTransform = GameObject.Find("RightLimit").transform;
        rightLimit = rightLimitTransform.position;
      }
    }
    else {
      rightLimit = rightLimitTransform.position;
    }
  }

  ///Clamp the item border using the standard transform
  void ClampToBorders() {
    Debug.Log(topLimit);
    if (topLimitTransform && targetVector.y > topLimit.y)
      targetVector.y = topLimit.y;

    if (botLimitTransform != null && targetVector.y < botLimit.y)
      targetVector.y = botLimit.y;

    if (leftLimitTransform != null && targetVector.x < leftLimit.x)
      targetVector.x = leftLimit.x;

    if (rightLimitTransform != null && targetVector.x > rightLimit.x)
      targetVector.x = rightLimit.x;
  }
}
