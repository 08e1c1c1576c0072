// Stand-in for UnityEngine.Sprite and Font: art assets, blank placeholders known by name.
namespace UnityEngine
{
	public class Sprite : Object
	{
	}

	public class Font : Object
	{
		// glyphs are not rendered here
		public void RequestCharactersInTexture(string _characters)
		{
		}
	}
}
