/*
 * Base for the device minigames. PopIn stores the calling Bother, turns on the room overlay, shows
 * the panel with a 0.25 s scale pop from 90% that ignores timeScale, and then calls the subclass's
 * Initialize. OnDismissed resolves that Bother, closes the overlay and hides the panel, so it
 * relies on PopIn having run first.
 */
using DG.Tweening;
using UnityEngine;

public abstract class Minigame : MonoBehaviour
{
    
    protected Bother linkedBother;


    public abstract void Initialize();

    public virtual void PopIn(Bother linkedBother)
    {
        this.linkedBother = linkedBother;

        linkedBother.Game.roomOverlay.SetState(true);
        
        gameObject.SetActive(true);
        transform
            .DOScale(Vector3.one, 0.25f)
            .From(Vector3.one * 0.9f)
            .SetEase(Ease.OutBack)
            .SetUpdate(isIndependentUpdate: true);
        Initialize();
        
        Debug.Log($"Minigame {gameObject} PopIn()");
    }


    public virtual void OnDismissed()
    {
        linkedBother.Resolve();
        linkedBother.Game.roomOverlay.SetState(false);
        
        gameObject.SetActive(false);
    }
}
