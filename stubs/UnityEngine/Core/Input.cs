// Stand-in for UnityEngine.Input: answers from StandIn.PlayerInput (the player's pointer and keys).
// No touches (the player drives the pointer through the EventSystem), no axes, buttons or joysticks.
using UnityEngine.StandIn;

namespace UnityEngine
{
	public enum KeyCode
	{
		None,
		Backspace,
		Return,
		Escape,
		Alpha1,
		Alpha2,
		Alpha3,
		Alpha4,
		A,
		D,
		E,
		Q,
		S,
		W,
		KeypadEnter,
		UpArrow,
		DownArrow,
		RightArrow,
		LeftArrow
	}

	public struct Touch
	{
		public Vector2 position { get; }
		public Vector2 deltaPosition { get; }
	}

	public static class Input
	{
		public static Vector3 mousePosition
		{
			get { return PlayerInput.pointerPosition; }
		}

		public static int touchCount
		{
			get { return 0; }
		}

		public static Touch GetTouch(int _index)
		{
			return default(Touch);
		}

		public static bool GetKey(KeyCode _key)
		{
			return PlayerInput.keysHeld.Contains(_key) || PlayerInput.keysDown.Contains(_key);
		}

		public static bool GetKeyDown(KeyCode _key)
		{
			return PlayerInput.keysDown.Contains(_key);
		}

		public static float GetAxis(string _axisName)
		{
			return 0f;
		}

		public static float GetAxisRaw(string _axisName)
		{
			return 0f;
		}

		public static bool GetButton(string _buttonName)
		{
			return false;
		}

		public static string[] GetJoystickNames()
		{
			return new string[0];
		}
	}
}
