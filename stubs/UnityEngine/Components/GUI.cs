// Stand-in for UnityEngine.GUI (immediate-mode GUI): nothing is drawn, so no button is ever pressed.
namespace UnityEngine
{
	public static class GUI
	{
		public static bool Button(Rect _position, string _text)
		{
			return false;
		}
	}
}
