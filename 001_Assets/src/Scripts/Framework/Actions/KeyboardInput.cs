/*
 * Polls held keys and mouse movement on each call and writes them into a new LowLevelInputState,
 * so keyboard and mouse fill the same fields a gamepad device fills. Keys are read with
 * Input.GetKey, so each value shows whether a key is down this frame, not a press or release edge.
 */
using UnityEngine;

namespace Renvefen.Framework
{
	internal class KeyboardInput : IInputDevice
	{
		public KeyboardInput()
		{
		}

		public void Initialize()
		{}

		public void Update(out LowLevelInputState state)
		{
			state= new LowLevelInputState();

			state.menuHorizontal= 0.0f;
			state.menuVertical= 0.0f;

			// Menu axes accept arrows or WASD, and later checks overwrite earlier ones: holding
			// Left and Right together gives menuHorizontal 1, and Up with Down gives -1.
			if(Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A))
			{
				state.menuHorizontal= -1.0f;
			}

			if(Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D))
			{
				state.menuHorizontal=  1.0f;
			}

			if(Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.W))
			{
				state.menuVertical=  1.0f;
			}

			if(Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S))
			{
				state.menuVertical=  -1.0f;
			}

			if(Input.GetKey(KeyCode.LeftArrow))
			{
				state.dpadL=  1.0f;
			}

			if(Input.GetKey(KeyCode.RightArrow))
			{
				state.dpadR=  1.0f;
			}

			if(Input.GetKey(KeyCode.UpArrow))
			{
				state.dpadU=  1.0f;
			}

			if(Input.GetKey(KeyCode.DownArrow))
			{
				state.dpadD=  1.0f;
			}

			if(Input.GetKey(KeyCode.Return) || Input.GetKey(KeyCode.KeypadEnter))
			{
				state.menuSubmit=  1.0f;		
			}

			// Escape feeds both menuCancel and menuPause, so one press raises both.
			if(Input.GetKey(KeyCode.Backspace) || Input.GetKey(KeyCode.Escape))
			{
				state.menuCancel=  1.0f;
			}

			if(Input.GetKey(KeyCode.Escape))
			{
				state.menuPause= 1.0f;
			}
			
			if(Input.GetKey(KeyCode.Alpha1))
			{
				state.a=  1.0f;			
			}

			if(Input.GetKey(KeyCode.Alpha2))
			{
				state.b=  1.0f;			
			}

			if(Input.GetKey(KeyCode.Alpha3))
			{
				state.x=  1.0f;			
			}

			if(Input.GetKey(KeyCode.Alpha4))
			{
				state.y=  1.0f;			
			}

			if(Input.GetKey(KeyCode.Q))
			{
				state.leftTrigger=  1.0f;			
			}

			if(Input.GetKey(KeyCode.E))
			{
				state.rightTrigger=  1.0f;			
			}

			// WASD also drives the left stick, only ever at full deflection, with D and S winning
			// over A and W when both are held.
			if(Input.GetKey(KeyCode.A))
			{
				state.analogStickL.x= -1.0f;
			}

			if(Input.GetKey(KeyCode.D))
			{
				state.analogStickL.x= 1.0f;
			}

			if(Input.GetKey(KeyCode.W))
			{
				state.analogStickL.y= 1.0f;
			}

			if(Input.GetKey(KeyCode.S))
			{
				state.analogStickL.y= -1.0f;
			}


			// camera control
			state.analogStickR.x= Input.GetAxisRaw("Mouse X");
			state.analogStickR.y= Input.GetAxisRaw("Mouse Y");

		}

		public void SetVibration(float a, float b)
		{}
	}
}
