// Stand-in for the input side of the Unity player: the player (player/Program.cs) says which object
// the pointer is on, where on screen that is, and which keys are held; Input, Physics.Raycast and
// EventSystem.RaycastAll answer from here.
using System.Collections.Generic;

namespace UnityEngine.StandIn
{
	public static class PlayerInput
	{
		// the object under the pointer (a UI object or a 3D object with a collider), null when none
		public static GameObject pointerTarget;
		// the pointer's screen position
		public static Vector3 pointerPosition;
		// a pointer (touch or mouse button) is held
		public static bool pointerHeld;

		// keys held now, and keys pressed this frame (the player clears keysDown after each frame)
		public static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
		public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
	}
}
