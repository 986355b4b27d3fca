// Stand-in for the Unity engine: pointer event data and the pointer handler interfaces.
namespace UnityEngine.EventSystems
{
    /// <summary>A pointer (touch or mouse) event.</summary>
    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
    }

    /// <summary>The UI event system (the host sends the pointer events here).</summary>
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }
    }

    /// <summary>Base of UI components; they live on a RectTransform.</summary>
    [RequireComponent(typeof(RectTransform))]
    public abstract class UIBehaviour : MonoBehaviour
    {
    }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}
