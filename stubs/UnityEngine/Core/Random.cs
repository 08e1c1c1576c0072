// Stand-in for UnityEngine.Random: a fixed seed so that runs repeat (PlayerLoop.Reset reseeds it).
namespace UnityEngine
{
	public static class Random
	{
		static System.Random s_Random = new System.Random(0);

		internal static void Reset()
		{
			s_Random = new System.Random(0);
		}

		// max exclusive
		public static int Range(int _min, int _max)
		{
			return _max <= _min ? _min : s_Random.Next(_min, _max);
		}

		// max inclusive
		public static float Range(float _min, float _max)
		{
			// NextDouble stays below 1, so _max itself never comes out here, unlike Unity's
			// inclusive float Range.
			return _min + (float)s_Random.NextDouble() * (_max - _min);
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				double angle = s_Random.NextDouble() * System.Math.PI * 2, r = System.Math.Sqrt(s_Random.NextDouble());
				return new Vector2((float)(r * System.Math.Cos(angle)), (float)(r * System.Math.Sin(angle)));
			}
		}
	}
}
