// Stand-in of the Unity engine: Transform and RectTransform (the tree: parent, ordered children, Find, local and world placement).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform m_Parent;
		[NonSerialized] internal List<Transform> m_Children = new List<Transform>();
		Vector3 m_LocalPosition = Vector3.zero;
		Quaternion m_LocalRotation = Quaternion.identity;
		Vector3 m_LocalScale = Vector3.one;

		internal Transform() { }

		public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
		public Transform root { get { Transform _t = this; while (_t.m_Parent != null) _t = _t.m_Parent; return _t; } }
		public int childCount { get { return m_Children.Count; } }
		// on a placeholder a child past the last is made, blank, as Find makes a missing one
		public Transform GetChild(int index)
		{
			while (gameObject.m_IsPlaceholder && index >= m_Children.Count) Engine.MakePlaceholderPath(this, "Child_" + m_Children.Count);
			return m_Children[index];
		}
		public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == m_Parent) return;
			for (Transform _t = p; _t != null; _t = _t.m_Parent)
				if (_t == this) { Debug.LogError("SetParent: a transform cannot be its own ancestor"); return; }
			Vector3 _pos = position; Quaternion _rot = rotation; Vector3 _scale = lossyScale;
			bool _wasActive = gameObject.activeInHierarchy;
			if (m_Parent != null) m_Parent.m_Children.Remove(this);
			else if (p != null) gameObject.m_Scene = null;
			if (p == null) gameObject.m_Scene = Engine.SceneDataOf(m_Parent != null ? m_Parent.gameObject : gameObject);
			m_Parent = p;
			if (p != null) p.m_Children.Add(this);
			if (worldPositionStays)
			{
				position = _pos; rotation = _rot;
				Vector3 _ps = p == null ? Vector3.one : p.lossyScale;
				m_LocalScale = new Vector3(Div(_scale.x, _ps.x), Div(_scale.y, _ps.y), Div(_scale.z, _ps.z));
			}
			if (_wasActive != gameObject.activeInHierarchy) Engine.ActiveChanged(gameObject, !_wasActive);
		}

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		public int GetSiblingIndex() { return m_Parent == null ? Engine.RootIndex(gameObject) : m_Parent.m_Children.IndexOf(this); }
		public void SetSiblingIndex(int index)
		{
			// A root keeps its place here, while Unity reorders root objects within their scene.
			if (m_Parent == null) return;
			m_Parent.m_Children.Remove(this);
			m_Parent.m_Children.Insert(Mathf.Clamp(index, 0, m_Parent.m_Children.Count), this);
		}

		// a descendant by name or path ("Child/Leaf"); on a placeholder the missing part is made
		public Transform Find(string n)
		{
			Transform _found = FindReal(n);
			if (_found == null && gameObject.m_IsPlaceholder) _found = Engine.MakePlaceholderPath(this, n);
			return _found;
		}

		internal Transform FindReal(string n)
		{
			Transform _t = this;
			foreach (string _part in n.Split('/'))
			{
				if (_part.Length == 0) continue;
				Transform _next = null;
				foreach (Transform _c in _t.m_Children)
					if (_c.name == _part) { _next = _c; break; }
				if (_next == null) return null;
				_t = _next;
			}
			return _t;
		}

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
		public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler(value); } }

		public Vector3 lossyScale
		{
			// This multiplies the scales along the axes and ignores the parents' rotation, which
			// Unity's lossyScale takes into account when a rotated parent is scaled unevenly.
			get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
		}

		public Quaternion rotation
		{
			get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}

		internal Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 _local = Quaternion.Inverse(rotation) * (p - position);
			Vector3 _s = lossyScale;
			return new Vector3(Div(_local.x, _s.x), Div(_local.y, _s.y), Div(_local.z, _s.z));
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }

		public void LookAt(Transform target, Vector3 worldUp) { LookAt(target.position); }  // the up axis is always the world's
		public void LookAt(Vector3 worldPosition)
		{
			Vector3 _dir = worldPosition - position;
			if (_dir != Vector3.zero) rotation = Quaternion.LookRotation(_dir);
		}
	}

	// placement inside the parent's rectangle; anchoredPosition is kept as localPosition's x and y
	public sealed class RectTransform : Transform
	{
		Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
		Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
		Vector2 m_SizeDelta = new Vector2(100f, 100f);
		Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

		public Vector2 anchorMin { get { return m_AnchorMin; } set { m_AnchorMin = value; } }
		public Vector2 anchorMax { get { return m_AnchorMax; } set { m_AnchorMax = value; } }
		public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
		public Vector2 pivot { get { return m_Pivot; } set { m_Pivot = value; } }

		public Vector2 anchoredPosition
		{
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		public Vector2 offsetMin
		{
			get { return anchoredPosition - Vector2.Scale(m_SizeDelta, m_Pivot); }
			set
			{
				Vector2 _d = value - offsetMin;
				m_SizeDelta -= _d;
				anchoredPosition += Vector2.Scale(_d, Vector2.one - m_Pivot);
			}
		}

		public Vector2 offsetMax
		{
			get { return anchoredPosition + Vector2.Scale(m_SizeDelta, Vector2.one - m_Pivot); }
			set
			{
				Vector2 _d = value - offsetMax;
				m_SizeDelta += _d;
				anchoredPosition += Vector2.Scale(_d, m_Pivot);
			}
		}

		public Rect rect
		{
			get
			{
				Vector2 _size = m_SizeDelta;
				if (m_Parent is RectTransform _p) _size += Vector2.Scale(_p.rect.size, m_AnchorMax - m_AnchorMin);
				return new Rect(-Vector2.Scale(m_Pivot, _size), _size);
			}
		}

		public void GetWorldCorners(Vector3[] fourCornersArray)
		{
			Rect _r = rect;
			fourCornersArray[0] = TransformPoint(new Vector3(_r.xMin, _r.yMin));
			fourCornersArray[1] = TransformPoint(new Vector3(_r.xMin, _r.yMax));
			fourCornersArray[2] = TransformPoint(new Vector3(_r.xMax, _r.yMax));
			fourCornersArray[3] = TransformPoint(new Vector3(_r.xMax, _r.yMin));
		}
	}
}
