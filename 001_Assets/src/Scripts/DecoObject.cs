/*
 * Controls one decoration: its visibility, its preview particles and its camera target. Init finds
 * the optional decoCam and decoParticles children and switches both off. SetState shows the object
 * when it is purchased or previewed and hides it otherwise, and preview also starts the particles.
 * StopParticlesDelayed stops running particles three minutes later through a coroutine.
 */
using UnityEngine;
using System.Collections;

public class DecoObject : MonoBehaviour
{
	public string id;
	public DecoType type;
	public DecoTypeSpecial specialType = DecoTypeSpecial.none;

	public CameraTarget camTarget { get; protected set;}

	DecoState state;
	ParticleSystem particles;
	Coroutine particlesFunc;


	public void Init()
	{
		Transform child = transform.Find("decoCam");
		if (child != null)
			this.camTarget = child.GetComponent<CameraTarget>();

		if (this.camTarget != null)
			this.camTarget.gameObject.SetActive(false);
		else
			Debug.LogWarning("deco " + gameObject.name + " has no camTarget!");

		child = transform.Find("decoParticles");
		if (child != null)
			particles = child.GetComponent<ParticleSystem>();

		if (particles != null)
		{
			particles.Stop();
			particles.gameObject.SetActive(false);
		}
		else
			Debug.LogWarning("deco " + gameObject.name + " has no particles!");


		if (particlesFunc != null)
			StopCoroutine(particlesFunc);
	}

	public void SetState(DecoState _state)
	{
		MuteButton3D muteButton = GetComponent<MuteButton3D>();

		switch (_state)
		{
			case DecoState.purchased:
				gameObject.SetActive(true);
				// On purchase, the mute button is disabled only when the state actually changes
				// into purchased.
				if (muteButton != null && state != DecoState.purchased) // make button un-clickable permanently
				{
					muteButton.SetEnabled(false);
				}
				break;

			case DecoState.preview:
				if (particles != null)
				{
					particles.gameObject.SetActive(true);
					particles.Play();
				}	
				gameObject.SetActive(true);
				if (muteButton != null)
				{
					muteButton.SetEnabled(false);
				}
				break;

			default:
				gameObject.SetActive(false);
				break;
		}

		state = _state;
	}

	public void StopParticlesDelayed()
	{
		// The coroutine is started only while the object is active, because Unity cannot start
		// coroutines on an inactive object.
		if (gameObject.activeSelf)
		{
			particlesFunc = StartCoroutine(StopParticles());
		}	
	}

	public IEnumerator StopParticles()
	{
		// Ends at once when there are no particles or they are not playing.
		if (particles == null || !particles.isPlaying)
		{
			yield break;
		}
		yield return new WaitForSeconds(3*60f);
		particles.Stop();
		particlesFunc = null;
	}
}
