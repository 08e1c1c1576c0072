using UnityEngine;

// small helpers
public static class FranksUtils
{
	// sets the object and all its children (in)active
	public static void SetActiveRecursively(GameObject _go, bool _active)
	{
		_go.SetActive(_active);
		for (int i = 0; i < _go.transform.childCount; i++)
		{
			SetActiveRecursively(_go.transform.GetChild(i).gameObject, _active);
		}
	}

	// the pointer's position on the screen
	public static Vector2 GetFingerPos()
	{
		return Input.mousePosition;
	}
}
