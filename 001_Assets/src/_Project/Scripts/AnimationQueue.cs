using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class AnimationSet
{
	public string		id;
	public string[]		clips;		// played one after the other on the object's Animation
	public AudioClip	sound;		// handed to audioDelegate when the set starts
	public float		volume = 1f;
}

// plays named animation sets in turn; a set ends when its clips' time has passed
public class AnimationQueue : MonoBehaviour
{
	public AnimationSet[] sets;

	public Action<AudioClip, float> audioDelegate;

	Animation anim;
	List<AnimationSet> queue = new List<AnimationSet>();
	AnimationSet current;
	int clipIndex;
	float clipTime;

	void Awake()
	{
		anim = GetComponent<Animation>();
	}

	void Update()
	{
		if(current == null)
			return;

		clipTime += Time.deltaTime;

		while(current != null && clipTime >= ClipLength())
		{
			clipTime -= ClipLength();
			clipIndex++;

			if(clipIndex < current.clips.Length)
				anim.Play(current.clips[clipIndex]);
			else
				PlayNext();
		}
	}

	float ClipLength()
	{
		return clipIndex < current.clips.Length ? anim[current.clips[clipIndex]].length : 0f;
	}

	public void QueueAnimationSet(string _setId)
	{
		for(int i = 0; i < sets.Length; i++)
		{
			if(sets[i].id == _setId)
			{
				queue.Add(sets[i]);
				break;
			}
		}

		if(current == null)
			PlayNext();
	}

	public void ClearQueue()
	{
		queue.Clear();
	}

	// ends the current set, the next one starts
	public void SkipAnimation()
	{
		PlayNext();
	}

	public void StopAnimation()
	{
		current = null;
		anim.Stop();
	}

	public bool IsAnimationComplete()
	{
		return current == null && queue.Count == 0;
	}

	void PlayNext()
	{
		current = null;
		if(queue.Count == 0)
			return;

		current = queue[0];
		queue.RemoveAt(0);
		clipIndex = 0;
		clipTime = 0f;

		if(current.clips.Length > 0)
			anim.Play(current.clips[0]);

		if(current.sound != null && audioDelegate != null)
			audioDelegate(current.sound, current.volume);
	}
}
