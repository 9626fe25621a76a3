/*
 * A minigame solved by one mute button: the click plays its clip, and half a second later the
 * panel is dismissed and the device resolved.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class MinigameDoor : Minigame
{
    public AudioClip buttonMuteClicked;
    
    public override void PopIn(Bother linkedBother)
    {
        base.PopIn(linkedBother);
    }

    public override void Initialize()
    {
        
    }

    public override void OnDismissed()
    {
        base.OnDismissed();
    }

    public void MuteButtonClicked()
    {
        CommonSound.Play(buttonMuteClicked);
        
        this.Invoke(OnDismissed, 0.5f);
    }
}
