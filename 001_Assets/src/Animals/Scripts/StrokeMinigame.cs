/*
 * Runs stroking or brushing. Setup sends the animal to its stroke pose, attaches the particle
 * effect to it, and switches the camera and UI. Drag events from SceneInput are subscribed while
 * enabled. Each drag step over the animal adds its screen-relative length to strokeDistance and
 * updates the progress bar. Reaching maxStroke applies the item, or the built-in properties for a
 * hand stroke, and stops the game. Each frame also averages recent drag steps to set the animal's
 * animation speed. OnDestroy restores the camera, UI and pose.
 */
using System;
using UnityEngine;

public class StrokeMinigame : MonoBehaviour
{
	public ParticleSystem strokeEffect;

	public Sprite brushIcon;

	public Properties nonItemStrokeProperties;

	private Animal animal;

	private Item item;

	/// <summary>
	/// Ring buffer of the last 20 per-frame drag lengths.
	/// </summary>
	private float[] fingerDeltas = new float[20];

	/// <summary>
	/// Animation speed is the average drag length times 20, plus 0.3.
	/// </summary>
	private float sensitivity = 20f;

	private float minAnimSpeed = 0.3f;

	/// <summary>
	/// Measured in screen fractions: one drag across the full screen width adds 1.0.
	/// </summary>
	private float maxStroke = 4f;

	private bool strokeWithItem;

	private bool gameActive;

	private int lastFingerIndex;

	private bool fingerMoved;

	private float strokeDistance;

	private bool heartsSoundPlayed;

	/// <summary>
	/// Point where the last raycast hit a Clickable; the particles are placed there.
	/// </summary>
	private Vector3 lastHitPosition;

	/// <summary>
	/// A null item means stroking by hand; otherwise it is brushing. Queued animations are cleared
	/// before the animal is retargeted.
	/// </summary>
	public void Setup(Animal _animal, Item _item)
	{
		this.animal = _animal;
		this.item = _item;
		this.SkipAni();
		AnimalBox box = this.animal.GetBox();
		AnimalTarget targetByType = box.GetTargetByType(AnimalTargetType.StrokeBrush, AnimalTargetType.Pose);
		this.animal.GetFollower().target = targetByType;
		this.strokeEffect.transform.parent = this.animal.transform;
		this.strokeEffect.transform.localPosition = Vector3.zero;
		this.strokeWithItem = (_item != null);
		CamControl.SetMode(CamMode.fix, box.camTargetStroke);
		UISystem.SetState(UIStateID.stroke, UIStateStyle.standard);
		AnimalAction.StartStroke(_item, this.brushIcon);
		this.animal.SetColliderEnabled(true);
	}

	/// <summary>
	/// Activates the effect but stops it, so particles only appear once a drag begins.
	/// </summary>
	public void Awake()
	{
		this.strokeEffect.gameObject.SetActive(true);
		this.strokeEffect.Stop();
	}

	public void Update()
	{
		this.UpdateFingerSpeedTracking();
	}

	public void OnEnable()
	{
		SceneInput.onDragBegin += this.OnDragBegin;
		SceneInput.onDrag += this.OnDragMove;
		SceneInput.onDragEnd += this.OnDragEnd;
	}

	/// <summary>
	/// Unsubscribing stops a disabled or destroyed game from getting drag events.
	/// </summary>
	public void OnDisable()
	{
		SceneInput.onDragBegin -= this.OnDragBegin;
		SceneInput.onDrag -= this.OnDragMove;
		SceneInput.onDragEnd -= this.OnDragEnd;
	}

	public void OnDragBegin(Vector2 _fingerPos, Vector2 _delta, IClickable _obj)
	{
		this.gameActive = true;
		this.strokeEffect.Play();
		AnimalAction.OnDrag(_fingerPos);
	}

