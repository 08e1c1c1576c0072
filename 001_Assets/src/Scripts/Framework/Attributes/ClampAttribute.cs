using UnityEngine;

namespace Renvefen.Framework
{
	////////////////////////////////////////////////////////////////////////////////////////

	// clamp(min, max);
	//
	// ... expose int & float as a slider in the [inspector]
	//
	////////////////////////////////////////////////////////////////////////////////////////

	public sealed class ClampAttribute : PropertyAttribute
	{
		/// <summary>
		/// Bounds are floats so one attribute serves both int and float fields, for example
		/// Clamp(0, 10) on an int.
		/// </summary>
		public ClampAttribute(float min, float max)
		{
			this.min = min;
			this.max = max;
		}

		public float min { get; private set; }
		public float max { get; private set; }
	}

}
