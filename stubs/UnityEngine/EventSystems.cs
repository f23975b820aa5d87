// Stand-in for Unity's UnityEngine.EventSystems: pointer data and handler interfaces (the host sends the events).
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }

    public class UIBehaviour : MonoBehaviour { }

    /// <summary>
    /// An empty component here; Unity's EventSystem drives its input modules every frame.
    /// </summary>
    public class EventSystem : UIBehaviour { }

    public class PointerEventData
    {
        public Vector2 position, pressPosition, delta;
        public PointerEventData(EventSystem eventSystem) { }
    }
}
