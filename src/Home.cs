/*
 * Fades the screen in on start; each button plays a click, fades out, then loads the Game scene or
 * quits, ignoring presses while a fade is ongoing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// A simple class encapsulating a menu option
/// </summary>
public class Home : MonoBehaviour {
	public ScreenFader screenFader;

	private void Start() {
		screenFader.FadeIn();
	}

	public void Play() {
		if (screenFader.Ongoing) {
			return;
		}

		CommonSound.Play(CommonSound.Instance.buttonClick);
		// The scene load waits in the fade-out callback, so the screen is dark before the switch.
		screenFader.FadeOut(() => {
			SceneManager.LoadScene("Game");
		});
	}

	public void Quit() {
		if (screenFader.Ongoing) {
			return;
		}

		CommonSound.Play(CommonSound.Instance.buttonClick);
		screenFader.FadeOut(() => {
			Application.Quit();
		});
	}
}
