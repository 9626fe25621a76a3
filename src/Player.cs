using UnityEngine;

public class Player : MonoBehaviour
{
    public Animator animator;
    
    [Space] public AudioSource audioSource;
    public AudioClip breakDownClip;
    
    Bother standingAtBother;

    public Bother CurrentObjective { get; private set; }

    public string breakdownAnimTrigger = "breakdown";

    void Awake()
    {
        NullObjective();
    }

    public void ReachedObjective(Bother reachedBother)
    {
        // Accepts only the current target, or the device the player already stands at while no other
        // target is set, so walking past another device, or back past the one it left, does nothing.
        if (reachedBother != CurrentObjective && (CurrentObjective || reachedBother != standingAtBother))
        {
            return;
        }
        
        Debug.Log("reachedBother = " + reachedBother.gameObject.name);
        standingAtBother = reachedBother;
        
        // Clears the target before the interaction, so a new selection made from inside it is not
        // overwritten.
        NullObjective();
        reachedBother.PlayerInteraction();
    }

    public void NullObjective()
    {
        CurrentObjective = null;
    }

    public void SetObjective(Bother selectedBother)
    {
        if (CurrentObjective == selectedBother) return;
        
        // Selecting the device the player already stands at interacts immediately, with no walk.
        if (standingAtBother == selectedBother)
        {
            NullObjective();
            ReachedObjective(standingAtBother);
            return;
        }
        
        CurrentObjective = selectedBother;
        Debug.Log("currentObjective = " + CurrentObjective.gameObject.name);
    }

    public void BreakDown()
    {
        audioSource.clip = breakDownClip;
        audioSource.Play();
        animator.SetTrigger(breakdownAnimTrigger);
    }
}
