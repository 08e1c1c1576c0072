// Stand-in for the closed CrossPromo plugin (shapes from its callers): Init logs the id; there are
// never banners, so LoadSingleBanner and Show answer noBannersAvailable; onButtonClick is never raised.
using System;
using UnityEngine;

namespace CrossPromo
{
	public enum PlatformID
	{
		google
	}

	public enum RetVal
	{
		success,
		noBannersAvailable
	}

	public class Options
	{
		public string id;
		public PlatformID platform;
		public bool parentalMode;
		public string language;
		public float refreshInterval;
		public string pathSaveFile;
		public string textTitleBanner;
		public string textParentPopup;
		public string textParentButton;
		public Font fontTitleBanner;
		public Font fontParentPopup;
		public Font fontParentButton;
		public Font fontParentCounter;
		public string urlFacebookBrowser;
		public string urlFacebookApp;
	}

	public static class CrossPromo
	{
		public static event Action onButtonClick;

		public static void Init(Options _options)
		{
			Debug.Log("[CrossPromo] Init " + _options.id);
		}

		public static RetVal LoadSingleBanner(ref Sprite _sprite, ref string _link, ref string _bannerID)
		{
			return RetVal.noBannersAvailable;
		}

		public static RetVal Show(bool _force)
		{
			Debug.Log("[CrossPromo] Show: no banners available");
			return RetVal.noBannersAvailable;
		}
	}
}
