/*
 * Forwards clicks on a device to its parent Bother, but not during a screen fade, while the room
 * overlay is active, or after breakdown.
 */
using UnityEngine;

public class BotherSelector : MonoBehaviour
{
    Bother parentBother;

    void Awake()
    {
        parentBother = GetComponentInParent<Bother>();
    }
    
    void OnMouseDown()
    {
        if (parentBother.Game.screenFader.Ongoing) return;
        if (parentBother.Game.roomOverlay.Active) return;
        if (Game.BreakDown) return;
        
        parentBother.SelectorClicked();
    }
}
