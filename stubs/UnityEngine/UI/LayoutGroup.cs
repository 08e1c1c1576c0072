// Stand-in for UnityEngine.UI.LayoutGroup and GridLayoutGroup: layout settings as plain state (nothing is laid out).
namespace UnityEngine.UI
{
	public abstract class LayoutGroup : MonoBehaviour
	{
		public RectOffset padding = new RectOffset();
	}

	public class GridLayoutGroup : LayoutGroup
	{
		public Vector2 cellSize = new Vector2(100f, 100f);
		public Vector2 spacing;
	}
}
