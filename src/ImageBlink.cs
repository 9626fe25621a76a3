/*
 * Makes the Image blink: every frequency seconds its state flips, either fading in from clear
 * white or fading out to clear white and then disabling the Image.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// A simple class to fade the Image.
/// </summary>
public class ImageBlink : MonoBehaviour {
	public float frequency = 0.5f;
	public float fadeDuration = 0.1f;

	private Image image;
	private bool state;
	private float nextStateChange;

	private void Awake() {
		image = GetComponent<Image>();
		state = true;
		image.enabled = state;
	}

	private void Start() {
		ScheduleNextStateChange();
	}

	private void Update() {
		// Checked each frame, so the spacing is at least frequency; with 0.5, a flip at t=2.0
		// waits until the first frame after 2.5.
		if (Time.time > nextStateChange) {
			SwitchState();
			ScheduleNextStateChange();
		}
	}

	private void SwitchState() {
		state = !state;

		if (state) {
			image.enabled = true;
			// Reset to transparent first so the fade-in starts invisible.
			image.color = ColorExtensions.ClearWhite;
			image.DOColor(Color.white, fadeDuration);
		} else {
			
			image.DOColor(ColorExtensions.ClearWhite, fadeDuration)
				.OnComplete(() => {
					// Disabled only once the fade-out completes, so the fade stays visible.
					image.enabled = false;
				});
		}
	}

	private void ScheduleNextStateChange() {
		nextStateChange = Time.time + frequency;
	}
}
