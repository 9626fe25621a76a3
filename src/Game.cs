/*
 * Holds the run's shared state in static fields that other classes read without a reference, and
 * Awake resets Overload, BreakDown and SecondsAlive. Each physics step, Overload decays by 0.0009
 * and is floored at 0. The first time it reaches 1, this sets BreakDown, plays the player's
 * breakdown, closes the overlay and hides all minigames. Then, through Invoke with
 * breakDownFadeDelay, it fades out to the End scene. The home button fades out to the Home scene
 * instead.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Game : MonoBehaviour
{
    public static float Overload;
    public static bool BreakDown;
    public static int SecondsAlive;
    
    
    [Space] public ScreenFader screenFader;
    [Space] public Button homeButton;

    [Header("Subsystems")] public Dashboard dashboard;
    public Room room;
    public RoomOverlay roomOverlay;
    public Player player;

    [Space] public GameObject allMinigamesWrapper;
    
    public float breakDownFadeDelay = 1f;
    
    public static Bother ActiveBotherMinigame;
    
    float gameStartTimestamp;

    void Awake()
    {
        homeButton.onClick.AddListener(HomeButtonOnClickHandler);

        Overload = 0.00f;
        BreakDown = false;
        SecondsAlive = 0;
    }

    void Start()
    {
        screenFader.FadeIn();
        gameStartTimestamp = Time.unscaledTime;
    }

    void FixedUpdate()
    {
        Overload -= 0.0009f;
        if (Overload < 0.00f)
        {
            Overload = 0.00f;
        }

        if (Overload >= 1f && !BreakDown)
        {
            BreakDown = true;
            player.BreakDown();

            GameOver();
        }
    }

    void Update()
    {
        // Unscaled time keeps counting whatever Time.timeScale is, and the cast truncates, so 12.9
        // s shows as 12.
        SecondsAlive = (int) (Time.unscaledTime - gameStartTimestamp);
    }

    public void HomeButtonOnClickHandler()
    {
        LeaveLevel();
    }

    public void LeaveLevel()
    {
        if (screenFader.Ongoing) return;

        CommonSound.Play(CommonSound.Instance.buttonClick);
        screenFader.FadeOut(() => { SceneManager.LoadScene("Home"); });
    }
    
    public void GameOver()
    {
        roomOverlay.SetState(false);
        
        allMinigamesWrapper.SetActive(false);
        this.Invoke(GameOverFadeAndLeave, breakDownFadeDelay);
    }

    void GameOverFadeAndLeave()
    {
        screenFader.FadeOut(() => { SceneManager.LoadScene("End"); });
    }
}
