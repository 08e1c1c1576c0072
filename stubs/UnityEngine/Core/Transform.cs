// Stand-in for UnityEngine.Transform, RectTransform and RectTransformUtility: the hierarchy (parent,
// children, sibling order, paths) and positions with parent offsets: position = parent.position +
// parent.rotation * (parent.lossyScale * localPosition). RectTransform keeps Unity's anchor/pivot relations.
using System.Collections;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
	/// <summary>
	/// Keeps the hierarchy as a parent link and an ordered child list, or the scene's root list for
	/// a parentless object, and computes world position, rotation and scale on each read by
	/// recursing up the parents. SetParent reads the world values before Detach and Attach move the
	/// object, writes them back when world values are to stay, and then reports the earlier live
	/// state to the engine. RectTransform works out its rect from its parent's rect on every read.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		internal Vector3 m_LocalPosition;
		internal Quaternion m_LocalRotation = Quaternion.identity;
		internal Vector3 m_LocalScale = Vector3.one;

		internal Transform()
		{
		}

		internal Transform Root
		{
			get
			{
				Transform t = this;
				while ((object)t.m_Parent != null)
					t = t.m_Parent;
				return t;
			}
		}

		public Transform parent
		{
			get { return m_Parent; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform _parent)
		{
			SetParent(_parent, true);
		}

		public void SetParent(Transform _parent, bool _worldPositionStays)
		{
			if (ReferenceEquals(_parent, m_Parent))
				return;
			GameObject go = m_GameObject;
			bool wasLive = go.IsLive;
			int kind = Root.m_GameObject.m_Kind;
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			Detach();
			m_Parent = _parent;
			go.m_Kind = kind;
			Attach(-1);
			if (_worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = (object)_parent == null ? Vector3.one : _parent.lossyScale;
				m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			Engine.LiveChanged(go, wasLive);
		}

		static float Div(float _a, float _b)
		{
			return _b == 0f ? 0f : _a / _b;
		}

		// takes this out of its parent's children or its scene's root list
		internal void Detach()
		{
			if ((object)m_Parent != null)
				m_Parent.m_Children.Remove(this);
			else
				Engine.RootList(m_GameObject.m_Kind)?.Remove(m_GameObject);
		}

		// puts this back at _index (-1: last)
		void Attach(int _index)
		{
			if ((object)m_Parent != null)
				m_Parent.m_Children.Insert(_index < 0 ? m_Parent.m_Children.Count : _index, this);
			else
			{
				List<GameObject> roots = Engine.RootList(m_GameObject.m_Kind);
				roots?.Insert(_index < 0 ? roots.Count : _index, m_GameObject);
			}
		}

		public int childCount
		{
			get { return m_Children.Count; }
		}

		public Transform GetChild(int _index)
		{
			// Unity throws a UnityException for an index out of range; here the List throws
			// ArgumentOutOfRangeException.
			return m_Children[_index];
		}

		public IEnumerator GetEnumerator()
		{
			for (int i = 0; i < m_Children.Count; i++)
				yield return m_Children[i];
		}

		// a child by name or path ("a/b"), inactive ones included
		public Transform Find(string _path)
		{
			Transform t = this;
			foreach (string part in _path.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in t.m_Children)
				{
					if (child.m_GameObject.m_Name == part)
					{
						next = child;
						break;
					}
				}
				if ((object)next == null)
					return null;
				t = next;
			}
			return t;
		}

		public void SetAsFirstSibling()
		{
			Detach();
			Attach(0);
		}

		public void SetAsLastSibling()
		{
			Detach();
			Attach(-1);
		}

		public Vector3 localPosition
		{
			get { return m_LocalPosition; }
			set { m_LocalPosition = value; }
		}

		public Quaternion localRotation
		{
			// Setter only here; Unity's localRotation also has a getter.
			set { m_LocalRotation = value; }
		}

		public Vector3 localScale
		{
			get { return m_LocalScale; }
			set { m_LocalScale = value; }
		}

		public Vector3 position
		{
			get { return (object)m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = (object)m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return (object)m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = (object)m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			get { return (object)m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		public Vector3 forward
		{
			get { return rotation * new Vector3(0f, 0f, 1f); }
		}

		public void SetPositionAndRotation(Vector3 _position, Quaternion _rotation)
		{
			position = _position;
			rotation = _rotation;
		}

		public void LookAt(Transform _target)
		{
			LookAt(_target, Vector3.up);
		}

		public void LookAt(Transform _target, Vector3 _worldUp)
		{
			Vector3 dir = _target.position - position;
			if (dir.sqrMagnitude > 0f)
				rotation = Quaternion.LookRotation(dir, _worldUp);
		}

		internal Vector3 TransformPoint(Vector3 _point)
		{
			return position + rotation * Vector3.Scale(lossyScale, _point);
		}

		public Vector3 InverseTransformPoint(Vector3 _point)
		{
			Vector3 p = Quaternion.Inverse(rotation) * (_point - position);
			Vector3 s = lossyScale;
			return new Vector3(Div(p.x, s.x), Div(p.y, s.y), Div(p.z, s.z));
		}

		// AddComponent<RectTransform> (or a GameObject made with it) turns the Transform into a RectTransform
		internal void ReplaceWithRectTransform()
		{
			RectTransform rt = new RectTransform();
			rt.m_GameObject = m_GameObject;
			rt.m_Awoken = m_Awoken;
			rt.m_EnabledCalled = m_EnabledCalled;
			rt.m_Parent = m_Parent;
			rt.m_LocalPosition = m_LocalPosition;
			rt.m_LocalRotation = m_LocalRotation;
			rt.m_LocalScale = m_LocalScale;
			if ((object)m_Parent != null)
				m_Parent.m_Children[m_Parent.m_Children.IndexOf(this)] = rt;
			foreach (Transform child in m_Children)
			{
				child.m_Parent = rt;
				rt.m_Children.Add(child);
			}
			m_GameObject.m_Components[0] = rt;
			m_GameObject.m_Transform = rt;
			m_Destroyed = true;
		}
	}

	public sealed class RectTransform : Transform
	{
		internal Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
		internal Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
		internal Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
		internal Vector2 m_SizeDelta = new Vector2(100f, 100f);

		internal RectTransform()
		{
		}

		public Vector2 sizeDelta
		{
			get { return m_SizeDelta; }
			set { m_SizeDelta = value; }
		}

		// the anchor reference point in the parent's rect (the parent's pivot space)
		Vector2 AnchorReference()
		{
			RectTransform p = m_Parent as RectTransform;
			if ((object)p == null)
				return Vector2.zero;
			Rect r = p.rect;
			return new Vector2(r.x + r.width * Mathf.Lerp(m_AnchorMin.x, m_AnchorMax.x, m_Pivot.x),
				r.y + r.height * Mathf.Lerp(m_AnchorMin.y, m_AnchorMax.y, m_Pivot.y));
		}

		public Vector2 anchoredPosition
		{
			get { Vector2 a = AnchorReference(); return new Vector2(m_LocalPosition.x - a.x, m_LocalPosition.y - a.y); }
			set { Vector2 a = AnchorReference(); m_LocalPosition = new Vector3(value.x + a.x, value.y + a.y, m_LocalPosition.z); }
		}

		public Rect rect
		{
			get
			{
				Vector2 size = m_SizeDelta;
				RectTransform p = m_Parent as RectTransform;
				if ((object)p != null)
				{
					Rect pr = p.rect;
					size = new Vector2(size.x + pr.width * (m_AnchorMax.x - m_AnchorMin.x), size.y + pr.height * (m_AnchorMax.y - m_AnchorMin.y));
				}
				return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
			}
		}

		public Vector2 offsetMin
		{
			get { return anchoredPosition - Vector2.Scale(m_SizeDelta, m_Pivot); }
			set
			{
				Vector2 offset = value - offsetMin;
				Vector2 ap = anchoredPosition;
				m_SizeDelta -= offset;
				anchoredPosition = ap + Vector2.Scale(offset, Vector2.one - m_Pivot);
			}
		}

		public Vector2 offsetMax
		{
			get { return anchoredPosition + Vector2.Scale(m_SizeDelta, Vector2.one - m_Pivot); }
			set
			{
				Vector2 offset = value - offsetMax;
				Vector2 ap = anchoredPosition;
				m_SizeDelta += offset;
				anchoredPosition = ap + Vector2.Scale(offset, m_Pivot);
			}
		}
	}

	public static class RectTransformUtility
	{
		// the rect's corners in world space are screen points for an overlay canvas
		public static bool RectangleContainsScreenPoint(RectTransform _rect, Vector2 _screenPoint)
		{
			// Unlike Unity, which projects the point onto the rect's plane, this ignores the
			// rect's rotation.
			Vector3 p = _rect.position;
			Vector3 s = _rect.lossyScale;
			Rect r = _rect.rect;
			return _screenPoint.x >= p.x + r.xMin * s.x && _screenPoint.x <= p.x + r.xMax * s.x
				&& _screenPoint.y >= p.y + r.yMin * s.y && _screenPoint.y <= p.y + r.yMax * s.y;
		}
	}
}
