using UnityEngine;

/* implements the abstract base class IClickTarget */
public class Door : ClickTarget
{	
	public bool openAtStart = false;
	bool _open = false;

	// handles the animation clips for opening and closing the door
	public AnimationClip animOpen;
	public AnimationClip animClose; 
	
	/* Property open */
	public bool open
	{
		get { return _open; }
		set 
		{
			// The sound plays only on a real change. The animation plays on every set, including
			// the one in Awake.
			if (_open!=value)
			{
				ESound sound = value ? ESound.doorOpen : ESound.doorClose;
				SoundPlayer.Instance.Play( sound, this.transform.position);
			}

			_open = value;
			UpdateMesh(); 
		}
	}
	
	public void Awake()
	{
		if (GetComponent<Animation>() != null)
		{
			// add the door animation clips
			if (animOpen != null)
			{
				GetComponent<Animation>().AddClip(animOpen,"open");
			}
			if (animClose != null)
			{
				GetComponent<Animation>().AddClip(animClose,"close");
			}
		}

		// Set through the property so the start animation matches openAtStart.
		open = openAtStart;
	}
	
	/* updates animation clips */
	void UpdateMesh()
	{
		if (GetComponent<Animation>() == null)
		{
			return;
		}

		string animName = open == true ? "open" : "close";

		
		GetComponent<Animation>().Play(animName);
	}
	
	/* overwrite the IClickTarget.OnClick */
	public override bool OnClick(IClickable _clickable)
	{
		if(!base.OnClick(_clickable))
			return false;

		// Toggling is ignored while a clip plays, but the click still counts as handled.
		if (GetComponent<Animation>() == null || !GetComponent<Animation>().isPlaying)
		{
			open = !open;
		}

		return true;
	}

	/// <summary>
	/// Jumps the current clip to its end and samples it, so the final pose applies at once.
	/// </summary>
	public void SkipAni()
	{
		string animName = open == true ? "open" : "close";
		GetComponent<Animation>()[animName].time = GetComponent<Animation>()[animName].length;
		GetComponent<Animation>().Sample();
	}
	
}
