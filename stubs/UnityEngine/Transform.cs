// Stands in for Unity's engine: Transform and RectTransform (hierarchy and positions; no rotation or scaling of positions).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform Parent;
		internal List<Transform> Children = new List<Transform> ();

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		// World position = parent's world position + local position
		public Vector3 position {
			get { return ReferenceEquals (Parent, null) ? localPosition : Parent.position + localPosition; }
			set { localPosition = ReferenceEquals (Parent, null) ? value : value - Parent.position; }
		}

		public Transform parent {
			get { return Parent; }
			set { SetParent (value, true); }
		}

		public void SetParent (Transform parent, bool worldPositionStays = true)
		{
			Vector3 world = position;
			if (!ReferenceEquals (Parent, null))
				Parent.Children.Remove (this);
			Parent = parent;
			if (!ReferenceEquals (parent, null))
				parent.Children.Add (this);
			if (worldPositionStays)
				position = world;
		}

		public int childCount {
			get { return Children.Count; }
		}

		public Transform GetChild (int index)
		{
			return Children [index];
		}

		public IEnumerator GetEnumerator ()
		{
			return new List<Transform> (Children).GetEnumerator ();
		}
	}

	// Anchors are not laid out: anchoredPosition is the local position's x and y; the width is
	// sizeDelta plus the anchors' share of the parent's width (stretched content).
	public class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2 (100, 100);
		public Vector2 anchorMin = new Vector2 (0.5f, 0.5f);
		public Vector2 anchorMax = new Vector2 (0.5f, 0.5f);
		public Vector2 pivot = new Vector2 (0.5f, 0.5f);

		public Vector2 anchoredPosition {
			get { return localPosition; }
			set { localPosition = new Vector3 (value.x, value.y, localPosition.z); }
		}

		public Rect rect {
			get {
				RectTransform p = Parent as RectTransform;
				float w = sizeDelta.x + (p == null ? 0 : (anchorMax.x - anchorMin.x) * p.rect.width);
				float h = sizeDelta.y + (p == null ? 0 : (anchorMax.y - anchorMin.y) * p.rect.height);
				return new Rect (-pivot.x * w, -pivot.y * h, w, h);
			}
		}

		// Upper right corner relative to the upper right anchor; setting it resizes and moves like Unity
		public Vector2 offsetMax {
			get { return new Vector2 (anchoredPosition.x + sizeDelta.x * (1 - pivot.x), anchoredPosition.y + sizeDelta.y * (1 - pivot.y)); }
			set {
				Vector2 d = value - offsetMax;
				sizeDelta = sizeDelta + d;
				anchoredPosition = anchoredPosition + new Vector2 (d.x * pivot.x, d.y * pivot.y);
			}
		}
	}
}
