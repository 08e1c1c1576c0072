/*
 * Builds each component on objects made with Obj from FrameworkTest and drives it through its
 * public methods. PlayerLoop.RunFor and RunFrame advance time so the tests can check it at points
 * in between. ImportPopup assembles its animator controller by hand, and InState compares the
 * current layer-0 state's short name hash with the hash of a state name. Xs rounds x positions to
 * three decimals so float drift does not break exact comparisons.
 */
using System.Collections.Generic;
using Tests.Framework;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

// The import popup, the fader and the layout animator. Nothing in the game calls them, so
// they run in-process through their own API on objects built here.
public class UiComponentTests : FrameworkTest
{
	// as the popup's prefab would hold it: inactive, its hide state (0.3 s) carrying the notifier
	static ImportPopup ImportPopup()
	{
		RuntimeAnimatorController c = new RuntimeAnimatorController();
		c.AddState("hidden", 0f);
		c.AddState("visible", 0f);
		c.AddState("hide", 0.3f, ScriptableObject.CreateInstance<ImportPopupHideNotifier>());
		// show leads from hidden to visible and hide from visible to the hide state, which returns
		// to hidden by itself after its 0.3 s.
		c.AddTriggerTransition("hidden", "visible", "show");
		c.AddTriggerTransition("visible", "hide", "hide");
		c.AddExitTransition("hide", "hidden");
		GameObject go = Obj("ImportPopup", null, typeof(Animator), typeof(ImportPopup));
		go.GetComponent<Animator>().runtimeAnimatorController = c;
		// Left inactive; Show is what switches it on.
		go.SetActive(false);
		return go.GetComponent<ImportPopup>();
	}

