using UnityEngine;

// sits on the AudioListener's object: in a box the listener hears from the box, then goes back to its parent (the camera)
public class ListenerControl : MonoBehaviour
{
	static ListenerControl instance;

	Transform parent;
	Vector3 localPosition;

	void Awake()
	{
		instance = this;
		parent = transform.parent;
		localPosition = transform.localPosition;
	}

	public static void OnEnterBox(Vector3 _position)
	{
		instance.transform.SetParent(null);
		instance.transform.position = _position;
	}

	public static void OnLeaveBox()
	{
		instance.transform.SetParent(instance.parent);
		instance.transform.localPosition = instance.localPosition;
	}
}
