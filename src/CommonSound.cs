/*
 * Keeps one shared AudioSource for one-shot UI sounds. The first instance becomes the static
 * Instance, and any later duplicate destroys its GameObject.
 */
using UnityEngine;

public class CommonSound : MonoBehaviour
{
    public static CommonSound Instance { get; private set; }

    public AudioSource audioSource;

    [Header("Sound Database")]
    public AudioClip buttonClick;

    // ===================

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }

    public static void Play(AudioClip clip)
    {
        // A null clip is ignored, so callers can pass unassigned fields.
        if (clip == null)
        {
            return;
        }

        Instance.audioSource.PlayOneShot(clip);
    }
}
