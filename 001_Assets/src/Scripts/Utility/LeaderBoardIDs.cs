/*
 * Serializable pair of leaderboard ids, one for Android and one for iOS, editable in the Inspector
 * and exposed through plain get/set properties.
 */
using System;
using UnityEngine;

[Serializable]
public class LeaderBoardIDs
{
	[SerializeField]
	private string _android;

	[SerializeField]
	private string _ios;

	public string Android
	{
		get
		{
			return this._android;
		}
		set
		{
			this._android = value;
		}
	}

	public string Ios
	{
		get
		{
			return this._ios;
		}
		set
		{
			this._ios = value;
		}
	}
}
