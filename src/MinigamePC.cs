/*
 * A minigame in which the player types command into an input field. Return, the submit button and
 * the field's submit event all call ValidateInput. A match shows "OK!", plays the success clip and
 * dismisses after half a second. Anything else clears the field, refocuses it and plays the
 * rejection clip.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class MinigamePC : Minigame
{
    public AudioClip submitRejected;
    public AudioClip submitSuccessful;
    
    [Space] public InputField prompt;
    public string command = "shutdown";

    /// <summary>
    /// Frame of the last validation; -1 matches no frame, so the first call goes through.
    /// </summary>
    int validatedFrame = -1;


    void Update()
    {
        // Return validates while the panel is active. The InputField's own submit event fires on
        // the same frame, so ValidateInput runs once a frame.
        if (Input.GetKeyDown(KeyCode.Return))
        {
            ValidateInput();
        }
    }

    public override void PopIn(Bother linkedBother)
    {
        base.PopIn(linkedBother);
    }

    public override void Initialize()
    {
        ResetInputAndFocusIt();
    }

    public override void OnDismissed()
    {
        base.OnDismissed();
    }

    public void SubmitButtonClicked()
    {
        ValidateInput();
    }

    public void InputFiledSubmited()
    {
        ValidateInput();
    }

    void ResetInputAndFocusIt()
    {
        prompt.text = string.Empty;
        StartCoroutine(DelayedFocusCoroutine());
    }
    
    /// <summary>
    /// Focus is applied 0.1 s later in scaled time, after the panel has appeared, rather than in
    /// the same frame as PopIn.
    /// </summary>
    IEnumerator DelayedFocusCoroutine()
    {
        yield return new WaitForSeconds(0.1f);
        prompt.ActivateInputField();
        prompt.Select();
    }
    
    
    void ValidateInput()
    {
        if (validatedFrame == Time.frameCount) return;
        validatedFrame = Time.frameCount;

        // The comparison is exact and case-sensitive, so "Shutdown" or a trailing space is
        // rejected.
        if (prompt.text == command)
        {
            prompt.text = "OK!";
            CommonSound.Play(submitSuccessful);
            Debug.Log("submitSuccessful");

            this.Invoke(OnDismissed, 0.5f);
        }
        else
        {
            ResetInputAndFocusIt();
            CommonSound.Play(submitRejected);
            Debug.Log("submitRejected");
        }
    }
}