	static bool InState(Component _c, string _state)
	{
		return _c.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).shortNameHash == Animator.StringToHash(_state);
	}

	[Fact]
	public void ImportPopupAnswersNoAfterItsHideAnimationAndYesAtOnce()
	{
		ImportPopup popup = ImportPopup();
		List<bool> answers = new List<bool>();
		popup.Show(answers.Add);
		PlayerLoop.RunFor(0.1f);
		Assert.True(popup.gameObject.activeSelf);
		Assert.True(InState(popup, "visible"));
		Assert.True(global::ImportPopup.IsVisible());
		// No waits out the 0.3 s hide state. At 0.2 s into it the popup is still hiding and no
		// answer has come; by 0.4 s the answer is false and the popup is off.
		popup.OnButton(false);
		PlayerLoop.RunFor(0.2f);
		Assert.True(InState(popup, "hide"));
		Assert.Empty(answers);
		PlayerLoop.RunFor(0.2f);
		Assert.Equal(new[] { false }, answers);
		Assert.False(popup.gameObject.activeSelf);
		Assert.False(global::ImportPopup.IsVisible());

		// shown again, its animator starts over; yes answers at once and the popup goes
		popup.Show(answers.Add);
		PlayerLoop.RunFor(0.1f);
		Assert.True(InState(popup, "visible"));
		popup.OnButton(true);
		Assert.Equal(new[] { false, true }, answers);
		Assert.False(global::ImportPopup.IsVisible());
		PlayerLoop.RunFrame();
		// The reference is still held, so this relies on Unity's object equality, which is true
		// once the object has been destroyed.
		Assert.True(popup == null);
	}

	static T New<T>(string _name) where T : Component
	{
		return Obj(_name, null, typeof(T)).GetComponent<T>();
	}

	[Fact]
	public void FaderCrossesTwoGroupsAndCallsBackAtTheMiddleAndTheEnd()
	{
		AlphaFader fader = New<AlphaFader>("Fader");
		CanvasGroup from = New<CanvasGroup>("From"), to = New<CanvasGroup>("To");
		List<bool> calls = new List<bool>();
		PlayerLoop.RunFrame();
		// A 1 s fade runs in two halves. From falls to 0 over the first 0.5 s, the middle callback
		// comes with finished false, then to rises to 1 and the end callback comes with true. At
		// 0.25 s from is about 0.5, and at 0.75 s to is about 0.5.
		fader.Fade(from, to, 1f, (f, t, finished) => calls.Add(f == from && t == to && finished));
		PlayerLoop.RunFor(0.25f);
		Assert.InRange(from.alpha, 0.4f, 0.6f);
		Assert.Empty(calls);
		PlayerLoop.RunFor(0.3f);
		Assert.Equal(new[] { false }, calls);
		PlayerLoop.RunFor(0.2f);
		Assert.InRange(to.alpha, 0.4f, 0.6f);
		PlayerLoop.RunFor(0.3f);
		Assert.Equal(new[] { false, true }, calls);
		Assert.Equal(0f, from.alpha);
		Assert.Equal(1f, to.alpha);
		Assert.False(fader.enabled);
	}

	[Fact]
	public void FaderShowsTheOverlayAndTakesItAwayCallingBackAtTheMiddleAndTheEnd()
	{
		AlphaFader fader = New<AlphaFader>("Fader");
		Image overlay = New<Image>("Overlay");
		overlay.enabled = false;
		List<bool> calls = new List<bool>();
		// The overlay is switched on at once. Its alpha rises to full by the middle and falls back
		// to 0 by the end, where the overlay is switched off again.
		fader.Fade(overlay, 1f, calls.Add);
		Assert.True(overlay.enabled);
		PlayerLoop.RunFor(0.25f);
		Assert.InRange(overlay.color.a, 0.4f, 0.6f);
		PlayerLoop.RunFor(0.3f);
		Assert.Equal(new[] { false }, calls);
		PlayerLoop.RunFor(0.2f);
		Assert.InRange(overlay.color.a, 0.4f, 0.6f);
		PlayerLoop.RunFor(0.3f);
		Assert.Equal(new[] { false, true }, calls);
		Assert.Equal(0f, overlay.color.a);
		Assert.False(overlay.enabled);
	}

	// the middle falls in the last frame: both calls come then, in order
	[Fact]
	public void FadeShorterThanAFrameStillCallsBackTheMiddleBeforeTheEnd()
	{
		AlphaFader fader = New<AlphaFader>("Fader");
		List<bool> overlayCalls = new List<bool>(), groupCalls = new List<bool>();
		fader.Fade(New<Image>("Overlay"), 0.01f, overlayCalls.Add);
		PlayerLoop.RunFrame();
		fader.Fade(New<CanvasGroup>("From"), New<CanvasGroup>("To"), 0.01f, (f, t, finished) => groupCalls.Add(finished));
		PlayerLoop.RunFrame();
		Assert.Equal(new[] { false, true }, overlayCalls);
		Assert.Equal(new[] { false, true }, groupCalls);
	}

	static LayoutAnimator Layout(out RectTransform[] _elements, params float[] _widths)
	{
		LayoutAnimator layout = Obj("Layout", null, typeof(RectTransform), typeof(LayoutAnimator)).GetComponent<LayoutAnimator>();
		layout.Spacing = 10;
		_elements = new RectTransform[_widths.Length];
		for (int i = 0; i < _widths.Length; i++)
		{
			_elements[i] = New<RectTransform>("E" + i);
			_elements[i].sizeDelta = new Vector2(_widths[i], 50f);
			layout.AddElement(_elements[i]);
		}
		return layout;
	}

	static float[] Xs(RectTransform[] _elements)
	{
		return System.Array.ConvertAll(_elements, e => (float)System.Math.Round(e.localPosition.x, 3));
	}

	[Fact]
	public void LayoutRowsItsElementsAndSlidesTheFollowingOnesWhenOneHidesOrShows()
	{
		LayoutAnimator layout = Layout(out RectTransform[] e, 100f, 60f, 80f);
		Assert.Same(layout.transform, e[1].parent);
		// Each x is the previous x plus the previous width plus the spacing of 10: 0, then
		// 0+100+10 = 110, then 110+60+10 = 180.
		Assert.Equal(new[] { 0f, 110f, 180f }, Xs(e));
		// The hidden element is deactivated at once and keeps its x. The one after it slides from
		// 180 toward 110, is partway at 0.2 s and arrives by 0.6 s.
		layout.ShowElement(e[1], false);
		Assert.False(e[1].gameObject.activeSelf);
		PlayerLoop.RunFor(0.2f);
		Assert.InRange(e[2].localPosition.x, 111f, 179f);
		PlayerLoop.RunFor(0.4f);
		Assert.Equal(new[] { 0f, 110f, 110f }, Xs(e));
		layout.ShowElement(1, true);
		PlayerLoop.RunFor(0.6f);
		Assert.True(e[1].gameObject.activeSelf);
		Assert.Equal(new[] { 0f, 110f, 180f }, Xs(e));
	}

	// an element already in that state, one not in the layout and a position past the end move nothing
	[Fact]
	public void LayoutIgnoresShowsThatChangeNothing()
	{
		LayoutAnimator layout = Layout(out RectTransform[] e, 100f, 60f);
		RectTransform stranger = New<RectTransform>("Stranger");
		layout.ShowElement(e[0], true);
		layout.ShowElement(stranger, false);
		// Position 2 is one past the last of the two elements.
		layout.ShowElement(2, false);
		PlayerLoop.RunFor(0.6f);
		Assert.Equal(new[] { 0f, 110f }, Xs(e));
		Assert.True(stranger.gameObject.activeSelf);
	}
}
