// Stand-in for UnityEngine.UI.Graphic, Text and Image: what a UI element shows, kept as plain state.
namespace UnityEngine.UI
{
	public abstract class Graphic : MonoBehaviour
	{
		static Material s_DefaultMaterial;

		public Color color = new Color(1f, 1f, 1f, 1f);
		Material m_Material;

		// as Unity: without its own material a graphic answers the shared default UI material
		public Material material
		{
			get
			{
				if (m_Material != null)
				{
					return m_Material;
				}
				if (s_DefaultMaterial == null)
				{
					s_DefaultMaterial = new Material();
				}
				return s_DefaultMaterial;
			}
			set { m_Material = value; }
		}

		public RectTransform rectTransform
		{
			get { return transform as RectTransform; }
		}
	}

	public class Text : Graphic
	{
		public string text = "";
		public Font font;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}
}
