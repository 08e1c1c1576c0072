// Stand-in for Android Goodies' system settings: opening the app's details page prints the call.
using UnityEngine;

namespace DeadMosquito.AndroidGoodies
{
	public static class AGSettings
	{
		public static void OpenApplicationDetailsSettings(string _package)
		{
			Debug.Log("[AndroidGoodies] open application details settings " + _package);
		}
	}
}
