/*
 * A camera pose made from raw values, Euler angles, another pose or a CameraTarget's transform and
 * fov; Lerp blends two poses into a new one.
 */
using UnityEngine;

// a camera pose: position, rotation and field of view
public class MovePosition
{
	public Vector3 pos;
	public Quaternion rot;
	public float fov;

	public MovePosition(Vector3 _pos, Quaternion _rot, float _fov)
	{
		pos = _pos;
		rot = _rot;
		fov = _fov;
	}

	public MovePosition(Vector3 _pos, Vector3 _euler, float _fov) : this(_pos, Quaternion.Euler(_euler), _fov)
	{
	}

	public MovePosition(MovePosition _other) : this(_other.pos, _other.rot, _other.fov)
	{
	}

	public MovePosition(CameraTarget _target) : this(_target.transform.position, _target.transform.rotation, _target.fov)
	{
	}

	/// <summary>
	/// Unity's Lerp and Slerp clamp _t to 0..1, so _t = 1.5 gives _b's pose.
	/// </summary>
	public static MovePosition Lerp(MovePosition _a, MovePosition _b, float _t)
	{
		return new MovePosition(Vector3.Lerp(_a.pos, _b.pos, _t), Quaternion.Slerp(_a.rot, _b.rot, _t), Mathf.Lerp(_a.fov, _b.fov, _t));
	}
}
