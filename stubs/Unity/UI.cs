// Stand-in for the Unity engine's UI (UnityEngine.UI) and event system (UnityEngine.EventSystems),
// written for this project. Nothing is drawn: graphics keep their colour, sprite and text, and
// the event system hit-tests them (topmost first, in hierarchy order) and delivers pointer and drag
// events to the first handler up the hierarchy, as Unity's does. The host drives the pointer
// through EngineHost.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine
{
	public interface ICanvasRaycastFilter
	{
		bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
	}

	public sealed class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool blocksRaycasts = true;
	}

	public sealed class CanvasRenderer : Component
	{
	}

	public class Material : Object
	{
	}

	public enum HorizontalWrapMode
	{
		Wrap,
		Overflow
	}

	/// <summary>An image asset; the host makes one with the size its rect reports.</summary>
	public sealed class Sprite : Object
	{
		public Rect rect { get; private set; }

		public Sprite(string name, float width, float height)
		{
			this.name = name;
			rect = new Rect(0f, 0f, width, height);
		}
	}
}

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;
		public Material material;

		public RectTransform rectTransform
		{
			get { return transform as RectTransform; }
		}

		public virtual void SetNativeSize()
		{
		}
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite;

		public override void SetNativeSize()
		{
			if (sprite)
				rectTransform.sizeDelta = sprite.rect.size;
		}
	}

	public class Text : MaskableGraphic
	{
		public string text = "";
		public int fontSize = 14;
		public HorizontalWrapMode horizontalOverflow;

		/// <summary>No font is measured: each character counts as half the font size.</summary>
		public float preferredWidth
		{
			get { return text.Length * fontSize * 0.5f; }
		}
	}

	/// <summary>The content is not moved (nothing is drawn); it takes the drag so that the
	/// components beside it get the begin and end of a swipe, as Unity's does.</summary>
	public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		public bool horizontal = true;
		public bool inertia = true;
		public float elasticity = 0.1f;
		public float horizontalNormalizedPosition;

		public void OnBeginDrag(PointerEventData eventData)
		{
		}

		public void OnDrag(PointerEventData eventData)
		{
		}

		public void OnEndDrag(PointerEventData eventData)
		{
		}
	}

	public class GraphicRaycaster : UIBehaviour
	{
	}
}

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
	}

	public interface IEventSystemHandler
	{
	}

	public interface IPointerDownHandler : IEventSystemHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler : IEventSystemHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}

	public interface IPointerClickHandler : IEventSystemHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}

	public interface IPointerEnterHandler : IEventSystemHandler
	{
		void OnPointerEnter(PointerEventData eventData);
	}

	public interface IPointerExitHandler : IEventSystemHandler
	{
		void OnPointerExit(PointerEventData eventData);
	}

	public interface IInitializePotentialDragHandler : IEventSystemHandler
	{
		void OnInitializePotentialDrag(PointerEventData eventData);
	}

	public interface IBeginDragHandler : IEventSystemHandler
	{
		void OnBeginDrag(PointerEventData eventData);
	}

	public interface IDragHandler : IEventSystemHandler
	{
		void OnDrag(PointerEventData eventData);
	}

	public interface IEndDragHandler : IEventSystemHandler
	{
		void OnEndDrag(PointerEventData eventData);
	}

	public interface IDropHandler : IEventSystemHandler
	{
		void OnDrop(PointerEventData eventData);
	}

	public class BaseEventData
	{
	}

	public class PointerEventData : BaseEventData
	{
		public int pointerId;
		public Vector2 position;
		public Vector2 pressPosition;
		public GameObject pointerDrag;
		public GameObject pointerPress;
		public bool dragging;
		public bool useDragThreshold = true;
		internal bool eligibleForClick;

		public Camera pressEventCamera
		{
			get { return null; }
		}

		public Camera enterEventCamera
		{
			get { return null; }
		}
	}

	public struct RaycastResult
	{
		public GameObject gameObject;
	}

	public class EventTrigger : MonoBehaviour
	{
		[Serializable]
		public class TriggerEvent : UnityEvent<BaseEventData>
		{
		}
	}

	public class EventSystem : UIBehaviour
	{
		const float DragThreshold = 10f;
		static EventSystem instance;
		static PointerEventData pointer;
		static readonly List<GameObject> hovered = new List<GameObject>();

		public static EventSystem current
		{
			get
			{
				// Creates a kept-alive EventSystem on first use; in Unity, current is null until a
				// scene or the code adds one.
				if (!instance)
				{
					var go = new GameObject("EventSystem");
					DontDestroyOnLoad(go);
					instance = go.AddComponent<EventSystem>();
				}
				return instance;
			}
		}

		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			raycastResults.Clear();
			raycastResults.AddRange(Raycast(eventData.position).Select(g => new RaycastResult { gameObject = g }));
		}

		/// <summary>The graphics under a screen point, topmost first.</summary>
		internal static List<GameObject> Raycast(Vector2 point)
		{
			var hits = new List<GameObject>();
			foreach (Transform root in Engine.roots.ToArray())
				if (root.go.activeInHierarchy)
					Collect(root, point, null, hits);
			hits.Reverse();
			return hits;
		}

		static void Collect(Transform t, Vector2 point, UI.GraphicRaycaster raycaster, List<GameObject> hits)
		{
			GameObject go = t.gameObject;
			if (!go.activeInHierarchy)
				return;
			CanvasGroup group = go.GetComponent<CanvasGroup>();
			if (group != null && group.enabled && !group.blocksRaycasts)
				return;
			// A graphic with no GraphicRaycaster above it is still hit here; Unity hits only
			// graphics under a canvas with an enabled raycaster.
			raycaster = go.GetComponent<UI.GraphicRaycaster>() ?? raycaster;
			foreach (UI.Graphic g in go.GetComponents<UI.Graphic>())
				if (g.enabled && g.raycastTarget && (raycaster == null || raycaster.enabled)
					&& RectTransformUtility.RectangleContainsScreenPoint(g.rectTransform, point, null) && Filtered(t, point))
				{
					hits.Add(go);
					break;
				}
			foreach (Transform child in t.children.ToArray())
				Collect(child, point, raycaster, hits);
		}

		static bool Filtered(Transform t, Vector2 point)
		{
			for (; t != null; t = t.parent)
				foreach (ICanvasRaycastFilter filter in t.gameObject.GetComponents<ICanvasRaycastFilter>())
					if ((!(filter is Behaviour) || ((Behaviour)filter).enabled) && !filter.IsRaycastLocationValid(point, null))
						return false;
			return true;
		}

		static GameObject Handler<T>(GameObject go)
		{
			for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
				if (t.gameObject.GetComponents<T>().Any(h => !(h is Behaviour) || ((Behaviour)(object)h).isActiveAndEnabled))
					return t.gameObject;
			return null;
		}

		static bool Execute<T>(GameObject go, Action<T> call)
		{
			if (!go)
				return false;
			bool handled = false;
			foreach (T handler in go.GetComponents<T>())
			{
				if (handler is Behaviour && !((Behaviour)(object)handler).isActiveAndEnabled)
					continue;
				handled = true;
				try
				{
					call(handler);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
			return handled;
		}

		static void Hover(GameObject hit)
		{
			var chain = new List<GameObject>();
			for (Transform t = hit != null ? hit.transform : null; t != null; t = t.parent)
				chain.Add(t.gameObject);
			foreach (GameObject left in hovered.Where(g => !chain.Contains(g)).ToArray())
				Execute<IPointerExitHandler>(left, h => h.OnPointerExit(pointer));
			foreach (GameObject entered in chain.Where(g => !hovered.Contains(g)).Reverse().ToArray())
				Execute<IPointerEnterHandler>(entered, h => h.OnPointerEnter(pointer));
			hovered.Clear();
			hovered.AddRange(chain);
		}

		internal static void PointerDown(Vector2 position)
		{
			pointer = new PointerEventData { position = position, pressPosition = position, eligibleForClick = true };
			Input.pointerHeld = true;
			Input.pointerPosition = position;
			GameObject hit = Raycast(position).FirstOrDefault();
			Hover(hit);
			GameObject pressed = Handler<IPointerDownHandler>(hit);
			Execute<IPointerDownHandler>(pressed, h => h.OnPointerDown(pointer));
			pointer.pointerPress = pressed ?? Handler<IPointerClickHandler>(hit);
			pointer.pointerDrag = Handler<IDragHandler>(hit);
			if (pointer.pointerDrag)
				Execute<IInitializePotentialDragHandler>(pointer.pointerDrag, h => h.OnInitializePotentialDrag(pointer));
		}

		internal static void PointerMove(Vector2 position)
		{
			if (pointer == null)
				return;
			pointer.position = position;
			Input.pointerPosition = position;
			Hover(Raycast(position).FirstOrDefault());
			if (pointer.pointerDrag && !pointer.dragging
				&& (!pointer.useDragThreshold || (position - pointer.pressPosition).sqrMagnitude >= DragThreshold * DragThreshold))
			{
				Execute<IBeginDragHandler>(pointer.pointerDrag, h => h.OnBeginDrag(pointer));
				pointer.dragging = true;
			}
			if (pointer.dragging && pointer.pointerDrag)
			{
				if (pointer.pointerPress != pointer.pointerDrag)
				{
					Execute<IPointerUpHandler>(pointer.pointerPress, h => h.OnPointerUp(pointer));
					pointer.eligibleForClick = false;
					pointer.pointerPress = null;
				}
				Execute<IDragHandler>(pointer.pointerDrag, h => h.OnDrag(pointer));
			}
		}

		internal static void PointerUp(Vector2 position)
		{
			if (pointer == null)
				return;
			pointer.position = position;
			Input.pointerPosition = position;
			GameObject hit = Raycast(position).FirstOrDefault();
			Execute<IPointerUpHandler>(pointer.pointerPress, h => h.OnPointerUp(pointer));
			if (pointer.pointerPress && pointer.eligibleForClick && pointer.pointerPress == Handler<IPointerClickHandler>(hit))
				Execute<IPointerClickHandler>(pointer.pointerPress, h => h.OnPointerClick(pointer));
			if (pointer.pointerDrag && pointer.dragging)
			{
				Execute<IDropHandler>(Handler<IDropHandler>(hit), h => h.OnDrop(pointer));
				Execute<IEndDragHandler>(pointer.pointerDrag, h => h.OnEndDrag(pointer));
			}
			pointer.pointerPress = null;
			pointer.pointerDrag = null;
			pointer.dragging = false;
			Input.pointerHeld = false;
			// The hover ends on release, and PointerMove does nothing between presses, as Unity
			// treats a touch; a Unity mouse keeps its hover while the button is up.
			Hover(null);
			pointer = null;
		}
	}
}
