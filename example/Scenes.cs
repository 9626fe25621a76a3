// The scenes' part of the game: each scene's objects built from the real classes in src/, with blank
// placeholder sprites and clips, fields set and UI events wired as the Unity Inspector would.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public static void Register()
    {
        Engine.AddScene("Home", Home);
        Engine.AddScene("Game", Game);
        Engine.AddScene("End", End);
        Engine.AddScene("Reference", Reference);
    }

    /// <summary>
    /// Common comes first because Home and HomeReference both take its fader.
    /// </summary>
    static void Home()
    {
        var fader = Common();
        var home = New("Home").AddComponent<Home>();
        home.screenFader = fader;
        Button("Play", null, home.Play);
        Button("Quit", null, home.Quit).gameObject.AddComponent<StandaloneOnlyGO>();
        var reference = New("HomeReference").AddComponent<HomeReference>();
        reference.screenFader = fader;
        Button("Reference", null, reference.Play);
    }

    static void Reference()
    {
        var home = New("HomeFromEnd").AddComponent<HomeFromEnd>();
        home.screenFader = Common();
        Button("Home", null, home.Play);
    }

    // The Reference scene's way back Home, with the score and a blinking image.
    static void End()
    {
        // The End scene also gets the Reference scene's fader, CommonSound and Home button.
        Reference();
        // The Text sits on its own ScoreText object, not on Score.
        New("Score").AddComponent<ShowTextScoreValue>().text = New("ScoreText").AddComponent<Text>();
        var blink = New("Blink");
        blink.AddComponent<Image>();
        blink.AddComponent<ImageBlink>();
    }

    static void Game()
    {
        var fader = Common();
        var game = New("Game").AddComponent<Game>();
        game.screenFader = fader;
        // Unlike the other buttons, this one gets no listener here.
        game.homeButton = Button("Home", null, null);

        game.dashboard = New("Dashboard").AddComponent<Dashboard>();
        game.dashboard.overloadBar = New("OverloadBar").AddComponent<Image>();
        // The bar starts empty, and Look shows its fill only while it is below 1.
        game.dashboard.overloadBar.fillAmount = 0f;
        game.dashboard.overloadAnimator = Animator(New("OverloadAlert"));
        game.dashboard.secondsAlive = New("SecondsAlive").AddComponent<Text>();

        game.roomOverlay = New("RoomOverlay").AddComponent<RoomOverlay>();
        // The overlay Image sits on the RoomOverlay object itself.
        game.roomOverlay.overlay = game.roomOverlay.gameObject.AddComponent<Image>();
        game.roomOverlay.overlay.color = new Color(0f, 0f, 0f, 0.6f);

        var wrapper = New("Minigames");
        game.allMinigamesWrapper = wrapper;
        var room = New("Room").AddComponent<Room>();
        game.room = room;
        room.nextBotherActivationMin = 4f;
        room.nextBotherActivationMax = 8f;
        var left = PlayerMovement.MoveDirection.Left;
        var right = PlayerMovement.MoveDirection.Right;
        var door = Device(room, "Door", -4f, -2f, left, DoorPanel(wrapper));
        var mail = Device(room, "Mail", -2.5f, -3.3f, left, MailPanel(wrapper));
        var pc = Device(room, "PC", 2.5f, -1.8f, right, PCPanel(wrapper));
        Device(room, "Phone", 1f, -3.3f, right, SliderPanel<MinigamePhone>(wrapper, "Phone"));
        Device(room, "Radio", 4f, -3f, right, SliderPanel<MinigameRadio>(wrapper, "Radio"));
        var tv = Device(room, "TV", -1f, -1.6f, PlayerMovement.MoveDirection.Unset, TVPanel(wrapper));
        Device(room, "Window", 1.5f, -1.4f, left, SliderPanel<MinigameWindow>(wrapper, "Window"));
        // This must follow the Device calls that create these Bothers. Only the door preset brings
        // its own clip.
        room.predefinedBotherings = new List<Room.BotheringPreset> {
            new() { bother = door, time = 2f, audio = Clip("door-knock-loud") },
            new() { bother = pc, time = 5f },
            new() { bother = mail, time = 4f },
        };

        // Positions are world coordinates, so the screen is placed at (-1, -1.4), just above the
        // TV at (-1, -1.6), not offset from it.
        var screen = New("TVScreen", tv.transform, -1f, -1.4f);
        screen.AddComponent<SpriteRenderer>();
        screen.AddComponent<SpriteSwitchRandom>().spriteSet = new SpriteSet(new List<Sprite> {
            new() { name = "tv-static-1" }, new() { name = "tv-static-2" }, new() { name = "tv-static-3" },
        });

        var body = New("Player", null, 0f, -2.5f);
        game.player = body.AddComponent<Player>();
        var movement = body.AddComponent<PlayerMovement>();
        movement.rb = body.AddComponent<Rigidbody2D>();
        // The player has a solid 0.3 circle, while devices use 0.6 trigger circles.
        body.AddComponent<Collider2D>().radius = 0.3f;
        game.player.audioSource = body.AddComponent<AudioSource>();
        game.player.breakDownClip = Clip("breakdown");
        movement.visualWraper = New("VisualWrapper", body.transform).transform;
        var visual = New("Visual", movement.visualWraper);
        movement.visual = visual.AddComponent<SpriteRenderer>();
        movement.visual.sprite = new Sprite { name = "player" };
        // Player and PlayerMovement must share this Animator, because Look reads Player's
        // breakdown trigger through PlayerMovement's animator.
        game.player.animator = movement.animator = Animator(visual);
        movement.movementSpeed = 3f;
        movement.movementAxisRatio = new Vector2(1f, 0.5f);
    }

    /// <summary>
    /// Builds one tagged device under Room. The click command finds its selector through
    /// GetComponentInChildren.
    /// </summary>
    static Bother Device(Room room, string name, float x, float y, PlayerMovement.MoveDirection orient, Minigame minigame)
    {
        var go = New(name, room.transform, x, y);
        go.tag = "Bother";
        var trigger = go.AddComponent<Collider2D>();
        trigger.isTrigger = true;
        trigger.radius = 0.6f;
        var bother = go.AddComponent<Bother>();
        bother.audioSource = go.AddComponent<AudioSource>();
        // Both clip names come from the lower-cased device name, so "Door" gives "door-1" and
        // "door-2".
        bother.audioClips = new List<AudioClip> { Clip(name.ToLower() + "-1"), Clip(name.ToLower() + "-2") };
        bother.visualAnimator = Animator(go);
        bother.orientPlayerOnReach = orient;
        bother.minigame = minigame;
        // The selector is given the device's own x and y, because positions are not relative to
        // the parent.
        New("Selector", go.transform, x, y).AddComponent<BotherSelector>();
        return bother;
    }

    static Minigame DoorPanel(GameObject wrapper)
    {
        var door = New("MinigameDoor", wrapper.transform).AddComponent<MinigameDoor>();
        door.buttonMuteClicked = Clip("door-mute");
        Button("Mute", door.transform, door.MuteButtonClicked);
        return door;
    }

    static Minigame MailPanel(GameObject wrapper)
    {
        var mail = New("MinigameMail", wrapper.transform).AddComponent<MinigameMail>();
        mail.mailDumped = Clip("mail-dumped");
        // Each lambda captures its own i from Range, so Letter2 calls LetterClicked(2).
        mail.letters = Enumerable.Range(0, 4).Select(i => Button("Letter" + i, mail.transform, () => mail.LetterClicked(i))).ToList();
        mail.trashBinFullOverlay = New("TrashBin", mail.transform).AddComponent<SpriteRenderer>();
        mail.trashBinFullOverlay.sprite = new Sprite { name = "trash-full" };
        // The full-bin overlay starts invisible, as white at alpha 0.
        mail.trashBinFullOverlay.color = ColorExtensions.ClearWhite;
        return mail;
    }

    static Minigame PCPanel(GameObject wrapper)
    {
        var pc = New("MinigamePC", wrapper.transform).AddComponent<MinigamePC>();
        pc.submitRejected = Clip("pc-rejected");
        pc.submitSuccessful = Clip("pc-success");
        pc.prompt = New("Prompt", pc.transform).AddComponent<InputField>();
        // The submitted text is ignored.
        pc.prompt.onSubmit.AddListener(_ => pc.InputFiledSubmited());
        Button("Submit", pc.transform, pc.SubmitButtonClicked);
        return pc;
    }

    // Phone, Radio and Window share the slider minigame's members under their own classes.
    static Minigame SliderPanel<T>(GameObject wrapper, string name) where T : Minigame, new()
    {
        var panel = New("Minigame" + name, wrapper.transform).AddComponent<T>();
        // With dynamic, every T must have the slider and three clip fields and the three handler
        // methods, or building the Game scene throws at run time rather than at compile time.
        dynamic minigame = panel;
        var slider = New("Slider", panel.transform).AddComponent<Slider>();
        minigame.slider = slider;
        minigame.sliderGrabbed = Clip(name.ToLower() + "-grab");
        minigame.slideUnfinished = Clip(name.ToLower() + "-unfinished");
        minigame.slideCompleted = Clip(name.ToLower() + "-completed");
        slider.onPointerDown.AddListener(() => minigame.SliderGrabbed());
        // The new value is not passed on; only the fact of a change is.
        slider.onValueChanged.AddListener(_ => minigame.SliderValueChange());
        slider.onPointerUp.AddListener(() => minigame.SliderReleased());
        return panel;
    }

    static Minigame TVPanel(GameObject wrapper)
    {
        var tv = New("MinigameTV", wrapper.transform).AddComponent<MinigameTV>();
        tv.buttonClickFirstAndSecond = Clip("tv-click");
        tv.buttonClickThird = Clip("tv-off");
        Button("Power", tv.transform, tv.PowerButtonClicked);
        // This makes three points named Point1 to Point3, all given the same colour.
        tv.points = Enumerable.Range(1, 3).Select(i => New("Point" + i, tv.transform).AddComponent<Image>()).ToList();
        tv.points.ForEach(p => p.color = new Color(1f, 0.8f, 0f));
        return tv;
    }

    // Each scene has its own screen fader and its own CommonSound.
    static ScreenFader Common()
    {
        var sound = New("CommonSound").AddComponent<CommonSound>();
        sound.audioSource = sound.gameObject.AddComponent<AudioSource>();
        sound.buttonClick = Clip("click");
        var overlay = New("ScreenFader");
        overlay.AddComponent<Image>();
        var fader = overlay.AddComponent<ScreenFader>();
        fader.SendMessage("Reset"); // the Editor calls Reset when the component is added
        return fader;
    }

    static GameObject New(string name, Transform parent = null, float x = 0f, float y = 0f)
    {
        var go = new GameObject(name);
        // The position is world, not relative to the parent, so children get absolute coordinates.
        go.transform.parent = parent;
        go.transform.position = new Vector3(x, y, 0f);
        return go;
    }

    static Button Button(string name, Transform parent, Action onClick)
    {
        var go = New(name, parent);
        go.AddComponent<Image>();
        var button = go.AddComponent<Button>();
        // A null onClick leaves the button with no listener.
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    static Animator Animator(GameObject go)
    {
        var animator = go.AddComponent<Animator>();
        // A blank controller named after its object; its parameters start unset and read false.
        animator.runtimeAnimatorController = new RuntimeAnimatorController { name = go.name };
        return animator;
    }

    static AudioClip Clip(string name) => new() { name = name };
}
