// Stand-in for UnityEngine.Quaternion: rotations with Unity's conventions (left-handed, Euler order
// Z then X then Y, angles in degrees).
using System;

namespace UnityEngine
{
	/// <summary>
	/// Has no == or != here; Unity's Quaternion defines them and counts two rotations equal when
	/// their dot product exceeds one minus a small epsilon.
	/// </summary>
	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float _x, float _y, float _z, float _w)
		{
			x = _x;
			y = _y;
			z = _z;
			w = _w;
		}

		public static Quaternion identity
		{
			get { return new Quaternion(0f, 0f, 0f, 1f); }
		}

		public static Quaternion Euler(float _x, float _y, float _z)
		{
			Quaternion qx = Axis(_x, 1f, 0f, 0f), qy = Axis(_y, 0f, 1f, 0f), qz = Axis(_z, 0f, 0f, 1f);
			return qy * qx * qz;
		}

		public static Quaternion Euler(Vector3 _euler)
		{
			return Euler(_euler.x, _euler.y, _euler.z);
		}

		static Quaternion Axis(float _degrees, float _ax, float _ay, float _az)
		{
			double h = _degrees * Mathf.Deg2Rad * 0.5;
			float s = (float)Math.Sin(h);
			return new Quaternion(_ax * s, _ay * s, _az * s, (float)Math.Cos(h));
		}

		/// <summary>
		/// Read-only here, unlike Unity, where setting eulerAngles sets the rotation.
		/// </summary>
		public Vector3 eulerAngles
		{
			get
			{
				float sx = 2f * (w * x - y * z);
				double ex, ey, ez;
				if (Math.Abs(sx) > 0.9999f)
				{
					ex = Math.Sign(sx) * Math.PI / 2;
					ey = Math.Atan2(-2f * (x * z - w * y), 1f - 2f * (y * y + z * z));
					ez = 0;
				}
				else
				{
					ex = Math.Asin(sx);
					ey = Math.Atan2(2f * (x * z + w * y), 1f - 2f * (x * x + y * y));
					ez = Math.Atan2(2f * (x * y + w * z), 1f - 2f * (x * x + z * z));
				}
				return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
			}
		}

		static float Degrees(double _radians)
		{
			float d = (float)(_radians * Mathf.Rad2Deg) % 360f;
			return d < 0f ? d + 360f : d;
		}

		public static Quaternion Slerp(Quaternion _a, Quaternion _b, float _t)
		{
			_t = Mathf.Clamp01(_t);
			float dot = _a.x * _b.x + _a.y * _b.y + _a.z * _b.z + _a.w * _b.w;
			float sign = dot < 0f ? -1f : 1f;
			dot *= sign;
			float wa = 1f - _t, wb = _t * sign;
			if (dot < 0.9995f)
			{
				double theta = Math.Acos(dot), sin = Math.Sin(theta);
				wa = (float)(Math.Sin((1f - _t) * theta) / sin);
				wb = (float)(Math.Sin(_t * theta) / sin) * sign;
			}
			Quaternion q = new Quaternion(wa * _a.x + wb * _b.x, wa * _a.y + wb * _b.y, wa * _a.z + wb * _b.z, wa * _a.w + wb * _b.w);
			float n = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
		}

		/// <summary>
		/// Internal here, unlike Unity's public Inverse.
		/// </summary>
		internal static Quaternion Inverse(Quaternion _q)
		{
			float n = _q.x * _q.x + _q.y * _q.y + _q.z * _q.z + _q.w * _q.w;
			return n == 0f ? identity : new Quaternion(-_q.x / n, -_q.y / n, -_q.z / n, _q.w / n);
		}

		/// <summary>
		/// Internal and two-argument only here; Unity's LookRotation is public and also has a
		/// one-argument form that uses world up.
		/// </summary>
		internal static Quaternion LookRotation(Vector3 _forward, Vector3 _up)
		{
			Vector3 f = _forward.normalized;
			Vector3 r = Vector3.Cross(_up, f).normalized;
			if (r.sqrMagnitude == 0f)
				r = Vector3.Cross(new Vector3(0f, 0f, 1f), f).normalized;
			Vector3 u = Vector3.Cross(f, r);
			float m00 = r.x, m01 = u.x, m02 = f.x, m10 = r.y, m11 = u.y, m12 = f.y, m20 = r.z, m21 = u.z, m22 = f.z;
			float trace = m00 + m11 + m22;
			if (trace > 0f)
			{
				float s = (float)Math.Sqrt(trace + 1f) * 2f;
				return new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
			}
			if (m00 > m11 && m00 > m22)
			{
				float s = (float)Math.Sqrt(1f + m00 - m11 - m22) * 2f;
				return new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
			}
			if (m11 > m22)
			{
				float s = (float)Math.Sqrt(1f + m11 - m00 - m22) * 2f;
				return new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
			}
			float s2 = (float)Math.Sqrt(1f + m22 - m00 - m11) * 2f;
			return new Quaternion((m02 + m20) / s2, (m12 + m21) / s2, 0.25f * s2, (m10 - m01) / s2);
		}

		public static Quaternion operator *(Quaternion _a, Quaternion _b)
		{
			return new Quaternion(
				_a.w * _b.x + _a.x * _b.w + _a.y * _b.z - _a.z * _b.y,
				_a.w * _b.y - _a.x * _b.z + _a.y * _b.w + _a.z * _b.x,
				_a.w * _b.z + _a.x * _b.y - _a.y * _b.x + _a.z * _b.w,
				_a.w * _b.w - _a.x * _b.x - _a.y * _b.y - _a.z * _b.z);
		}

		public static Vector3 operator *(Quaternion _q, Vector3 _v)
		{
			Vector3 u = new Vector3(_q.x, _q.y, _q.z);
			Vector3 t = 2f * Vector3.Cross(u, _v);
			return _v + _q.w * t + Vector3.Cross(u, t);
		}

		public override string ToString()
		{
			return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ", " + z.ToString("F1") + ", " + w.ToString("F1") + ")";
		}
	}
}
