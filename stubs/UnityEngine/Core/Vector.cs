// Stand-in for UnityEngine.Vector2 and Vector3: plain float vectors with Unity's operators and helpers.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Value-type float vectors whose helpers behave as Unity's do: normalizing a vector shorter
	/// than 1e-5 gives zero, Lerp clamps t to 0..1, Vector3 == holds when the squared difference is
	/// under 1e-10, and the implicit conversions between the two types drop z or set it to 0.
	/// </summary>
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float _x, float _y)
		{
			x = _x;
			y = _y;
		}

		public static Vector2 zero
		{
			get { return new Vector2(0f, 0f); }
		}

		internal static Vector2 one
		{
			get { return new Vector2(1f, 1f); }
		}

		public float magnitude
		{
			get { return (float)Math.Sqrt(x * x + y * y); }
		}

		public Vector2 normalized
		{
			get { float m = magnitude; return m > 1e-5f ? new Vector2(x / m, y / m) : zero; }
		}

		public static Vector2 Lerp(Vector2 _a, Vector2 _b, float _t)
		{
			_t = Mathf.Clamp01(_t);
			return new Vector2(_a.x + (_b.x - _a.x) * _t, _a.y + (_b.y - _a.y) * _t);
		}

		internal static Vector2 Scale(Vector2 _a, Vector2 _b)
		{
			return new Vector2(_a.x * _b.x, _a.y * _b.y);
		}

		public static Vector2 operator +(Vector2 _a, Vector2 _b)
		{
			return new Vector2(_a.x + _b.x, _a.y + _b.y);
		}

		public static Vector2 operator -(Vector2 _a, Vector2 _b)
		{
			return new Vector2(_a.x - _b.x, _a.y - _b.y);
		}

		public static Vector2 operator *(Vector2 _a, float _d)
		{
			return new Vector2(_a.x * _d, _a.y * _d);
		}

		public static implicit operator Vector2(Vector3 _v)
		{
			return new Vector2(_v.x, _v.y);
		}

		public static implicit operator Vector3(Vector2 _v)
		{
			return new Vector3(_v.x, _v.y, 0f);
		}

		public override string ToString()
		{
			return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ")";
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float _x, float _y, float _z)
		{
			x = _x;
			y = _y;
			z = _z;
		}

		public static Vector3 zero
		{
			get { return new Vector3(0f, 0f, 0f); }
		}

		public static Vector3 one
		{
			get { return new Vector3(1f, 1f, 1f); }
		}

		public static Vector3 up
		{
			get { return new Vector3(0f, 1f, 0f); }
		}

		public float sqrMagnitude
		{
			get { return x * x + y * y + z * z; }
		}

		public float magnitude
		{
			get { return (float)Math.Sqrt(sqrMagnitude); }
		}

		internal Vector3 normalized
		{
			get { float m = magnitude; return m > 1e-5f ? this * (1f / m) : zero; }
		}

		public void Normalize()
		{
			this = normalized;
		}

		public static float Distance(Vector3 _a, Vector3 _b)
		{
			return (_a - _b).magnitude;
		}

		public static Vector3 Lerp(Vector3 _a, Vector3 _b, float _t)
		{
			return _a + (_b - _a) * Mathf.Clamp01(_t);
		}

		public static Vector3 MoveTowards(Vector3 _current, Vector3 _target, float _maxDistanceDelta)
		{
			Vector3 d = _target - _current;
			float m = d.magnitude;
			if (m <= _maxDistanceDelta || m == 0f)
				return _target;
			return _current + d * (_maxDistanceDelta / m);
		}

		internal static Vector3 Scale(Vector3 _a, Vector3 _b)
		{
			return new Vector3(_a.x * _b.x, _a.y * _b.y, _a.z * _b.z);
		}

		internal static float Dot(Vector3 _a, Vector3 _b)
		{
			return _a.x * _b.x + _a.y * _b.y + _a.z * _b.z;
		}

		internal static Vector3 Cross(Vector3 _a, Vector3 _b)
		{
			return new Vector3(_a.y * _b.z - _a.z * _b.y, _a.z * _b.x - _a.x * _b.z, _a.x * _b.y - _a.y * _b.x);
		}

		public static Vector3 operator +(Vector3 _a, Vector3 _b)
		{
			return new Vector3(_a.x + _b.x, _a.y + _b.y, _a.z + _b.z);
		}

		public static Vector3 operator -(Vector3 _a, Vector3 _b)
		{
			return new Vector3(_a.x - _b.x, _a.y - _b.y, _a.z - _b.z);
		}

		public static Vector3 operator *(Vector3 _a, float _d)
		{
			return new Vector3(_a.x * _d, _a.y * _d, _a.z * _d);
		}

		public static Vector3 operator *(float _d, Vector3 _a)
		{
			return _a * _d;
		}

		public static bool operator ==(Vector3 _a, Vector3 _b)
		{
			return (_a - _b).sqrMagnitude < 1e-10f;
		}

		public static bool operator !=(Vector3 _a, Vector3 _b)
		{
			return !(_a == _b);
		}

		public override string ToString()
		{
			return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ", " + z.ToString("F1") + ")";
		}
	}
}
