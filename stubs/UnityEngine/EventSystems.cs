// Stand-in for the Unity engine (not Unity): the event system. At the start of a frame it routes
// the pointer the player moved: a press on a UI object goes to its IPointerDownHandler (and
// selects its Selectable), the release to IPointerUpHandler and, when released over the same
// handler, to IPointerClickHandler. A UI object is reached only while it is active and the nearest
// GraphicRaycaster above it is enabled. A press also sends OnMouseDown to the object whose 2D
// collider is under the pointer.
using System;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public class EventSystem
    {
        public static EventSystem current { get; set; }
        public GameObject currentSelectedGameObject { get; private set; }
        /// <summary>Taken and dropped: a press here never turns into a drag.</summary>
        public int pixelDragThreshold { set { } }
        GameObject pressed;
        bool overUI, clearOver;

        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
        public bool IsPointerOverGameObject() => overUI;

        /// <summary>host: whether a press on go would reach it.</summary>
        public bool CanReach(GameObject go)
        {
            if (go == null || !go.activeInHierarchy) return false;
            var raycaster = go.GetComponentInParent<GraphicRaycaster>();
            return raycaster != null && raycaster.enabled;
        }

        internal void ProcessInput()
        {
            if (clearOver) { overUI = false; clearOver = false; }
            var data = new PointerEventData(this);
            if (Input.PointerWentDown)
            {
                var ui = Input.downTarget;
                pressed = null;
                overUI = CanReach(ui);
                if (overUI)
                {
                    var selectable = Handler<Selectable>(ui);
                    if (selectable != currentSelectedGameObject) currentSelectedGameObject = null;
                    pressed = Handler<IPointerDownHandler>(ui);
                    Execute<IPointerDownHandler>(pressed, h => h.OnPointerDown(data));
                    pressed ??= Handler<IPointerClickHandler>(ui);
                }
                var cam = Camera.main;
                var hit = cam == null ? default : Physics2D.Raycast(cam.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                if (hit.collider != null) Engine.SendMessage(hit.collider.gameObject, "OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
            }
            if (Input.PointerWentUp)
            {
                if (pressed != null)
                {
                    Execute<IPointerUpHandler>(pressed, h => h.OnPointerUp(data));
                    if (Handler<IPointerClickHandler>(Input.overTarget) == pressed)
                        Execute<IPointerClickHandler>(pressed, h => h.OnPointerClick(data));
                }
                pressed = null;
                clearOver = true;
            }
        }

        static bool Receives(Component c) => !(c is Behaviour b) || b.isActiveAndEnabled;

        /// <summary>The first object from go up its parents that has an enabled T.</summary>
        static GameObject Handler<T>(GameObject go)
        {
            for (var t = go?.transform; t != null; t = t.parent)
                if (t.gameObject.GetComponents<T>().OfType<Component>().Any(Receives)) return t.gameObject;
            return null;
        }

        static void Execute<T>(GameObject go, Action<T> call)
        {
            if (go == null) return;
            foreach (var h in go.GetComponents<T>())
                if (h is Component c && Receives(c)) Engine.Guard(() => call(h));
        }
    }
}
