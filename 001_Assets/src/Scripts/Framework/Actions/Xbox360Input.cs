/*
 * Reads a gamepad through named Input Manager axes and buttons and fills a new LowLevelInputState
 * on each call. Sticks and triggers get a 0.1 dead zone, and the vertical stick axes are negated
 * so pushing up reads positive. The menu axes copy the left stick, then the dpad overrides them.
 */
using UnityEngine;

namespace Renvefen.Framework
{
	internal class Xbox360Input : IInputDevice
	{
		public Xbox360Input()
		{
		}

		public void Initialize()
		{}

		public void Update(out LowLevelInputState state)
		{
			state= new LowLevelInputState();

			// left analog stick
			state.analogStickL.x= Input.GetAxis("joystick axis x");
			state.analogStickL.y= Input.GetAxis("joystick axis y") * -1;

			// Magnitudes under 0.1 become 0: a resting stick reporting 0.07 reads 0, while 0.3
			// passes through unchanged.
			if(Mathf.Abs(state.analogStickL.x)<0.1f)
			{
				state.analogStickL.x= 0.0f;
			}

			if(Mathf.Abs(state.analogStickL.y)<0.1f)
			{
				state.analogStickL.y= 0.0f;
			}

			state.menuHorizontal= state.analogStickL.x;
			state.menuVertical= state.analogStickL.y;

			// RIGHT analog stick
			state.analogStickR.x=  Input.GetAxis("joystick axis 4");
			state.analogStickR.y=  Input.GetAxis("joystick axis 5") * -1;

			if(Mathf.Abs(state.analogStickR.x)<0.1f)
			{
				state.analogStickR.x= 0.0f;
			}

			if(Mathf.Abs(state.analogStickR.y)<0.1f)
			{
				state.analogStickR.y= 0.0f;
			}

			// triggers
			state.leftTrigger=  Input.GetAxis("joystick axis 9");
			state.rightTrigger=  Input.GetAxis("joystick axis 10");

			if(Mathf.Abs(state.leftTrigger)<0.1f)
			{
				state.leftTrigger= 0.0f;
			}

			if(Mathf.Abs(state.rightTrigger)<0.1f)
			{
				state.rightTrigger= 0.0f;
			}

			// bumpers
			if(Input.GetButton("joystick button 4"))
			{
				state.leftBumper= 1.0f;				
			}

			if(Input.GetButton("joystick button 5"))
			{
				state.rightBumper= 1.0f;	
			}

			// sticks (clickable on the PC)
			if(Input.GetButton("joystick button 8"))
			{
				state.leftStick= 1.0f;				
			}

			if(Input.GetButton("joystick button 9"))
			{
				state.rightStick= 1.0f;	
			}

			// menu buttons
			if(Input.GetButton("joystick button 0"))
			{
				state.menuSubmit=  1.0f;		
			}

			if(Input.GetButton("joystick button 1"))
			{
				state.menuCancel=  1.0f;
			}

			if(Input.GetButton("joystick button 7"))
			{
				state.menuPause= 1.0f;
			}

			// a-b-x-y
			if(Input.GetButton("joystick button 0"))
			{
				state.a=  1.0f;			
			}

			if(Input.GetButton("joystick button 1"))
			{
				state.b=  1.0f;			
			}

			if(Input.GetButton("joystick button 2"))
			{
				state.x=  1.0f;			
			}

			if(Input.GetButton("joystick button 3"))
			{
				state.y=  1.0f;			
			}

			// dpad
			float dpadhoriz= Input.GetAxis("joystick axis 6");
			float dpadvert=  Input.GetAxis("joystick axis 7");

			if(Mathf.Abs(dpadhoriz)<0.5f)
			{
				dpadhoriz= 0.0f;
			}

			if(Mathf.Abs(dpadhoriz)<0.5f)
			{
				dpadhoriz= 0.0f;
			}
			
			// The dpad arrives as analog axes and becomes 1 or 0 past a 0.5 threshold: a
			// horizontal reading of 0.8 sets dpadR to 1 and dpadL to 0.
			state.dpadL= (dpadhoriz<-0.5f?1:0);
			state.dpadR= (dpadhoriz>0.5f?1:0);
			state.dpadU= (dpadvert>0.5f?1:0);
			state.dpadD= (dpadvert<-0.5f?1:0);

			// Runs last so a pressed dpad direction replaces the stick value in the menu axes,
			// e.g. stick at 0.4 with dpad left gives menuHorizontal -1.
			if(state.dpadL>0.0f) state.menuHorizontal= -1.0f;
			if(state.dpadR>0.0f) state.menuHorizontal= 1.0f;
			if(state.dpadU>0.0f) state.menuVertical= 1.0f;
			if(state.dpadD>0.0f) state.menuVertical= -1.0f;
		}

		public void SetVibration(float a, float b)
		{}
	}
}
