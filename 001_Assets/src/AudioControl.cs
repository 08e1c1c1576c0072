/*
 * Spawns an audio source from a prefab under this object and plays clips passed in through the
 * AnimationQueue's audio delegate.
 */
using UnityEngine;

public class AudioControl : MonoBehaviour
{
	public GameObject prefabSource;

	private GameObject obj;
	private AudioSource source;
	private bool boxMode;

	private void Start()
	{
		obj = GameObject.Instantiate( prefabSource );

		source = obj.GetComponent<AudioSource>();
		obj.transform.SetParent( transform, false );

		AnimationQueue queue = GetComponent<AnimationQueue>();
		if( queue != null )
			queue.audioDelegate = PlaySound;

		boxMode = false;
	}

	public void PlaySound( AudioClip _clip, float _volume )
	{
		if( source == null || _clip == null )
			return;

		source.clip = _clip;
		// Outside a box the volume is scaled to 75%, so 0.8 becomes 0.6; inside the box it stays
		// 0.8.
		source.volume = boxMode ? _volume : _volume * 0.75f;
		source.Play();
	}

	public void OnEnterBox()
	{
		boxMode = true;
	}

	public void OnLeaveBox()
	{
		boxMode = false;
	}
}
