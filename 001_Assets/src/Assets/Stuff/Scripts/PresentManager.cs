using UnityEngine;

/// <summary>
/// the day's present in the shelter: tapping it offers a video for its coins
/// </summary>
public class PresentManager : ClickTarget
{
	public GameObject present;
	public int coins = 5;

	private static PresentManager instance;

	void Awake()
	{
		instance = this;
		present.SetActive(false);
	}

	public static void GetNewPresent()
	{
		instance.present.SetActive(true);
	}

	public override bool OnClick(IClickable _clickable)
	{
		if (!base.OnClick(_clickable))
			return false;

		RewardedVideos.OnButtonClicked(RewardedVideos.Placements.Presents);
		return true;
	}

	public static void OnPopupShown(bool _accepted)
	{
		// declined: the present stays for later
		instance.present.SetActive(!_accepted);
	}

	public static void OnReward()
	{
		UICoins.AddCoins3D(instance.present.transform.position, instance.coins);
		instance.present.SetActive(false);
	}
}
