// Stand-in for UnityEngine.UI.ScrollRect: scroll position and velocity as plain state.
namespace UnityEngine.UI
{
	public class ScrollRect : MonoBehaviour
	{
		public float horizontalNormalizedPosition;
		public float verticalNormalizedPosition;
		public Vector2 velocity;
	}
}
