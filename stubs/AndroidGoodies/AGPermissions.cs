// Stand-in for Android Goodies' runtime permissions: every permission is granted.
using System;

namespace DeadMosquito.AndroidGoodies
{
	public static class AGPermissions
	{
		public enum PermissionStatus
		{
			Granted,
			Denied
		}

		public class PermissionRequestResult
		{
			public PermissionStatus Status { get; private set; }
			public bool ShouldShowRequestPermissionRationale { get; }

			internal PermissionRequestResult(PermissionStatus _status)
			{
				Status = _status;
			}
		}

		/// <summary>
		/// Always true in this stub, unlike Android Goodies, which asks Android whether the
		/// permission is held.
		/// </summary>
		public static bool IsPermissionGranted(string _permission)
		{
			return true;
		}

		public static void RequestPermissions(string[] _permissions, Action<PermissionRequestResult[]> _onRequestPermissionResults)
		{
			PermissionRequestResult[] results = new PermissionRequestResult[_permissions.Length];
			for (int i = 0; i < results.Length; i++)
			{
				results[i] = new PermissionRequestResult(PermissionStatus.Granted);
			}
			_onRequestPermissionResults(results);
		}
	}
}
