/*
 * Fades a full-screen uGUI Image overlay in and out with coroutines that run on unscaled time,
 * shapes the progress with the progression curve, and reports Ongoing while a fade runs. Every
 * fade begins with ResetFader, which stops all running coroutines and hides the overlay, so a new
 * fade cancels the previous one and that fade's callback is dropped. FadeOut raises alpha from 0
 * to 1 and invokes its callback one frame after reaching opaque. FadeIn moves alpha from a start
 * value to a target and hides the overlay when the target is transparent. Awake resets and, by
 * default, makes the screen opaque, so a following FadeIn reveals the scene.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ScreenFader : MonoBehaviour
{
    [Serializable]
    public class Overlay
    {
        public Image uGUIImage;


        /// <summary>
        /// An Image on overlayLocation itself takes priority; children, including inactive ones,
        /// are searched only when it has none.
        /// </summary>
        public Overlay(Transform overlayLocation)
        {
            uGUIImage = overlayLocation.GetComponent<Image>();
            // Engage fallback if no uGUI overlay was found:
            uGUIImage = uGUIImage ? uGUIImage : overlayLocation.GetComponentInChildren<Image>(true);
        }


        const string no_renderer_err = "No overlay renderer defined";

        /// <summary>
        /// Reading Enabled or Color with no Image throws, while writing either one silently does
        /// nothing.
        /// </summary>
        public bool Enabled
        {
            get
            {
                if (uGUIImage)
                {
                    return uGUIImage.enabled;
                }

                throw new InvalidOperationException(no_renderer_err);
            }
            set
            {
                if (uGUIImage)
                {
                    uGUIImage.enabled = value;
                }
            }
        }

        public Color Color
        {
            get
            {
                if (uGUIImage)
                {
                    return uGUIImage.color;
                }

                throw new InvalidOperationException(no_renderer_err);
            }
            set
            {
                if (uGUIImage)
                {
                    uGUIImage.color = value;
                }
            }
        }

        /// <summary>
        /// Alpha goes through Color, so reading it with no Image throws; writes are clamped, so 1.3
        /// becomes 1.
        /// </summary>
        public float Alpha
        {
            get { return Color.a; }
            set
            {
                Color c = Color;
                c.a = Mathf.Clamp(value, 0f, 1f);
                Color = c;
            }
        }
    }


    public const float transparent = 0f;
    public const float opaque = 1f;


    /// <summary>
    /// Set by the fade coroutines and cleared by ResetFader; Game and BotherSelector check it to
    /// ignore input mid-fade.
    /// </summary>
    public bool Ongoing { get; private set; }


    [Tooltip("Accepts both kinds of Renderer, but when gettings values returns what is found first")]
    [SerializeField]
    Overlay overlay;

    [Space] public bool setOpaqueOnAwake = true;
    public Color defaultFadeColor = Color.black;
    public AnimationCurve progression = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
    public float duration = 0.5f;


    /// <summary>
    /// Unity calls Reset when the component is added or reset in the Editor; it builds an Overlay
    /// only if none is serialized, starting it hidden and black.
    /// </summary>
    void Reset()
    {
        overlay = overlay ?? new Overlay(transform) { Enabled = false, Color = Color.black };
    }

    void Awake()
    {
        ResetFader();

        if (setOpaqueOnAwake)
        {
            SetOpaque();
        }
    }


    /// <summary>
    /// The short overloads use defaultFadeColor and no pre-delay, and the first two also use the
    /// default duration.
    /// </summary>
    public void FadeOut()
    {
        FadeOut(defaultFadeColor, duration, null, 0f);
    }

    public void FadeOut(Action callback)
    {
        FadeOut(defaultFadeColor, duration, callback, 0f);
    }

    public void FadeOut(float duration, Action callback)
    {
        FadeOut(defaultFadeColor, duration, callback, 0f);
    }

    public void FadeOut(Color fadeTo, float duration, Action callback, float preDelay)
    {
        ResetFader();
        StartCoroutine(FadeOutCoroutine(fadeTo, duration, callback, preDelay));
    }

    IEnumerator FadeOutCoroutine(Color fadeTo, float duration, Action callback, float delay)
    {
        Ongoing = true;

        if (delay > 0f)
        {
            yield return new WaitForSecondsRealtime(delay);
        }

        overlay.Color = fadeTo;
        overlay.Enabled = true;
        // With duration 0.5 at about 60 fps, time grows by about 0.0167 per frame, giving about 31
        // frames. With duration 0, InverseLerp returns 0, so one frame shows curve(0).
        for (float time = 0f; time <= duration; time += Time.unscaledDeltaTime)
        {
            float mapper = Mathf.InverseLerp(0f, duration, time);
            overlay.Alpha = progression.Evaluate(mapper); // don't need Mathf.Lerp cause min and max are fixed at 0f and 1f
            yield return null;
        }

        // The loop usually ends short of exactly 1, so alpha is forced to fully opaque.
        overlay.Alpha = opaque;

        // Waits one frame so the opaque overlay renders before a callback such as a scene load
        // runs.
        yield return null;

        callback?.Invoke();

        Ongoing = false;
    }


    /// <summary>
    /// Fades in from an opaque white overlay over the default duration.
    /// </summary>
    public void FadeInFromWhite()
    {
        FadeIn(Color.white, opaque, transparent, duration, 0f);
    }

    public void FadeIn()
    {
        FadeIn(defaultFadeColor, opaque, transparent, duration, 0f);
    }

    public void FadeIn(Color fadeFrom)
    {
        FadeIn(fadeFrom, opaque, transparent, duration, 0f);
    }

    public void FadeIn(float preDelay)
    {
        FadeIn(defaultFadeColor, opaque, transparent, duration, preDelay);
    }

    public void FadeIn(Color fadeFrom, float initialAlpha, float targetAlpha, float duration, float preDelay)
    {
        ResetFader();
        overlay.Color = fadeFrom;
        overlay.Alpha = initialAlpha;
        overlay.Enabled = true;
        StartCoroutine(FadeInCoroutine(preDelay, duration, initialAlpha, targetAlpha));
    }

    IEnumerator FadeInCoroutine(float preDelay, float duration, float initialAlpha, float targetAlpha)
    {
        Ongoing = true;
        yield return new WaitForSecondsRealtime(preDelay);
        for (float time = 0f; time <= duration; time += Time.unscaledDeltaTime)
        {
            float mapper = Mathf.InverseLerp(0f, duration, time);
            // Lerp maps the curve output onto the start and target values; for example, going from
            // 1 to 0 with a curve value of 0.25 gives alpha 0.75.
            overlay.Alpha = Mathf.Lerp(initialAlpha, targetAlpha, progression.Evaluate(mapper));
            yield return null;
        }

        overlay.Alpha = targetAlpha;
        // Only a fully transparent end disables the overlay; any partial target leaves it enabled
        // and visible.
        if (targetAlpha == transparent)
        {
            overlay.Enabled = false;
        }

        Ongoing = false;
    }


    public void SetOpaque()
    {
        overlay.Enabled = true;
        overlay.Alpha = opaque;
    }

    /// <summary>
    /// Unlike the parameterless SetOpaque, this applies the color's own alpha instead of forcing 1.
    /// </summary>
    public void SetOpaque(Color color)
    {
        overlay.Enabled = true;
        overlay.Color = color;
    }

    public void ResetFader()
    {
        // Stopping all coroutines drops any pending fade callback, and clearing Ongoing re-enables
        // input checks that wait on it.
        StopAllCoroutines();
        overlay.Enabled = false;
        overlay.Color = defaultFadeColor;
        overlay.Alpha = transparent;
        Ongoing = false;
    }
}
