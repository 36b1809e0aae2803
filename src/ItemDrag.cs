/*
 * Lets a UI item be dragged onto its targets. While it is held, and only if isDraggable, it follows
 * the pointer and hands itself once a step to each enabled target it is over; leaving a target
 * stops that target's effects. When one of its targets is done (event_TargetDone), the item stops
 * being draggable and glides onto that target. Released anywhere else it glides back to where it
 * started. ItemReset shows it at its start, draggable again; ResetTargets makes its targets
 * reachable again; Initialize records the start anew and gives the item back the state the scene
 * gave it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class ItemDrag : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
	public List<TargetConditionBase> targets;
	public bool isDraggable = true;
	/// <summary>
	/// World units per second of the glide onto a target or back to the start.
	/// </summary>
	public float glideSpeed = 20f;

	Vector3 startPosition;
	bool draggableAtStart;
	bool isHoldingItem;
	int startSiblingIndex;
	/// <summary>
	/// The target the item is handing itself to, so only that target's done event moves this item.
	/// </summary>
	TargetConditionBase currentTarget;
	List<TargetConditionBase> targetsUnderItem = new List<TargetConditionBase>();

	void Awake() {
		startPosition = transform.localPosition;
		draggableAtStart = isDraggable;

		foreach (TargetConditionBase target in targets) {
			target.event_TargetDone.AddListener(() => TargetDone(target));
		}
	}

	public void OnPointerDown(PointerEventData eventData) {
		if (!isDraggable)
			return;

		StopCoroutine("LerpToTargetPos");
		isHoldingItem = true;
		// Drawn above its siblings while held, as PotionDragScript does.
		startSiblingIndex = transform.GetSiblingIndex();
		transform.SetAsLastSibling();
	}

	public void OnPointerUp(PointerEventData eventData) {
		if (!isHoldingItem)
			return;

		StopHolding();
		StartCoroutine("LerpToTargetPos", transform.parent.TransformPoint(startPosition));
	}

	void Update() {
		if (!isHoldingItem)
			return;

		Vector3 pointer = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		transform.position = new Vector3(pointer.x, pointer.y, transform.position.z);

		foreach (TargetConditionBase target in targets.ToArray()) {
			if (!isHoldingItem)
				break;

			if (target.enabled && target.gameObject.activeInHierarchy && IsOver(target.transform)) {
				if (!targetsUnderItem.Contains(target))
					targetsUnderItem.Add(target);
				currentTarget = target;
				target.TargetCondition(transform);
				currentTarget = null;
			}
			else if (targetsUnderItem.Remove(target)) {
				target.TargetEffects_Stop();
			}
		}
	}

	bool IsOver(Transform target) {
		Vector3[] corners = new Vector3[4];
		target.GetComponent<RectTransform>().GetWorldCorners(corners);
		Vector3 p = transform.position;
		return p.x >= corners[0].x && p.x <= corners[2].x && p.y >= corners[0].y && p.y <= corners[2].y;
	}

	void TargetDone(TargetConditionBase target) {
		if (target != currentTarget)
			return;

		StopHolding();
		isDraggable = false;
		StartCoroutine("LerpToTargetPos", target.transform.position);
	}

	void StopHolding() {
		isHoldingItem = false;
		transform.SetSiblingIndex(startSiblingIndex);
		foreach (TargetConditionBase target in targetsUnderItem) {
			target.TargetEffects_Stop();
		}
		targetsUnderItem.Clear();
	}

	IEnumerator LerpToTargetPos(Vector3 targetPosition) {
		targetPosition.z = transform.position.z;
		while (Vector3.Distance(transform.position, targetPosition) > 0.01f) {
			transform.position = Vector3.MoveTowards(transform.position, targetPosition, glideSpeed * Time.deltaTime);
			yield return null;
		}
		transform.position = targetPosition;
	}

	public void ItemReset() {
		// Activating first lets Awake record the start of an item that was never shown.
		gameObject.SetActive(true);
		StopCoroutine("LerpToTargetPos");
		isHoldingItem = false;
		transform.localPosition = startPosition;
		isDraggable = true;
	}

	public void ResetTargets() {
		foreach (TargetConditionBase target in targets) {
			target.TargetReset();
		}
	}

	public void Initialize() {
		StopCoroutine("LerpToTargetPos");
		isHoldingItem = false;
		startPosition = transform.localPosition;
		isDraggable = draggableAtStart;
		ResetTargets();
	}
}
