/*
 * Fades in on start; Play, unless a fade is ongoing, plays a click, fades out, then loads the
 * Reference scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class HomeReference : MonoBehaviour {
	public ScreenFader screenFader;

	private void Start() {
		screenFader.FadeIn();
	}

	public void Play() {
		if (screenFader.Ongoing) {
			return;
		}

		CommonSound.Play(CommonSound.Instance.buttonClick);
		screenFader.FadeOut(() => {
			SceneManager.LoadScene("Reference");
		});
	}
}
