// Stand-in for Unity's Transform and RectTransform: a parent/child tree with positions that add up
// along it (no rotation or scale in the sum).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		[NonSerialized] internal Transform parentTransform;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		Vector3 local;
		Vector3 scale = Vector3.one;
		Vector3 euler;

		internal void CopyFrom(Transform other)
		{
			local = other.local;
			scale = other.scale;
			euler = other.euler;
		}

		public Vector3 localPosition
		{
			get { return local; }
			set { local = value; }
		}

		public Vector3 position
		{
			get { return parentTransform == null ? local : parentTransform.position + local; }
			set { local = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Vector3 localScale
		{
			get { return scale; }
			set { scale = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return euler; }
			set { euler = value; }
		}

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value); }
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public void SetParent(Transform newParent)
		{
			SetParent(newParent, true);
		}

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			bool was = go != null && go.activeInHierarchy;
			Vector3 world = position;
			if(parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = newParent;
			if(newParent != null) newParent.children.Add(this);
			if(worldPositionStays) position = world;
			if(go != null && !go.destroyed) Host.ActiveChanged(go, was);
		}

		/// <summary>A direct child by name; a path such as "a/b" walks down.</summary>
		public Transform FindChild(string path)
		{
			Transform current = this;
			foreach(string part in path.Split('/'))
			{
				Transform next = null;
				foreach(Transform child in current.children)
				{
					if(child.name == part) { next = child; break; }
				}
				if(next == null) return null;
				current = next;
			}
			return current;
		}

		public Transform Find(string path)
		{
			return FindChild(path);
		}
	}

	public class RectTransform : Transform
	{
		Vector2 size = new Vector2(100, 100);

		public Vector2 sizeDelta
		{
			get { return size; }
			set { size = value; }
		}

		/// <summary>
		/// The rect is always centred and sized by sizeDelta, as with a centre pivot and anchors
		/// that meet; in Unity the rect follows the pivot and the anchors.
		/// </summary>
		public Rect rect
		{
			get { return new Rect(-size.x / 2, -size.y / 2, size.x, size.y); }
		}
	}
}
