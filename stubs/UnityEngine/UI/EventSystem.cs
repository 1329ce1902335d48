// Stand-in for the engine's UnityEngine.EventSystems: UIBehaviour, EventSystem (selection with
// OnSelect/OnDeselect), the event data classes and the handler interfaces. No input is read here.
using System;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
    }

    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { this.eventSystem = eventSystem; }
        public EventSystem eventSystem { get; private set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public RaycastResult pointerCurrentRaycast { get; set; }
    }

    public class EventSystem : UIBehaviour
    {
        private GameObject m_Selected;
        private bool m_Selecting;

        // The scene's EventSystem; when the scene has none, one is made on first use.
        public static EventSystem current
        {
            get
            {
                // When the scene has no EventSystem, this stub adds a new one; in Unity, current
                // is null until an EventSystem is enabled.
                EventSystem es = FindObjectOfType<EventSystem>();
                return es != null ? es : new GameObject("EventSystem").AddComponent<EventSystem>();
            }
        }


        public void SetSelectedGameObject(GameObject selected) => SetSelectedGameObject(selected, new BaseEventData(this));

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            // A nested call made while a selection is under way returns silently here; Unity logs
            // an error before returning.
            if (m_Selecting || selected == m_Selected) return;
            m_Selecting = true;
            try
            {
                Send<IDeselectHandler>(m_Selected, h => h.OnDeselect(pointer));
                m_Selected = selected;
                Send<ISelectHandler>(m_Selected, h => h.OnSelect(pointer));
            }
            finally { m_Selecting = false; }
        }

        // Like the engine, only components that are active and enabled receive the event.
        private static void Send<T>(GameObject target, Action<T> call) where T : class
        {
            if (target == null) return;
            foreach (Component c in target.components.FindAll(x => x))
            {
                T h = c as T;
                // Here a handler that throws stops the remaining handlers and the selection
                // change; Unity's ExecuteEvents logs the exception and carries on.
                if (h != null && (!(c is Behaviour b) || b.isActiveAndEnabled)) call(h);
            }
        }
    }
}
