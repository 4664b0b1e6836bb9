// Stand-in for the Unity engine's Transform, RectTransform and RectTransformUtility, written for
// this project: the parent chain, sibling order, local and world position/rotation/scale, and a UI
// rect whose anchors sit at the parent's centre, so anchoredPosition is the local x/y of the pivot. Screen
// space is world space (an overlay canvas): a camera passed in does not change the mapping.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;

		internal Transform()
		{
		}

		internal List<Transform> Siblings
		{
			get { return parentTransform != null ? parentTransform.children : Engine.roots; }
		}

		internal void ReplaceWith(Transform replacement)
		{
			replacement.go = go;
			replacement.parentTransform = parentTransform;
			replacement.children = children;
			replacement.localPos = localPos;
			replacement.localRot = localRot;
			replacement.localScl = localScl;
			List<Transform> siblings = Siblings;
			siblings[siblings.IndexOf(this)] = replacement;
			foreach (Transform child in children)
				child.parentTransform = replacement;
			go.components[go.components.IndexOf(this)] = replacement;
			go.transformComponent = replacement;
		}

		public Vector3 localPosition
		{
			get { return localPos; }
			set { localPos = value; }
		}

		public Quaternion localRotation
		{
			get { return localRot; }
			set { localRot = value; }
		}

		public Vector3 localScale
		{
			get { return localScl; }
			set { localScl = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return localRot.eulerAngles; }
			set { localRot = Quaternion.Euler(value); }
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
			set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
			set { localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale
		{
			get { return parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl); }
		}

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value, true); }
		}

		public Transform root
		{
			get { return parentTransform == null ? this : parentTransform.root; }
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 local = localPos + localRot * Vector3.Scale(localScl, point);
			return parentTransform == null ? local : parentTransform.TransformPoint(local);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 local = (parentTransform == null ? point : parentTransform.InverseTransformPoint(point)) - localPos;
			local = Quaternion.Inverse(localRot) * local;
			return new Vector3(Divide(local.x, localScl.x), Divide(local.y, localScl.y), Divide(local.z, localScl.z));
		}

		static float Divide(float value, float scale)
		{
			return scale == 0f ? 0f : value / scale;
		}

		public void SetParent(Transform newParent)
		{
			SetParent(newParent, true);
		}

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (ReferenceEquals(newParent, parentTransform))
				return;
			Vector3 worldPos = position;
			Quaternion worldRot = rotation;
			Vector3 worldScale = lossyScale;
			bool wasActive = go.activeInHierarchy;
			Siblings.Remove(this);
			parentTransform = newParent;
			Siblings.Add(this);
			if (worldPositionStays)
			{
				position = worldPos;
				rotation = worldRot;
				Vector3 parentScale = newParent == null ? Vector3.one : newParent.lossyScale;
				localScl = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
			}
			if (wasActive != go.activeInHierarchy)
				Engine.ActivationChanged(go, !wasActive);
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public int GetSiblingIndex()
		{
			return Siblings.IndexOf(this);
		}

		public void SetSiblingIndex(int index)
		{
			List<Transform> siblings = Siblings;
			siblings.Remove(this);
			siblings.Insert(Mathf.Clamp(index, 0, siblings.Count), this);
		}

		public void SetAsFirstSibling()
		{
			SetSiblingIndex(0);
		}

		public void SetAsLastSibling()
		{
			SetSiblingIndex(Siblings.Count);
		}

		public void Rotate(Vector3 eulers)
		{
			localRot = localRot * Quaternion.Euler(eulers);
		}

		public void Rotate(Vector3 axis, float angle)
		{
			localRot = localRot * Quaternion.AngleAxis(angle, axis);
		}

		public IEnumerator GetEnumerator()
		{
			// Enumerates a copy of the child list, so children moved or destroyed during a foreach
			// are all still visited; Unity's enumerator reads the live children by index.
			return children.ToArray().GetEnumerator();
		}
	}

	public sealed class RectTransform : Transform
	{
		public Vector2 sizeDelta { get; set; }

		public Vector2 pivot = new Vector2(0.5f, 0.5f);

		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		public Rect rect
		{
			get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); }
		}
	}

	public static class RectTransformUtility
	{
		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
		{
			Vector2 local;
			return ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out local) && rect.rect.Contains(local);
		}

		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			// This always succeeds here; Unity returns false when the ray through the screen point
			// misses the rect's plane.
			localPoint = rect.InverseTransformPoint(new Vector3(screenPoint.x, screenPoint.y, rect.position.z));
			return true;
		}

		public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
		{
			worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
			return true;
		}

		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
		{
			return new Vector2(worldPoint.x, worldPoint.y);
		}
	}
}
