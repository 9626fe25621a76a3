using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// A simple class for overlapping the whole room view.
/// Mainly to lower the room luminance when it is not in focus.
/// </summary>
public class RoomOverlay : MonoBehaviour {
	public Image overlay;
	public float stateChangeDuration = 0.25f;

	public bool Active { get; private set; }

	private float targetDesignAlpha;

	private void Awake() {
		// The alpha set on the image is kept as the active target before the overlay is hidden.
		targetDesignAlpha = overlay.color.a;
		overlay.enabled = false;
		overlay.color = overlay.color.WithAlpha(0f);
	}

	public void SetState(bool active) {
		// Do nothing if the state we want to set is already set
		if (Active == active) {
			return;
		}
		Active = active;

		// Kill any current tweens if there are any
		if (DOTween.IsTweening(overlay, false)) {
			overlay.DOKill(false);
		}

		// Enable the graphic if transitioning to active state
		if (active) {
			overlay.enabled = true;
		}

		// Animate the image on/off and disable the graphic afterwards if transitiong to Off state
		overlay.DOFade(active ? targetDesignAlpha : 0f, stateChangeDuration)
			.SetEase(Ease.InOutCubic)
			.SetUpdate(true)
			.OnComplete(() => {
				// Killing a fade-out skips this callback, so reactivating mid-fade keeps the
				// graphic enabled.
				if (!active) {
					overlay.enabled = false;
				}
			});
	}
}
