// Stand-in for the engine's (Unity's) UI: sprites, rect transforms, texts, images, canvas groups and
// the event system's pointer events, as plain data. Nothing is drawn; the start delivers clicks and
// drags by calling the handler interfaces.
namespace UnityEngine
{
	public class Sprite : Object
	{
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
		public Vector2 anchoredPosition;

		public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
	}

	public class CanvasGroup : Component
	{
		public float alpha = 1;
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = string.Empty;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
		public float fillAmount = 1;
		public bool raycastTarget = true;

		public void SetNativeSize()
		{
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : Behaviour
	{
	}

	public class StandaloneInputModule : Behaviour
	{
	}

	public class PointerEventData
	{
		public Vector2 position;
	}

	public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }

	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }

	public interface IDragHandler { void OnDrag(PointerEventData eventData); }

	public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}
