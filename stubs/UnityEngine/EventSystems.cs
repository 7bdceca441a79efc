// Stand-in of the Unity engine: EventSystems (the handler interfaces and the event data; there is no pointer, so nothing raises them but code).

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	/// <summary>
	/// Each interface with an empty body here declares no handler method, unlike Unity, where each
	/// one requires its own method, such as OnPointerEnter, from the class implementing it.
	/// </summary>
	public interface IPointerEnterHandler : IEventSystemHandler { }
	public interface IPointerExitHandler : IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { }
	public interface IInitializePotentialDragHandler : IEventSystemHandler { }
	public interface IBeginDragHandler : IEventSystemHandler { }
	public interface IDragHandler : IEventSystemHandler { }
	public interface IEndDragHandler : IEventSystemHandler { }
	public interface IDropHandler : IEventSystemHandler { }
	public interface IScrollHandler : IEventSystemHandler { }
	public interface IUpdateSelectedHandler : IEventSystemHandler { }
	public interface ISelectHandler : IEventSystemHandler { }
	public interface IDeselectHandler : IEventSystemHandler { }
	public interface IMoveHandler : IEventSystemHandler { }
	public interface ISubmitHandler : IEventSystemHandler { }
	public interface ICancelHandler : IEventSystemHandler { }

	public class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake() { }
	}

	public class EventSystem : UIBehaviour { }

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
		public bool dragging { get; set; }
		public Vector2 delta { get; set; }
	}

	public class AxisEventData : BaseEventData
	{
		public AxisEventData(EventSystem eventSystem) : base(eventSystem) { }
	}
}
