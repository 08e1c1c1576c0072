/*
 * Per-target settings read by TargetFollower: stop distance, optional fixed rotation, animation
 * set ids per phase, move speed and loop count.
 */
using UnityEngine;

public class TargetObject : MonoBehaviour {
	public float stopDistance;
	
	public bool useRotation = false;
	public Vector3 rotation = Vector3.zero;
	
	public string animQueueSetIdApproach;
	public string animQueueSetIdIn;
	
	public string animQueueSetIdLoop;
	public string animQueueSetIdOut;
	
	public float moveSpeed = 0.1f;
	
	public int loopCount = 1;
}
