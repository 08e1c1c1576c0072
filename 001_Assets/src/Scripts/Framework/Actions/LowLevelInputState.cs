/*
 * A device's raw readings for one frame, filled by IInputDevice.Update through an out parameter.
 * Buttons, triggers and stick clicks are floats, and the two sticks are 2D vectors.
 */
using UnityEngine;

namespace Renvefen.Framework
{
	// the raw state of an input device in one frame
	public struct LowLevelInputState
	{
		public float menuHorizontal;
		public float menuVertical;
		public float menuSubmit;
		public float menuCancel;
		public float menuPause;

		public float dpadL;
		public float dpadR;
		public float dpadU;
		public float dpadD;

		public float a;
		public float b;
		public float x;
		public float y;

		public float leftTrigger;
		public float rightTrigger;
		public float leftBumper;
		public float rightBumper;
		public float leftStick;
		public float rightStick;

		public Vector2 analogStickL;
		public Vector2 analogStickR;

		public bool hasError;
	}
}
