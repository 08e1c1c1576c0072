// Stand-in for UnityEngine.Hash128: a 128-bit value compared by value.
namespace UnityEngine
{
	/// <summary>
	/// Prints its type name, unlike Unity's hex digits.
	/// </summary>
	public struct Hash128
	{
		readonly uint m_U0, m_U1, m_U2, m_U3;

		public Hash128(uint _u0, uint _u1, uint _u2, uint _u3)
		{
			m_U0 = _u0;
			m_U1 = _u1;
			m_U2 = _u2;
			m_U3 = _u3;
		}

		public static bool operator ==(Hash128 _a, Hash128 _b)
		{
			return _a.m_U0 == _b.m_U0 && _a.m_U1 == _b.m_U1 && _a.m_U2 == _b.m_U2 && _a.m_U3 == _b.m_U3;
		}

		public static bool operator !=(Hash128 _a, Hash128 _b)
		{
			return !(_a == _b);
		}
	}
}
