/*
 * A minigame in which the player clicks letters to dump them. Each click disables that letter's
 * button and its raycasts, and the fourth click dismisses the panel after half a second.
 * Initialize re-enables every letter and zeroes the count each time the panel pops in.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class MinigameMail : Minigame
{
    public AudioClip mailDumped;
    
    [Space] public List<Button> letters;

    [Space] public SpriteRenderer trashBinFullOverlay;
    
    int clicked;
    
    public override void PopIn(Bother linkedBother)
    {
        base.PopIn(linkedBother);
    }
    
    public override void Initialize()
    {
        clicked = 0;
        letters.ForEach(l =>
        {
            l.interactable = true;
            l.GetComponent<Image>().raycastTarget = true;
        });
    }
    
    public override void OnDismissed()
    {
        base.OnDismissed();
        
        // This runs after the base has hidden the panel and tints the trash-bin overlay white.
        trashBinFullOverlay.color = Color.white;
    }

    public void LetterClicked(int letterIndex)
    {
        clicked++;
        CommonSound.Play(mailDumped);
        
        letters[letterIndex].interactable = false;
        letters[letterIndex].GetComponent<Image>().raycastTarget = false; 

        if (clicked == 4)
        {
            this.Invoke(OnDismissed, 0.5f);
        }
    }
}
