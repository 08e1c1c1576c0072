// Stand-in for UnityEngine.Canvas and CanvasGroup: the root of a UI tree and a group's alpha, plain state.
namespace UnityEngine
{
	public class Canvas : Behaviour
	{
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
	}
}
