/*
 * Game components are built in-process the way the scene holds them. The helpers create objects
 * under an inactive parent, wire the components, then activate the parent so the components start
 * with their fields set. Each test advances time through PlayerLoop and checks state, callbacks or
 * event subscriptions. CamControl's mode switch and transition event are static, so the camera
 * tests share that state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Player.Scenes;
using Tests.Framework;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// The game's own classes whose faults no typed command reaches (a key pressed within a popup's switch, a camera
// switched at once, a scene unloaded), run in-process on objects built as the scene holds them.
public class GameComponentTests : FrameworkTest
{
	[Fact]
	public void UniqueCombinationsTakeEachElementOnce()
	{
		// Pairs keep the input order and use each element once: from a, b and c that gives three
		// pairs, joined here as ab, ac and bc.
		List<List<string>> pairs = CombinationHelper.CalculateUniqueCombinationsOfLength(2, new List<string> { "a", "b", "c" });
		Assert.Equal(new[] { "ab", "ac", "bc" }, pairs.Select(p => string.Concat(p)));
		// Asking for more elements than the list holds gives null, not an empty list.
		Assert.Null(CombinationHelper.CalculateUniqueCombinationsOfLength(4, new List<string> { "a", "b", "c" }));
	}

	static PopupManager Popups()
	{
		Obj("SoundPlayer", null, typeof(SoundPlayer)).GetComponent<SoundPlayer>().sounds = new SoundEntry[0];
		GameObject go = Obj("Popups", null);
		// The parent stays inactive while the manager is added and filled in, so Unity runs the
		// manager's start-up callbacks only after activation.
		go.SetActive(false);
		PopupManager manager = go.AddComponent<PopupManager>();
		manager.windowsParent = Obj("Windows", go);
		// The order fixes the indexes: popups[0] is the simple text and popups[1] the rating,
		// which the back test reads.
		manager.popups = new[] { PopupType.simpleText, PopupType.rating }.Select(t =>
		{
			Popup popup = Obj(t.ToString(), manager.windowsParent, typeof(Popup)).GetComponent<Popup>();
			popup.type = t;
			return popup;
		}).ToArray();
		Build.GroupAnimator(manager);
		go.SetActive(true);
		manager.Init();
		return manager;
	}

	// back, while the next popup is switched in, closes nothing: that popup shows, and its answer comes once
	[Fact]
	public void BackDuringThePopupSwitchWaitsForTheNextPopup()
	{
		PopupManager manager = Popups();
		List<string> answers = new List<string>();
		manager.Show(PopupType.simpleText, new string[0], null, r => answers.Add("text " + r));
		manager.Show(PopupType.rating, new string[0], null, r => answers.Add("rating " + r));
		PlayerLoop.RunFor(0.5f);
		manager.OnButton("close");
		// While the rating is still switching in, back reports true but closes nothing and answers
		// no callback, so only the text's answer is recorded.
		Assert.True(manager.OnBack());
		Assert.Equal(new[] { "text undef" }, answers);
		PlayerLoop.RunFor(0.5f);
		// Once the switch has run, the rating is active, and only now does back close it and
		// answer its callback.
		Assert.True(manager.popups[1].gameObject.activeSelf);
		Assert.True(manager.OnBack());
		Assert.Equal(new[] { "text undef", "rating undef" }, answers);
	}

	[Fact]
	public void GroupWithoutAnimatorShowsAndHidesAtOnceWithoutFault()
	{
		UIGroup group = Obj("Group", null, typeof(UIGroup)).GetComponent<UIGroup>();
		group.Show(true, UIStateID.undef, UIStateID.undef, false);
		Assert.Null(Record.Exception(() => group.Show(false, UIStateID.undef, UIStateID.undef, true)));
	}

	static CamControl Cam()
	{
		Obj("Menu", null, typeof(CameraTarget)).GetComponent<CameraTarget>().type = CameraTargetType.menu;
		GameObject rig = Obj("CamRig", null);
		rig.SetActive(false);
		CamInterface cam = rig.AddComponent<CamInterface>();
		cam.type = CamType.ortho;
		cam.cam = Obj("Main Camera", rig, typeof(Camera)).GetComponent<Camera>();
		CamControl control = rig.AddComponent<CamControl>();
		control.cam = cam;
		control.standardTargets = UnityEngine.Object.FindObjectsOfType<CameraTarget>();
		rig.SetActive(true);
		PlayerLoop.RunFrame();
		return control;
	}

	// an instant switch takes the new mode's zoom: none when fixed, the last free one when free again
	[Fact]
	public void InstantSwitchTakesTheZoomOfTheNewMode()
	{
		CamControl control = Cam();
		// A last argument of 0 switches at once; the transition test passes 0.2 and gets a timed
		// transition.
		CamControl.SetMode(CamMode.free, Vector3.zero, Vector3.zero, 60f, 0f);
		control.OnZoom(0.4f);
		PlayerLoop.RunFor(1f);
		Assert.Equal(0.4f, control.cam.zoomLevel, 3);
		CamControl.SetMode(CamMode.fix, Vector3.one, Vector3.zero, 60f, 0f);
		PlayerLoop.RunFor(1f);
		Assert.Equal(0f, control.cam.zoomLevel, 3);
		CamControl.SetMode(CamMode.free, Vector3.zero, Vector3.zero, 60f, 0f);
		// No frame runs before this check, so the switch itself restores the free zoom of 0.4.
		Assert.Equal(0.4f, control.cam.zoomLevel, 3);
	}

	[Fact]
	public void TransitionReportsItsEndOnce()
	{
		Cam();
		int finished = 0;
		Action count = () => finished++;
		// The event is static and outlives this test, so the handler is removed in finally even
		// when an assertion fails.
		CamControl.onTransitionFinished += count;
		try
		{
			CamControl.SetMode(CamMode.fix, Vector3.one, Vector3.zero, 60f, 0.2f);
			PlayerLoop.RunFor(0.1f);
			// After 0.1 s of a 0.2 s transition nothing is reported; after a further second there
			// is exactly one report, not one per frame.
			Assert.Equal(0, finished);
			PlayerLoop.RunFor(1f);
			Assert.Equal(1, finished);
		}
		finally
		{
			CamControl.onTransitionFinished -= count;
		}
	}

	// a camera control that is gone no longer takes the scene's input
	[Fact]
	public void DestroyedCameraControlLeavesTheInput()
	{
		CamControl control = Cam();
		UnityEngine.Object.Destroy(control.gameObject);
		// Destroy takes effect at the end of the frame, so a frame must run before the
		// subscriptions are checked.
		PlayerLoop.RunFrame();
		Assert.DoesNotContain(SceneInput.onTap.GetInvocationList(), d => ReferenceEquals(d.Target, control));
		Assert.DoesNotContain(SceneInput.onZoom.GetInvocationList(), d => ReferenceEquals(d.Target, control));
	}
}
