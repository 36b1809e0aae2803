// Stand-in for the Unity engine (not Unity): the UI components the scripts use. Nothing is
// drawn; graphics keep their sprite, text and colour for the player's "show".
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class VertexHelper
    {
        readonly List<Vector3> vertices = new List<Vector3>();
        public void Clear() => vertices.Clear();
    }

    public abstract class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        /// <summary>
        /// Empty in this stub; in Unity these mark the graphic so that its material or mesh is
        /// rebuilt on the next canvas update.
        /// </summary>
        public virtual void SetMaterialDirty() { }
        public virtual void SetVerticesDirty() { }
        protected virtual void OnPopulateMesh(VertexHelper vh) => vh.Clear();
    }

    public class MaskableGraphic : Graphic { }

    public sealed class Image : MaskableGraphic
    {
        public Sprite sprite;
        public Sprite overrideSprite;
    }

    public sealed class Text : MaskableGraphic
    {
        public string text = "";
    }

    public class Selectable : Behaviour, IPointerDownHandler, IPointerUpHandler
    {
        public bool interactable = true;
        public bool IsInteractable() => interactable;
        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (IsInteractable()) EventSystem.current.SetSelectedGameObject(gameObject);
        }
        public virtual void OnPointerUp(PointerEventData eventData) { }
    }

    public sealed class Button : Selectable, IPointerClickHandler
    {
        public sealed class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>
        /// The pointer button in eventData is ignored here, so any button clicks; Unity's Button
        /// reacts only to the left button.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && interactable) onClick.Invoke();
        }
    }

    public sealed class ScrollRect : Behaviour
    {
        public RectTransform content;
        float position = 1f;
        public float verticalNormalizedPosition { get => position; set => position = Mathf.Clamp01(value); }
    }

    [System.Serializable]
    public sealed class RectOffset
    {
        public int top, bottom;
    }

    public abstract class LayoutGroup : Behaviour
    {
        public RectOffset padding = new RectOffset();
    }

    public sealed class VerticalLayoutGroup : LayoutGroup
    {
        public float spacing;

        /// <summary>The layout pass: the active children in a column from the top of the rect
        /// (padding.top, then each child's height and the spacing), keeping their x.</summary>
        internal void Layout()
        {
            float top = ((RectTransform)transform).rect.height / 2 - padding.top;
            foreach (Transform child in transform)
            {
                if (!child.gameObject.activeSelf || !(child is RectTransform rt)) continue;
                float height = rt.rect.height;
                rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, top - height / 2);
                top -= height + spacing;
            }
        }
    }

    public sealed class GraphicRaycaster : Behaviour { }
}
