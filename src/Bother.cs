/*
 * Represents an in-room device that, once activated, sets its animator's bothering bool and plays
 * a clip; while that bool stays true it raises the shared Game.Overload by 0.0005 each physics
 * step. Clicking its selector makes it the player's objective, and when the player reaches it
 * while it is bothering, its linked minigame pops in. That minigame's dismissal calls Resolve,
 * which clears the bool and stops the audio.
 */
using DG.Tweening;
using UnityEngine;
using static CollectionExtensions;

public class Bother : MonoBehaviour
{
    public PlayerMovement.MoveDirection orientPlayerOnReach;
    public Game Game { get; private set; }
    public string botheringAnimParam = "bothering";
    [Space] public AudioSource audioSource;
    public System.Collections.Generic.List<AudioClip> audioClips;
    [Space] public Animator visualAnimator;

    [Header("Connected Minigame")] public Minigame minigame;


    void Awake()
    {
        Game = FindObjectOfType<Game>();
    }

    void Start()
    {
        // The minigame starts hidden, so it only ever appears through PopIn.
        if (minigame && minigame.gameObject.activeSelf)
        {
            minigame.gameObject.SetActive(false);
        }
    }

    void FixedUpdate()
    {
        // Against Game's decay of 0.0009 per step, one bothering device never raises Overload; two
        // add 0.001, a net gain of 0.0001 per step.
        if (visualAnimator.runtimeAnimatorController
            && visualAnimator.GetBool(botheringAnimParam))
        {
            Game.Overload += 0.0005f;
        }
    }

    public void Activate(AudioClip audioOverride)
    {
        if (visualAnimator.GetBool(botheringAnimParam)) // already bothering
        {
            return;
        }

        visualAnimator.SetBool(botheringAnimParam, true);

        // A null override falls back to a pick from audioClips.
        audioSource.clip = audioOverride ? audioOverride : audioClips.Random();
        audioSource.Play();
    }

    public void Resolve()
    {
        visualAnimator.SetBool(botheringAnimParam, false);
        audioSource.Stop();
    }

    public void SelectorClicked()
    {
        Game.player.SetObjective(this);
    }

    public void PlayerInteraction()
    {
        if (!visualAnimator.GetBool(botheringAnimParam))
            return;

        Debug.Log($"Player interacts with {gameObject}");
        minigame.PopIn(this);
    }
}
