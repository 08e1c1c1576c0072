using System.Collections.Generic;
using System.Reflection;
using Renvefen.Framework;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Tests.Framework
{
	// the GamePad on desktop reads the keyboard (and an Xbox 360 pad, which reports nothing here)
	public class InputTests : FrameworkTest
	{
		public InputTests()
		{
			// One frame lets the new GamePad start before any test reads its statics.
			Obj("GamePad", null, typeof(GamePad));
			PlayerLoop.RunFrame();
		}

		// a click on the first frame, repeats from 0.75 s on, every 0.1 s
		[Fact]
		public void HeldKeyClicksOnceThenRepeats()
		{
			PlayerInput.keysHeld.Add(KeyCode.RightArrow);
			int clicks = 0, repeats = 0, firstRepeat = -1;
			for (int frame = 0; frame < 36; frame++)
			{
				PlayerLoop.RunFrame();
				Assert.True(GamePad.menuRight.hold);
				clicks += GamePad.menuRight.click ? 1 : 0;
				// Frame 0 is left out so that only repeats after the first click are counted.
				if (frame > 0 && GamePad.menuRight.clickRepeat)
				{
					repeats++;
					firstRepeat = firstRepeat < 0 ? frame : firstRepeat;
				}
			}
			Assert.Equal(1, clicks);
			Assert.Equal(22, firstRepeat);
			Assert.InRange(repeats, 4, 5);
		}

		// game buttons and sticks count after 8 frames of running time (from the start, or after a pause); debug ones at once
		[Fact]
		public void GameInputWaitsForRunningFramesDebugInputDoesNot()
		{
			foreach (KeyCode key in new[] { KeyCode.D, KeyCode.W, KeyCode.UpArrow, KeyCode.Alpha1 })
				PlayerInput.keysHeld.Add(key);
			PlayerLoop.RunFrame();
			// On the first frame only menu and debug input count: D with W gives (1, 1), while the
			// game's buttons and stick read nothing yet.
			Assert.Equal(new Vector2(1f, 1f), GamePad.menuAnalogStick);
			Assert.Equal(new Vector2(1f, 1f), GamePad.debugAnalogStickL);
			Assert.True(GamePad.debugA.hold);
			Assert.False(GamePad.a.hold);
			Assert.Equal(Vector2.zero, GamePad.analogStickL);
			// Running for 0.3 s gets past the 8 running frames.
			PlayerLoop.RunFor(0.3f);
			Assert.True(GamePad.a.hold);
			Assert.Equal(new Vector2(1f, 1f), GamePad.analogStickL);
			Assert.Equal(new Vector2(0f, 1f), GamePad.dpad);
			// A time scale of 0 counts as a pause, and game input reads empty again on the next
			// frame.
			Time.timeScale = 0f;
			PlayerLoop.RunFrame();
			Assert.False(GamePad.a.hold);
			Assert.Equal(Vector2.zero, GamePad.dpad);
		}

		/// <summary>
		/// A device that reports no input and keeps the last vibration it was given; (-1, -1) means
		/// it was never set.
		/// </summary>
		sealed class Pad : IInputDevice
		{
			public Vector2 vibration = new Vector2(-1f, -1f);

			public void Initialize()
			{
			}

			public void Update(out LowLevelInputState _state)
			{
				_state = new LowLevelInputState();
			}

			public void SetVibration(float _a, float _b)
			{
				vibration = new Vector2(_a, _b);
			}
		}

		// a pad vibrates while the game keeps setting it, and is told to stop 0.2 s after the last call
		[Fact]
		public void VibrationStopsWhenNoLongerSet()
		{
			Pad pad = new Pad();
			// m_Devices is private; adding the pad to it makes the GamePad drive the pad with its
			// other devices.
			FieldInfo devices = typeof(GamePad).GetField("m_Devices", BindingFlags.Instance | BindingFlags.NonPublic);
			((List<IInputDevice>)devices.GetValue(Object.FindObjectOfType<GamePad>())).Add(pad);
			GamePad.SetVibration(0.5f, 1f);
			PlayerLoop.RunFrame();
			Assert.Equal(new Vector2(0.5f, 1f), pad.vibration);
			// 0.3 s is past the 0.2 s after the only SetVibration call, so the pad has been told
			// (0, 0).
			PlayerLoop.RunFor(0.3f);
			Assert.Equal(Vector2.zero, pad.vibration);
		}
	}
}
