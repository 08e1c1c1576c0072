// Stand-in for UnityEngine.Rect, Ray, Plane and RaycastHit.
namespace UnityEngine
{
	public struct Rect
	{
		public Rect(float _x, float _y, float _width, float _height)
		{
			x = _x;
			y = _y;
			width = _width;
			height = _height;
		}

		public float x { get; set; }
		public float y { get; set; }
		public float width { get; set; }
		public float height { get; set; }

		/// <summary>
		/// Read-only here; Unity's edge, min and max properties also have setters.
		/// </summary>
		public float xMin
		{
			get { return x; }
		}

		public float yMin
		{
			get { return y; }
		}

		public float xMax
		{
			get { return x + width; }
		}

		public float yMax
		{
			get { return y + height; }
		}

		public Vector2 min
		{
			get { return new Vector2(xMin, yMin); }
		}

		public Vector2 max
		{
			get { return new Vector2(xMax, yMax); }
		}
	}

	public struct Ray
	{
		public Ray(Vector3 _origin, Vector3 _direction)
		{
			origin = _origin;
			direction = _direction.normalized;
		}

		public Vector3 origin { get; }
		public Vector3 direction { get; }

		public Vector3 GetPoint(float _distance)
		{
			return origin + direction * _distance;
		}
	}

	public struct Plane
	{
		readonly Vector3 m_Normal;
		readonly float m_Distance;

		public Plane(Vector3 _inNormal, Vector3 _inPoint)
		{
			m_Normal = _inNormal.normalized;
			m_Distance = -Vector3.Dot(m_Normal, _inPoint);
		}

		// the distance along the ray to the plane; false when parallel or behind
		public bool Raycast(Ray _ray, out float _enter)
		{
			float vdot = Vector3.Dot(_ray.direction, m_Normal);
			float ndot = -Vector3.Dot(_ray.origin, m_Normal) - m_Distance;
			// Any |vdot| under 1e-6 counts as parallel; Unity tests Mathf.Approximately(vdot, 0),
			// a much tighter bound.
			if (System.Math.Abs(vdot) < 1e-6f)
			{
				_enter = 0f;
				return false;
			}
			_enter = ndot / vdot;
			return _enter > 0f;
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
	}
}
