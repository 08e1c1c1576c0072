/*
 * Polls a platform-chosen list of input devices once per frame and publishes the merged result as
 * static fields that any script can read. Start builds and initializes the device list. Each
 * Update then counts frames of running time, moves the current snapshots to the previous ones,
 * times out vibration, and merges every device's reading into a game snapshot and a debug
 * snapshot. It finally turns those snapshots into per-button value, click, hold and auto-repeat
 * flags. Game buttons and sticks stay zero until time has run for more than 8 frames, while menu
 * navigation and the debug fields are filled from the first frame. Every GamePad instance writes
 * the same static fields.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Renvefen.Framework
{
	public class GamePad : MonoBehaviour
	{		
		// stores repeat timings for all buttons
		const float k_InitialRepeatDelay = 0.75f;
		const float k_RepeatDelay = 0.1f;
	
		/// <summary>
		/// Per-button result rebuilt each Update: value is the raw reading, click is true only on
		/// the frame the reading first crosses 0.5 (or -0.5 for menu left and down), hold is true
		/// while it stays past that threshold, and clickRepeat is true on the click frame and on
		/// each auto-repeat tick.
		/// </summary>
		public struct ButtonState
		{
			public float value;
			public bool click;
			/// <summary>
			/// Scaled and unscaled time of the latest click; left unchanged on frames without a
			/// click.
			/// </summary>
			public float clickTime;
			public float clickUnscaledTime;
			
			public bool clickRepeat; // continuous click
			/// <summary>
			/// Times of the latest auto-repeat tick; a plain click does not update these.
			/// </summary>
			public float clickRepeatTime;
			public float clickRepeatUnscaledTime;
			
			public bool hold;
			
			/// <summary>
			/// Countdown in unscaled seconds until the next repeat tick; set to 0.75 whenever the
			/// input is released and to 0.1 after each tick. It starts at 0, so a button already
			/// held on the very first Update repeats at once.
			/// </summary>
			internal float m_RemainingClickRepeatDelay;
		}
		
		/// <summary>
		/// Merged reading of all devices for the current frame; its game fields are gated by
		/// m_NonZeroTimeFrameCount, its menu fields are not.
		/// </summary>
		LowLevelInputState m_State;
		/// <summary>
		/// Snapshot from the frame before, compared with m_State to find the frame on which a
		/// button is first pressed.
		/// </summary>
		LowLevelInputState m_PrevState;
	
		/// <summary>
		/// Merged reading with no frame gating, used only to fill the debug fields.
		/// </summary>
		LowLevelInputState m_DebugState;
		LowLevelInputState m_DebugPrevState;
	
		/// <summary>
		/// Filled once in Start; its order decides which device wins when two report nonzero values
		/// for the same input, since later devices overwrite earlier ones.
		/// </summary>
		List<IInputDevice> m_Devices = new List<IInputDevice>();
		
		/// <summary>
		/// Number of consecutive frames with a positive timeScale, held between 0 and 16.
		/// </summary>
		int m_NonZeroTimeFrameCount = 0;
	
		// is there any input
		public static bool anyInput;
	
		// menu navigation (keyboard arrows, dpad)
		public static Vector2   menuAnalogStick;
		public static ButtonState menuLeft;
		public static ButtonState menuRight;
		public static ButtonState menuUp;
		public static ButtonState menuDown;
		public static ButtonState menuCancel;
		public static ButtonState menuSubmit;
	
		// start / pause
		public static ButtonState menuPause;
	
		// game analog sticks
		public static Vector2   analogStickL;
		public static Vector2   analogStickR;
	
		// game buttons (xbox360 names)
		public static ButtonState a;
		public static ButtonState b;
		public static ButtonState x;
		public static ButtonState y;
	
		// triggers / bumpers
		public static ButtonState lt;
		public static ButtonState rt;
	
		public static ButtonState lb;
		public static ButtonState rb;
	
		// analog stick buttons
		public static ButtonState ls;
		public static ButtonState rs;
	
		// directional pad	
		public static Vector2  dpad;
		public static ButtonState dpadLeft;
		public static ButtonState dpadRight;
		public static ButtonState dpadUp;
		public static ButtonState dpadDown;
	
		// debug state takes input from all devices, also during the first frames
		public static Vector2   debugAnalogStickL;
		public static Vector2   debugAnalogStickR;
	
		public static ButtonState debugA;
		public static ButtonState debugB;
		public static ButtonState debugX;
		public static ButtonState debugY;
	
		public static ButtonState debugLt;
		public static ButtonState debugRt;
	
		public static ButtonState debugLb;
		public static ButtonState debugRb;
	
		public static ButtonState debugLs;
		public static ButtonState debugRs;
	
		public static Vector2  debugDpad;
		public static ButtonState debugDpadLeft;
		public static ButtonState debugDpadRight;
		public static ButtonState debugDpadUp;
		public static ButtonState debugDpadDown;
	
		// Vibration interface
		static float s_VibrationTime;
        static Vector2 s_Vibration;
    
        /// <summary>
        /// Only records the request; Update pushes it to the devices every frame and stops it 0.2
        /// unscaled seconds after the last call, so a rumble lasts only while callers keep calling
        /// this.
        /// </summary>
        public static void SetVibration(float a, float b)
        {
            s_VibrationTime = Time.unscaledTime;
            s_Vibration = new Vector2(a, b);
        }	
		
		/// <summary>
		/// Picks devices by platform: the listed macOS, Linux, Windows player and WebGL platforms
		/// get a keyboard and one Xbox 360 device, the Windows editor gets a keyboard plus one per
		/// matching joystick, and any other platform gets none, leaving all static input at zero.
		/// </summary>
		void Start()
		{
			switch (Application.platform)
			{
				case RuntimePlatform.OSXEditor:
				case RuntimePlatform.OSXPlayer:
				case RuntimePlatform.WindowsPlayer:
				case RuntimePlatform.LinuxPlayer:
				case RuntimePlatform.LinuxEditor:
				case RuntimePlatform.WebGLPlayer:
					{
						m_Devices.Add(new KeyboardInput());
						m_Devices.Add(new Xbox360Input());
					}
					break;
				case RuntimePlatform.WindowsEditor:
					{						
						m_Devices.Add(new KeyboardInput());
						
						// Matches names containing "XBOX 360" in any case; for example two such
						// pads add two Xbox360Input devices.
						foreach(string s in Input.GetJoystickNames())
						{
							if(s.IndexOf("XBOX 360", StringComparison.OrdinalIgnoreCase) != -1)
							{
								m_Devices.Add(new Xbox360Input());
							}
						}	
					}
					break;
				default:
					break;
			}
			
			// Initialize runs once per device, only after the whole list is built.
			for(int i = 0, cnt = m_Devices.Count; i != cnt; ++i)
			{
				m_Devices[i].Initialize();
			}
		}
		
		/// <summary>
		/// The order of stages matters: edge detection below reads m_PrevState, which must be taken
		/// before m_State is rebuilt.
		/// </summary>
		void Update ()
		{
		    // Worked example: after a pause the first running frame counts 1, so game buttons are
		    // blocked through frame 8 and pass from the ninth running frame on; the clamp at 16
		    // stops the counter growing without bound.
		    if(Time.timeScale <= 0.0f)
		    {
				m_NonZeroTimeFrameCount = 0;
			}			
			else
			{
				m_NonZeroTimeFrameCount = Mathf.Clamp(m_NonZeroTimeFrameCount + 1, 0, 16);
			}
		
			// The previous snapshot is stored before the fresh one replaces it; otherwise click
			// detection would compare the frame with itself.
			m_PrevState = m_State;
			
			m_State = new LowLevelInputState();	
		
			m_DebugPrevState = m_DebugState;
			m_DebugState = new LowLevelInputState();
		
			// stop vibration after some inactivity
			if(s_VibrationTime > -1f && s_VibrationTime + 0.2f < Time.unscaledTime)
			{
				s_Vibration = Vector2.zero;
				s_VibrationTime = -1f;
				for(int i = 0, cnt = m_Devices.Count; i != cnt; ++i)
					m_Devices[i].SetVibration(0f, 0f);
			}
		
			for(int i = 0, cnt = m_Devices.Count; i != cnt; ++i)
			{
				LowLevelInputState lastDeviceState;
				m_Devices[i].Update(out lastDeviceState);
						
				// A device reporting an error marks the merged game snapshot and contributes
				// nothing else this frame, not even vibration.
				if(lastDeviceState.hasError == true)
				{
					m_State.hasError = true;
					continue; 
				}
			
				// keep vibrating while a vibration is active
				if(s_VibrationTime > -1f)
				{
					m_Devices[i].SetVibration(s_Vibration.x, s_Vibration.y);
				}
			
				// accumulate menu navigation
				if(lastDeviceState.menuCancel != 0f)
				{
					m_DebugState.menuCancel = lastDeviceState.menuCancel;
				}
			
				if(lastDeviceState.menuSubmit != 0f)
				{
					m_DebugState.menuSubmit = lastDeviceState.menuSubmit;
				}
			
				if(lastDeviceState.menuHorizontal != 0f)
				{
					m_DebugState.menuHorizontal = lastDeviceState.menuHorizontal;
				}
			
				if(lastDeviceState.menuVertical != 0f)
				{
					m_DebugState.menuVertical = lastDeviceState.menuVertical;			
				}
			
				if(lastDeviceState.menuPause != 0f)
				{
					m_DebugState.menuPause = lastDeviceState.menuPause;
				}
			
				// accumulate game state
				if(lastDeviceState.a != 0f)
				{
					m_DebugState.a = lastDeviceState.a;
				}
			
				if(lastDeviceState.b != 0f)
				{
					m_DebugState.b = lastDeviceState.b;
				}
			
				if(lastDeviceState.x != 0f)
				{
					m_DebugState.x = lastDeviceState.x;			
				}
			
				if(lastDeviceState.y != 0f)
				{
					m_DebugState.y = lastDeviceState.y;
				}
			
				// Sticks count as active only above a magnitude of 0.001, so a reading within that
				// of zero does not replace another device's value.
				if(lastDeviceState.analogStickL.magnitude > 0.001f)
				{
					m_DebugState.analogStickL = lastDeviceState.analogStickL;
				}
			
				if(lastDeviceState.analogStickR.magnitude > 0.001f)
				{
					m_DebugState.analogStickR = lastDeviceState.analogStickR;
				}
			
				if(lastDeviceState.leftTrigger != 0f)
				{
					m_DebugState.leftTrigger = lastDeviceState.leftTrigger;
				}
			
				if(lastDeviceState.rightTrigger != 0f)
				{
					m_DebugState.rightTrigger = lastDeviceState.rightTrigger;
				}
			
				if(lastDeviceState.leftBumper != 0f)
				{
					m_DebugState.leftBumper = lastDeviceState.leftBumper;
				}
			
				if(lastDeviceState.rightBumper != 0f)
				{
					m_DebugState.rightBumper = lastDeviceState.rightBumper;			
				}
			
				if(lastDeviceState.leftStick != 0f)
				{
					m_DebugState.leftStick = lastDeviceState.leftStick;
				}
			
				if(lastDeviceState.rightStick != 0f)
				{
					m_DebugState.rightStick = lastDeviceState.rightStick;
				}
			
				if(lastDeviceState.dpadL != 0f)
				{
					m_DebugState.dpadL = lastDeviceState.dpadL;
				}
			
				if(lastDeviceState.dpadR != 0f)
				{
					m_DebugState.dpadR = lastDeviceState.dpadR;
				}
			
				if(lastDeviceState.dpadU != 0f)
				{
					m_DebugState.dpadU = lastDeviceState.dpadU;
				}
			
				if(lastDeviceState.dpadD != 0f)
				{
					m_DebugState.dpadD = lastDeviceState.dpadD;
				}
			
			
				// accumulate game state (but clear values for the first 8 frames)
			
				// menu navigation
				if(lastDeviceState.menuCancel != 0f)
				{
					m_State.menuCancel = lastDeviceState.menuCancel;
				}
			
				if(lastDeviceState.menuSubmit != 0f)
				{
					m_State.menuSubmit = lastDeviceState.menuSubmit;
				}
			
				if(lastDeviceState.menuHorizontal != 0f)
				{
					m_State.menuHorizontal = lastDeviceState.menuHorizontal;
				}
			
				if(lastDeviceState.menuVertical != 0f)
				{
					m_State.menuVertical = lastDeviceState.menuVertical;
				}
			
				if(lastDeviceState.menuPause != 0f)
				{
					m_State.menuPause = lastDeviceState.menuPause;
				}
			
				// Game inputs pass only after more than 8 frames of running time; otherwise they
				// are set to zero.
				if(m_NonZeroTimeFrameCount > 8)
				{
					if(lastDeviceState.a != 0f)
					{
						m_State.a = lastDeviceState.a;
					}
				
					if(lastDeviceState.b != 0f)
					{
						m_State.b = lastDeviceState.b;
					}
				
					if(lastDeviceState.x != 0f)
					{
						m_State.x = lastDeviceState.x;
					}
				
					if(lastDeviceState.y != 0f)
					{
						m_State.y = lastDeviceState.y;
					}
				
					if(lastDeviceState.analogStickL.magnitude > 0.001f)
					{
						m_State.analogStickL = lastDeviceState.analogStickL;	
					}
				
					if(lastDeviceState.analogStickR.magnitude > 0.001f)
					{
						m_State.analogStickR = lastDeviceState.analogStickR;	
					}
				
					if(lastDeviceState.leftTrigger != 0f)
					{
						m_State.leftTrigger = lastDeviceState.leftTrigger;
					}
				
					if(lastDeviceState.rightTrigger != 0f)
					{
						m_State.rightTrigger = lastDeviceState.rightTrigger;
					}
				
					if(lastDeviceState.leftBumper != 0f)
					{
						m_State.leftBumper = lastDeviceState.leftBumper;
					}
				
					if(lastDeviceState.rightBumper != 0f)
					{
						m_State.rightBumper = lastDeviceState.rightBumper;
					}
				
					if(lastDeviceState.leftStick != 0f)
					{
						m_State.leftStick = lastDeviceState.leftStick;
					}
				
					if(lastDeviceState.rightStick != 0f)
					{
						m_State.rightStick = lastDeviceState.rightStick;
					}
				
					if(lastDeviceState.dpadL != 0f)
					{
						m_State.dpadL = lastDeviceState.dpadL;
					}
				
					if(lastDeviceState.dpadR != 0f)
					{
						m_State.dpadR = lastDeviceState.dpadR;
					}
				
					if(lastDeviceState.dpadU != 0f)
					{
						m_State.dpadU = lastDeviceState.dpadU;
					}
				
					if(lastDeviceState.dpadD != 0f)
					{
						m_State.dpadD = lastDeviceState.dpadD;
					}
				}
				else
				{
					m_State.a = 0f;
					m_State.b = 0f;
					m_State.x = 0f;
					m_State.y = 0f;
				
					m_State.analogStickL = Vector2.zero;
					m_State.analogStickR = Vector2.zero;
				
					m_State.leftTrigger = 0f;
					m_State.rightTrigger = 0f;
					m_State.leftBumper = 0f;
					m_State.rightBumper = 0f;
				
					m_State.leftStick = 0f;
					m_State.rightStick = 0f;
				
					m_State.dpadL = 0f;
					m_State.dpadR = 0f;
					m_State.dpadU = 0f;
					m_State.dpadD = 0f;				
				}
			}
		
			// update high level input
		    const float anyInputThreshold = 0.1f;
			
			// menu navigation
			menuAnalogStick = new Vector2(m_State.menuHorizontal, m_State.menuVertical);
		
			// Menu directions act as buttons on one axis: left and down fire below -0.5, right and
			// up above 0.5. A previous value of exactly -0.5 or 0.5 does not count as released, so
			// no click follows from it.
			menuLeft.click = m_State.menuHorizontal < -0.5f && m_PrevState.menuHorizontal > -0.5f;		     
			menuLeft.clickRepeat = menuLeft.click;
			if(menuLeft.click) menuLeft.clickTime = Time.time;
			if(menuLeft.click) menuLeft.clickUnscaledTime = Time.unscaledTime;
			menuLeft.hold = m_State.menuHorizontal < -0.5f;
			menuLeft.value = m_State.menuHorizontal;
			// Left and down use the smaller-than variant because their axis runs negative.
			UpdateClickRepeatIfSmallerThan(ref menuLeft, menuLeft.value, -0.5f);
		
			menuRight.click = m_State.menuHorizontal > 0.5f && m_PrevState.menuHorizontal < 0.5f;		     
			menuRight.clickRepeat = menuRight.click;
			if(menuRight.click) menuRight.clickTime = Time.time;
			if(menuRight.click) menuRight.clickUnscaledTime = Time.unscaledTime;
			menuRight.hold = m_State.menuHorizontal > 0.5f;
			menuRight.value = m_State.menuHorizontal;
			UpdateClickRepeatIfGreaterThan(ref menuRight, menuRight.value, 0.5f);
		
			menuUp.click = m_State.menuVertical > 0.5f && m_PrevState.menuVertical < 0.5f;		     
			menuUp.clickRepeat = menuUp.click;
			if(menuUp.click) menuUp.clickTime = Time.time;
			if(menuUp.click) menuUp.clickUnscaledTime = Time.unscaledTime;
			menuUp.hold = m_State.menuVertical > 0.5f;
			menuUp.value = m_State.menuVertical;
			UpdateClickRepeatIfGreaterThan(ref menuUp, menuUp.value, 0.5f);
		
			menuDown.click = m_State.menuVertical < -0.5f && m_PrevState.menuVertical > -0.5f;		     
			menuDown.clickRepeat = menuDown.click;
			if(menuDown.click) menuDown.clickTime = Time.time;
			if(menuDown.click) menuDown.clickUnscaledTime = Time.unscaledTime;
			menuDown.hold = m_State.menuVertical < -0.5f;
			menuDown.value = m_State.menuVertical;
			UpdateClickRepeatIfSmallerThan(ref menuDown, menuDown.value, -0.5f);		
		
			// The repeat helper runs after UpdateButton each time, because UpdateButton resets
			// clickRepeat, which the repeat helper may then set.
			UpdateButton(ref menuSubmit, m_State.menuSubmit, m_PrevState.menuSubmit);
			UpdateClickRepeatIfGreaterThan(ref menuSubmit, menuSubmit.value, 0.5f);
		
			UpdateButton(ref menuCancel, m_State.menuCancel, m_PrevState.menuCancel);
			UpdateClickRepeatIfGreaterThan(ref menuCancel, menuCancel.value, 0.5f);
		
			UpdateButton(ref menuPause, m_State.menuPause, m_PrevState.menuPause);
			UpdateClickRepeatIfGreaterThan(ref menuPause, menuPause.value, 0.5f);
		
			// debug state
			debugAnalogStickL = m_DebugState.analogStickL;
			debugAnalogStickR = m_DebugState.analogStickR;
		
			UpdateButton(ref debugA, m_DebugState.a, m_DebugPrevState.a);
			UpdateClickRepeatIfGreaterThan(ref debugA, debugA.value, 0.5f);
		
			UpdateButton(ref debugB, m_DebugState.b, m_DebugPrevState.b);
			UpdateClickRepeatIfGreaterThan(ref debugB, debugB.value, 0.5f);
		
			UpdateButton(ref debugX, m_DebugState.x, m_DebugPrevState.x);
			UpdateClickRepeatIfGreaterThan(ref debugX, debugX.value, 0.5f);
		
			UpdateButton(ref debugY, m_DebugState.y, m_DebugPrevState.y);
			UpdateClickRepeatIfGreaterThan(ref debugY, debugY.value, 0.5f);
		
			UpdateButton(ref debugLt, m_DebugState.leftTrigger, m_DebugPrevState.leftTrigger);
			UpdateClickRepeatIfGreaterThan(ref debugLt, debugLt.value, 0.5f);
		
			UpdateButton(ref debugRt, m_DebugState.rightTrigger, m_DebugPrevState.rightTrigger);
			UpdateClickRepeatIfGreaterThan(ref debugRt, debugRt.value, 0.5f);
		
			UpdateButton(ref debugLb, m_DebugState.leftBumper, m_DebugPrevState.leftBumper);
			UpdateClickRepeatIfGreaterThan(ref debugLb, debugLb.value, 0.5f);
		
			UpdateButton(ref debugRb, m_DebugState.rightBumper, m_DebugPrevState.rightBumper);
			UpdateClickRepeatIfGreaterThan(ref debugRb, debugRb.value, 0.5f);
		
			UpdateButton(ref debugLs, m_DebugState.leftStick, m_DebugPrevState.leftStick);
			UpdateClickRepeatIfGreaterThan(ref debugLs, debugLs.value, 0.5f);
		
			UpdateButton(ref debugRs, m_DebugState.rightStick, m_DebugPrevState.rightStick);
			UpdateClickRepeatIfGreaterThan(ref debugRs, debugRs.value, 0.5f);
		
			UpdateButton(ref debugDpadLeft, m_DebugState.dpadL, m_DebugPrevState.dpadL);
			UpdateClickRepeatIfGreaterThan(ref debugDpadLeft, debugDpadLeft.value, 0.5f);
		
			UpdateButton(ref debugDpadRight, m_DebugState.dpadR, m_DebugPrevState.dpadR);
			UpdateClickRepeatIfGreaterThan(ref debugDpadRight, debugDpadRight.value, 0.5f);
		
			UpdateButton(ref debugDpadUp, m_DebugState.dpadU, m_DebugPrevState.dpadU);
			UpdateClickRepeatIfGreaterThan(ref debugDpadUp, debugDpadUp.value, 0.5f);
		
			UpdateButton(ref debugDpadDown, m_DebugState.dpadD, m_DebugPrevState.dpadD);
			UpdateClickRepeatIfGreaterThan(ref debugDpadDown, debugDpadDown.value, 0.5f);
		
			// Rebuilt from the hold flags; right overrides left and down overrides up when both
			// are held.
			debugDpad = Vector2.zero;
			if(debugDpadLeft.hold) debugDpad.x = -1f;
			if(debugDpadRight.hold ) debugDpad.x = 1f;
			if(debugDpadUp.hold) debugDpad.y = 1f;
			if(debugDpadDown.hold) debugDpad.y = -1f;
		
			// game state
			analogStickL = m_State.analogStickL;
			analogStickR = m_State.analogStickR;
		
			UpdateButton(ref a, m_State.a, m_PrevState.a);
			UpdateClickRepeatIfGreaterThan(ref a, a.value, 0.5f);
		
			UpdateButton(ref b, m_State.b, m_PrevState.b);
			UpdateClickRepeatIfGreaterThan( ref b, b.value, 0.5f);
		
			UpdateButton(ref x, m_State.x, m_PrevState.x);
			UpdateClickRepeatIfGreaterThan( ref x, x.value, 0.5f);
		
			UpdateButton(ref y, m_State.y, m_PrevState.y);
			UpdateClickRepeatIfGreaterThan(ref y, y.value, 0.5f);
		
			UpdateButton(ref lt, m_State.leftTrigger, m_PrevState.leftTrigger);
			UpdateClickRepeatIfGreaterThan(ref lt, lt.value, 0.5f);
		
			UpdateButton(ref rt, m_State.rightTrigger, m_PrevState.rightTrigger);
			UpdateClickRepeatIfGreaterThan(ref rt, rt.value, 0.5f);
		
			UpdateButton(ref lb, m_State.leftBumper, m_PrevState.leftBumper);
			UpdateClickRepeatIfGreaterThan(ref lb, lb.value, 0.5f);
		
			UpdateButton(ref rb, m_State.rightBumper, m_PrevState.rightBumper);
			UpdateClickRepeatIfGreaterThan(ref rb, rb.value, 0.5f);
		
			UpdateButton(ref ls, m_State.leftStick, m_PrevState.leftStick);
			UpdateClickRepeatIfGreaterThan(ref ls, ls.value, 0.5f);
		
			UpdateButton(ref rs, m_State.rightStick, m_PrevState.rightStick);
			UpdateClickRepeatIfGreaterThan(ref rs, rs.value, 0.5f);
		
			UpdateButton(ref dpadLeft, m_State.dpadL, m_PrevState.dpadL);
			UpdateClickRepeatIfGreaterThan(ref dpadLeft, dpadLeft.value, 0.5f);
		
			UpdateButton(ref dpadRight, m_State.dpadR, m_PrevState.dpadR);
			UpdateClickRepeatIfGreaterThan(ref dpadRight, dpadRight.value, 0.5f);
		
			UpdateButton(ref dpadUp, m_State.dpadU, m_PrevState.dpadU);
			UpdateClickRepeatIfGreaterThan(ref dpadUp, dpadUp.value, 0.5f);
		
			UpdateButton(ref dpadDown, m_State.dpadD, m_PrevState.dpadD);
			UpdateClickRepeatIfGreaterThan(ref dpadDown, dpadDown.value, 0.5f);
		
			// Same precedence as debugDpad, giving components of -1, 0 or 1.
			dpad = Vector2.zero;
			if(dpadLeft.hold) dpad.x = -1f;
			if(dpadRight.hold) dpad.x = 1f;
			if(dpadUp.hold) dpad.y = 1f;
			if(dpadDown.hold) dpad.y = -1f;
		
			// misc state
			anyInput = menuAnalogStick.magnitude > anyInputThreshold ||
			    		menuSubmit.hold || 
						menuCancel.hold || 
						menuPause.hold ||
				        a.hold || b.hold || x.hold || y.hold ||
						lt.hold || rt.hold || lb.hold || rb.hold ||
						dpadLeft.hold || dpadRight.hold || dpadUp.hold || dpadDown.hold;
		}
		
		/// <summary>
		/// Sets value and hold from the current reading and fires click on the rising edge past
		/// 0.5. Worked example: previous 0.2 and current 0.8 gives a click; previous 0.8 and
		/// current 0.9 gives hold only.
		/// </summary>
		static void UpdateButton(ref ButtonState button, float currentValue, float previousValue)
		{
			button.value = currentValue;
			button.click = currentValue > 0.5f && previousValue < 0.5f;		     
			button.clickRepeat = button.click;
			button.hold = currentValue > 0.5f;
		
			if(button.click) button.clickTime = Time.time;
			if(button.click) button.clickUnscaledTime = Time.unscaledTime;
		}
		
		/// <summary>
		/// While the input is past the threshold the countdown drops by unscaled frame time, so
		/// repeats continue while the game is paused. Worked example at 60 fps: after a release the
		/// countdown is 0.75, so holding gives the click on the first frame, a repeat after about
		/// 0.75 s, then one about every 0.1 s.
		/// </summary>
		static void UpdateClickRepeatIfGreaterThan(ref ButtonState button, float inputValue, float greatherThan)
		{
			const float repeatDelay = 0.1f;
			const float initialRepeatDelay = 0.75f;
		
			if(inputValue > greatherThan)
			{
				button.m_RemainingClickRepeatDelay -= Time.unscaledDeltaTime;
				if(button.m_RemainingClickRepeatDelay < 0)
				{
					button.m_RemainingClickRepeatDelay = repeatDelay;
					button.clickRepeat = true;
					button.clickRepeatTime = Time.time;
					button.clickRepeatUnscaledTime = Time.unscaledTime;
				}
			}
			else
			{
				// Releasing rearms the longer first delay for the next press.
				button.m_RemainingClickRepeatDelay = initialRepeatDelay;
			}
		}
		
		/// <summary>
		/// Mirror of UpdateClickRepeatIfGreaterThan for negative axes: the input counts as held
		/// while below smallerThan.
		/// </summary>
		static void UpdateClickRepeatIfSmallerThan(ref ButtonState button, float inputValue, float smallerThan)
		{
			const float repeatDelay = 0.1f;
			const float initialRepeatDelay = 0.75f;
		
			if(inputValue < smallerThan)
			{
				button.m_RemainingClickRepeatDelay -= Time.unscaledDeltaTime;
				if(button.m_RemainingClickRepeatDelay < 0)
				{
					button.m_RemainingClickRepeatDelay = repeatDelay;
					button.clickRepeat = true;
					button.clickRepeatTime = Time.time;
					button.clickRepeatUnscaledTime = Time.unscaledTime;
				}
			}
			else
			{
				button.m_RemainingClickRepeatDelay = initialRepeatDelay;
			}
		}		
	}
}
