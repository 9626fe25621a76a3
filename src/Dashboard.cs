/*
 * Every tenth frame, copies the static Overload into a bar fill clamped to 0–1, turns the alert
 * animation on above alertAt, and shows SecondsAlive.
 */
using UnityEngine;
using UnityEngine.UI;

public class Dashboard : MonoBehaviour
{
    public Image overloadBar;
    public Animator overloadAnimator;

    [Space] public Text secondsAlive;

    public float alertAt = 0.75f;
    public string overloadAlertAnimParam = "alert";

    int frame;

    public void Update()
    {
        frame++;
        if (frame % 10 != 0) return;
        
        overloadBar.fillAmount = Mathf.Clamp01(Game.Overload);
        overloadAnimator.SetBool(overloadAlertAnimParam, Game.Overload > alertAt);

        secondsAlive.text = Game.SecondsAlive.ToString();
    }
}
