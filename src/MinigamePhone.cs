/*
 * A minigame in which the player drags a slider to its end. Reaching exactly 1 locks the slider,
 * plays the completion clip and dismisses after 0.25 s. Releasing short of 1 locks it, plays the
 * unfinished clip and tweens it back to 0 over 0.5 s in unscaled time, unlocking it only when the
 * tween completes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class MinigamePhone : Minigame
{
    public AudioClip sliderGrabbed;
    public AudioClip slideUnfinished;
    public AudioClip slideCompleted;
    
    [Space] public Slider slider;

    public override void PopIn(Bother linkedBother)
    {
        base.PopIn(linkedBother);
    }

    public override void Initialize()
    {
        slider.interactable = true;
        slider.value = 0.00f;
    }

    public override void OnDismissed()
    {
        base.OnDismissed();       
    }

    public void SliderGrabbed()
    {
        // Grabbing while the slider is locked, during the snap-back or after completion, plays no
        // sound.
        if (!slider.interactable) return;
        
        CommonSound.Play(sliderGrabbed);
    }
    
    public void SliderValueChange()
    {
        if (slider.value == 1.00f)
        {
            slider.interactable = false;
            CommonSound.Play(slideCompleted);

            this.Invoke(OnDismissed, 0.25f);
        }
    }

    public void SliderReleased()
    {
        // Skipped while locked, so a release after completion doesn't start a snap-back.
        if (!slider.interactable) return;
        
        if (slider.value < 1.00f)
        {
            slider.interactable = false;
            CommonSound.Play(slideUnfinished);
            slider
                .DOValue(0.00f, 0.5f)
                .SetEase(Ease.OutCubic)
                .SetUpdate(isIndependentUpdate: true)
                .OnComplete(() => slider.interactable = true);
        }
    }
}
