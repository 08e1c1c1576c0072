// Stand-in for UnityEngine.RectOffset: four edge offsets (a layout group's padding).
namespace UnityEngine
{
	public class RectOffset
	{
		public int left;
		public int right;
		public int top;
		public int bottom;

		public RectOffset()
		{
		}

		public RectOffset(int _left, int _right, int _top, int _bottom)
		{
			left = _left;
			right = _right;
			top = _top;
			bottom = _bottom;
		}
	}
}
