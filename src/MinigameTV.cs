/*
 * A minigame in which three presses of a power button light three indicator points. The first two
 * presses play one clip and the third plays another; the third press also dismisses the panel
 * after half a second.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class MinigameTV : Minigame
{
    public AudioClip buttonClickFirstAndSecond;
    public AudioClip buttonClickThird;
    
    [Space] public List<Image> points;
    
    int clicked;
    
    public override void PopIn(Bother linkedBother)
    {
        base.PopIn(linkedBother);
    }
    
    public override void Initialize()
    {
        clicked = 0;
        points.ForEach(p => p.color = p.color.WithAlpha(0f));
    }

    public override void OnDismissed()
    {
        base.OnDismissed();
    }
    
    public void PowerButtonClicked()
    {
        clicked++;
        CommonSound.Play(clicked is 1 or 2 ? buttonClickFirstAndSecond : buttonClickThird);
        // The clamp keeps any press past the third on index 2; each lit point takes points[0]'s
        // color at full alpha.
        points[Mathf.Clamp(clicked - 1, 0, 2)].color = points[0].color.WithAlpha(1f);

        if (clicked == 3)
        {
            this.Invoke(OnDismissed, 0.5f);
        }
    }
}