	/// <summary>
	/// Off the animal, emission drops to zero and no progress is added. On it, the delta is divided
	/// by the screen size; for example, a 192 px move on a 1920 px wide screen adds 0.1. The hearts
	/// sound plays once, after 0.3.
	/// </summary>
	public void OnDragMove(Vector2 _fingerPos, Vector2 _delta, IClickable _obj)
	{
		AnimalAction.OnDrag(_fingerPos);
		if (!this.IsFingerOverAnimal(_fingerPos))
		{
			ParticleSystem.EmissionModule emission = this.strokeEffect.emission;
			emission.rateOverTime = new ParticleSystem.MinMaxCurve(0f);
			return;
		}
		if (this.gameActive)
		{
			this.strokeEffect.transform.position = this.lastHitPosition;
			ParticleSystem.EmissionModule emission = this.strokeEffect.emission;
			emission.rateOverTime = new ParticleSystem.MinMaxCurve(7f);
			_delta.x /= Screen.width;
			_delta.y /= Screen.height;
			float moveDistance = _delta.magnitude;
			this.AddFingerDelta(moveDistance);
			this.strokeDistance += moveDistance;
			this.fingerMoved = true;
			AnimalAction.SetProgress(this.strokeDistance / this.maxStroke);
		}
		if (!this.heartsSoundPlayed)
		{
			if (this.strokeDistance >= 0.3f)
			{
				this.heartsSoundPlayed = true;
				SoundPlayer.Instance.Play(ESound.StrokeHearts, "");
			}
		}
		if (this.strokeDistance >= this.maxStroke)
		{
			if (this.strokeWithItem)
			{
				this.animal.UseItem(this.item);
				this.animal.props.gotBrushedToday = true;
			}
			else
			{
				this.animal.props.properties.Apply(this.nonItemStrokeProperties);
				this.animal.props.gotStrokedToday = true;
			}
			MinigameManager.StopGame();
			SaveData.currentData.achievementData.totalStrokeDistance += this.strokeDistance;
			Achievements.OnEvent(AchievementType.StrokeMeter, this.strokeDistance);
		}
	}

	public void OnDragEnd(Vector2 _fingerPos, GameObject _target, IClickable _obj)
	{
		this.strokeEffect.Stop();
		AnimalAction.OnDragEnd();
	}

	/// <summary>
	/// The raycast uses pixel coordinates cut to integers. lastHitPosition updates for any
	/// Clickable hit, even if it is not this animal.
	/// </summary>
	private bool IsFingerOverAnimal(Vector2 _fingerPos)
	{
		Clickable clickable = null;
		GameObject hitObject = SceneInput.Raycast((float)((int)_fingerPos.x), (float)((int)_fingerPos.y));
		if (hitObject != null)
		{
			clickable = hitObject.GetComponent<Clickable>();
		}
		if (clickable != null)
		{
			this.lastHitPosition = SceneInput.hitInfo.point;
		}
		return clickable != null && clickable.target == this.animal;
	}

	/// <summary>
	/// Averages all 20 slots, zeros included.
	/// </summary>
	private float GetFingerSpeed()
	{
		float sum = 0f;
		for (int i = 0; i < this.fingerDeltas.Length; i++)
		{
			sum += this.fingerDeltas[i];
		}
		return sum / this.fingerDeltas.Length;
	}

	/// <summary>
	/// Writes the next slot and wraps to 0 after slot 19.
	/// </summary>
	private void AddFingerDelta(float _delta)
	{
		this.fingerDeltas[this.lastFingerIndex] = _delta;
		this.lastFingerIndex++;
		if (this.lastFingerIndex >= this.fingerDeltas.Length)
		{
			this.lastFingerIndex = 0;
		}
	}

	/// <summary>
	/// Frames without a drag move push a 0, so within 20 idle frames the speed falls to 0.3. Before
	/// the first drag, the speed is 1.
	/// </summary>
	public void UpdateFingerSpeedTracking()
	{
		if (!this.fingerMoved)
		{
			this.AddFingerDelta(0f);
		}
		this.fingerMoved = false;
		float animSpeed = 1f;
		if (this.gameActive)
		{
			animSpeed = this.GetFingerSpeed() * this.sensitivity + this.minAnimSpeed;
		}
		if (this.animal != null)
		{
			foreach (AnimationState animationState in this.animal.gameObject.GetComponent<Animation>())
			{
				animationState.speed = animSpeed;
			}
		}
	}

	/// <summary>
	/// gameActive is cleared first so that the final UpdateFingerSpeedTracking sets the animation
	/// speed back to 1.
	/// </summary>
	public void OnDestroy()
	{
		this.gameActive = false;
		if (this.strokeEffect != null)
		{
			UnityEngine.Object.Destroy(this.strokeEffect.gameObject);
			this.strokeEffect = null;
		}
		this.SkipAni();
		this.UpdateFingerSpeedTracking();
		AnimalAction.EndStroke();
		UISystem.SetState(UIStateID.box, UIStateStyle.standard);
		if (this.animal != null)
		{
			CamControl.SetMode(CamMode.fix, this.animal.GetBox().camTargetEnter);
		}
		if (this.animal != null)
		{
			this.animal.SetToTarget(this.animal.GetBox().GetTargetByType(AnimalTargetType.Pose, AnimalTargetType.undef));
		}
	}

	/// <summary>
	/// Does nothing while no animal is set.
	/// </summary>
	private void SkipAni()
	{
		if (this.animal != null)
		{
			AnimationQueue animationQueue = (AnimationQueue)this.animal.GetComponent(typeof(AnimationQueue));
			animationQueue.ClearQueue();
			animationQueue.SkipAnimation();
		}
	}
}
