/*
 * Runs one timed fade at a time. It either crossfades two CanvasGroups or fades an Image overlay
 * from clear to opaque white and back. Each Fade overload stores its targets, resets the timer and
 * enables the component. Update then sets the alpha every frame until the timer reaches the
 * duration, and the component disables itself. The callback gets false once the first half is over
 * and true at the end.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlphaFader : MonoBehaviour
{
	private float counter;
	private float time;
	private CanvasGroup fromGroup;
	private CanvasGroup toGroup;
	private Image overlay;
	private FadeDelegateGr callback;
	private FadeDelegateOv callbackOverlay;
	private bool fadeOut;

	void Awake () {
		// Stays idle until a Fade call enables it, so Update never runs with unset targets.
		this.enabled = false;
	}

	void Update () {
		this.counter += Time.deltaTime;
		if (this.counter >= this.time) {
			if (overlay != null) {
                overlay.color = new Color(1f, 1f, 1f, 0f);
				overlay.enabled = false;
				// If the whole duration passes in one frame, the half-way callback with false
				// still fires before the final one with true.
				if (callbackOverlay != null && this.fadeOut)
					callbackOverlay (false);
				if (callbackOverlay != null)
					callbackOverlay (true);
			} else {
				this.fromGroup.alpha = 0;
				this.toGroup.alpha = 1;
				if (callback != null && this.fadeOut)
					callback (this.fromGroup, this.toGroup, false);
				if (callback != null)
					callback (this.fromGroup, this.toGroup, true);
			}

			this.enabled = false;
		} else {
			// Doubling the elapsed time splits the duration into two halves. With time 1 s and
			// counter 0.3, tmp is 0.6, giving overlay alpha 0.6 or from-group alpha 0.4. At
			// counter 0.7, tmp is 1.4, giving overlay alpha 0.6 again or to-group alpha 0.4.
			float tmp = this.counter * 2;

			if (overlay != null) {
				if (tmp < this.time) {
					overlay.color = new Color (1f, 1f, 1f, tmp / this.time);
				} else {
					overlay.color = new Color (1f, 1f, 1f, Mathf.Clamp01 (2 - tmp / this.time));
				}

				if (tmp >= this.time && this.fadeOut) {
					if (callbackOverlay != null)
						callbackOverlay (false);
					this.fadeOut = false;
				}
			} else {
				this.fromGroup.alpha = (tmp >= this.time) ? 0 : Mathf.Clamp01 (1 - tmp / this.time);
				this.toGroup.alpha = (tmp <= this.time) ? 0 : Mathf.Clamp01 (tmp / this.time - 1);

				if (tmp >= this.time && this.fadeOut) {
					if (callback != null)
						callback (this.fromGroup, this.toGroup, false);
					this.fadeOut = false;
				}
			}
		}
	}

	public void Fade (CanvasGroup _fromGroup, CanvasGroup _toGroup, float _time, FadeDelegateGr _callback) {
		this.counter = 0;
		this.fadeOut = true;
		this.time = _time;
		this.fromGroup = _fromGroup;
		this.toGroup = _toGroup;
		this.callback = _callback;
		this.enabled = true;
		this.overlay = null;
	}

	public void Fade (Image _overlay, float _time, FadeDelegateOv _callbackOverlay) {
		this.counter = 0;
		this.fadeOut = true;
		this.time = _time;
		this.fromGroup = null;
		this.toGroup = null;
		this.callbackOverlay = _callbackOverlay;
		this.enabled = true;
		this.overlay = _overlay;
		this.overlay.enabled = true;
	}

}
