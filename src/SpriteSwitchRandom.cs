using UnityEngine;

/// <summary>
/// A simple class switching to a random sprite from the set after a random frame time,
/// measured in unscaled time
/// </summary>
public class SpriteSwitchRandom : MonoBehaviour
{
    public float frameTimeMin = 0.15f;
    public float frameTimeMax = 0.33f;
    public SpriteSet spriteSet;

    SpriteRenderer sr;
    /// <summary>
    /// Starts at zero, so the first Update picks a sprite straight away.
    /// </summary>
    private float frameRemainingTime;

    private void Awake() {
        sr = gameObject.GetComponent<SpriteRenderer>();
    
    }

    void Update() {
        // Uses unscaled time, so sprites keep switching while timeScale is 0.
        frameRemainingTime -= Time.unscaledDeltaTime;
        if (frameRemainingTime <= 0) {
            UpdateSprite(spriteSet.Random());
            frameRemainingTime = UnityEngine.Random.Range(frameTimeMin, frameTimeMax);
        }
    }


    void UpdateSprite(Sprite s) {
        sr.sprite = s;
    }
}
