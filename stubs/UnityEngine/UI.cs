// Part of the plain stand-in for the Unity engine (Unity is not available here): UI components.
// Nothing is drawn: values written can be read back.
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake() { }

		protected virtual void OnEnable() { }

		protected virtual void Start() { }

		protected virtual void OnDisable() { }
	}

	public class BaseEventData
	{
	}

	public class PointerEventData : BaseEventData
	{
	}

	public interface IEventSystemHandler
	{
	}

	public interface IPointerEnterHandler : IEventSystemHandler
	{
		void OnPointerEnter(PointerEventData eventData);
	}

	public interface IPointerExitHandler : IEventSystemHandler
	{
		void OnPointerExit(PointerEventData eventData);
	}

	public interface IPointerUpHandler : IEventSystemHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}

	public enum EventTriggerType
	{
		PointerEnter = 0,
		PointerExit = 1,
		PointerDown = 2,
		PointerUp = 3,
		PointerClick = 4
	}

	/// <summary>Plain: no pointer events are raised; the entries' callbacks run when invoked.</summary>
	public class EventTrigger : MonoBehaviour
	{
		public class TriggerEvent : Events.UnityEvent<BaseEventData>
		{
		}

		public class Entry
		{
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent();
		}

		public System.Collections.Generic.List<Entry> triggers { get; set; } = new System.Collections.Generic.List<Entry>();
	}
}

namespace UnityEngine
{
	public sealed class RectTransform : Transform
	{
		public Vector2 sizeDelta { get; set; }

		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

		/// <summary>Plain: anchored at the parent's pivot, so this is the local position's x and y.</summary>
		public Vector2 anchoredPosition
		{
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		/// <summary>The rectangle in local space: sizeDelta placed around the pivot.</summary>
		public Rect rect { get { return new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y); } }
	}

	public static class RectTransformUtility
	{
		/// <summary>Where the camera's ray through the screen point meets the rectangle's plane, in its local space.</summary>
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			localPoint = Vector2.zero;
			Vector3 origin = cam == null ? new Vector3(screenPoint.x, screenPoint.y, rect.position.z - 1f) : cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 1f));
			Vector3 direction = cam == null ? Vector3.forward : cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 2f)) - origin;
			float along = Vector3.Dot(direction, rect.forward);
			if (Mathf.Abs(along) < 1e-7f)
				return false;
			Vector3 local = rect.InverseTransformPoint(origin + direction * (Vector3.Dot(rect.position - origin, rect.forward) / along));
			localPoint = new Vector2(local.x, local.y);
			return true;
		}
	}
}

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		public static Material defaultGraphicMaterial { get; } = new Material();

		public virtual Color color { get; set; } = Color.white;

		public bool raycastTarget { get; set; } = true;
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	public class Text : MaskableGraphic
	{
		public virtual string text { get; set; } = "";
		public Font font { get; set; }

		/// <summary>Plain: no text is laid out, so its preferred width is 0.</summary>
		public virtual float preferredWidth { get { return 0f; } }
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite { get; set; }
		public float fillAmount { get; set; } = 1f;
		public bool fillClockwise { get; set; } = true;

		/// <summary>Plain: sprites have no size here, so nothing changes.</summary>
		public virtual void SetNativeSize() { }
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture { get; set; }
	}

	public class Canvas : Behaviour
	{
		public Camera worldCamera { get; set; }
	}

	public class CanvasRenderer : Component
	{
		public Material material { get; private set; }
		public Texture texture { get; private set; }

		public void SetMaterial(Material material, Texture texture)
		{
			this.material = material;
			this.texture = texture;
		}
	}

	public class Selectable : UIBehaviour
	{
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : Events.UnityEvent
		{
		}

		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
	}

	public class InputField : Selectable
	{
	}

	public abstract class LayoutGroup : UIBehaviour
	{
	}

	public class GridLayoutGroup : LayoutGroup
	{
		public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
		public Vector2 spacing { get; set; }
	}

	public static class LayoutUtility
	{
		/// <summary>Plain: nothing is laid out, so the rectangle's height stands for the preferred one.</summary>
		public static float GetPreferredHeight(RectTransform rect) { return rect.rect.height; }
	}
}
