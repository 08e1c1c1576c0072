/*
 * Drags a physics body with the finger. While a drag is active, each LateUpdate pushes the
 * Rigidbody toward the point where the finger's screen ray meets the horizontal plane through the
 * world origin, and forceTarget is moved there as a marker. Drags from SceneInput are taken
 * whichever object they report.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class FingerForce : MonoBehaviour
{
	/// <summary>
	/// Spring-like gain: the force is the offset to the target times this, so a target 2 units away
	/// with the default 6 gives a force of 12 along the offset.
	/// </summary>
	public float intensity = 6f;

	public GameObject forceTarget;

	private Vector3 targetPos = default(Vector3);

	private Rigidbody rb = null;

	/// <summary>
	/// Set by OnDragBegin and cleared by ReleaseFocus; force is applied only while it is true.
	/// </summary>
	private bool hasFocus = false;

	private static Plane plane = new Plane(Vector3.up, Vector3.zero);

	public void Awake()
	{
		this.rb = base.GetComponent<Rigidbody>();
	}

	public void LateUpdate()
	{
		if (this.hasFocus)
		{
			Vector3 vector = this.targetPos - base.transform.position;
			this.rb.AddForce(vector * this.intensity);
		}
	}

	public void OnEnable()
	{
		SceneInput.onDragBegin += new Action<Vector2, Vector2, IClickable>(this.OnDragBegin);
		SceneInput.onDrag += new Action<Vector2, Vector2, IClickable>(this.OnDragMove);
		SceneInput.onDragEnd += new Action<Vector2, GameObject, IClickable>(this.OnDragEnd);
	}

	public void OnDisable()
	{
		SceneInput.onDragBegin -= new Action<Vector2, Vector2, IClickable>(this.OnDragBegin);
		SceneInput.onDrag -= new Action<Vector2, Vector2, IClickable>(this.OnDragMove);
		SceneInput.onDragEnd -= new Action<Vector2, GameObject, IClickable>(this.OnDragEnd);
	}

	public void OnDragBegin(Vector2 _fingerPos, Vector2 _oldPos, IClickable _obj)
	{
		this.hasFocus = true;
		// Starting at the current position means no force is applied until the finger moves.
		this.targetPos = base.transform.position;
	}

	public void OnDragMove(Vector2 _fingerPos, Vector2 _oldPos, IClickable _obj)
	{
		if (!this.hasFocus)
		{
			return;
		}
		Ray ray = Camera.main.ScreenPointToRay(new Vector3(_fingerPos.x, _fingerPos.y, 0f));
		float distance = 100f;
		// distance is an out argument, so Raycast replaces the starting 100.
		FingerForce.plane.Raycast(ray, out distance);
		this.targetPos = ray.GetPoint(distance);
		this.forceTarget.transform.position = this.targetPos;
	}

	public void OnDragEnd(Vector2 _fingerPos, GameObject _target, IClickable _obj)
	{
		this.ReleaseFocus();
	}

	public void OnDestory()
	{
		this.ReleaseFocus();
	}

	public void ReleaseFocus()
	{
		// Clearing the flag stops new force; the body keeps whatever velocity it already has.
		if (this.hasFocus)
		{
			this.hasFocus = false;
		}
	}
}
