/*
 * Plays the game's jobs end to end, as a player would, using the commands inherited from Playing.
 * Each test starts a scene with Engine.Start or QuietGame and drives it with Do command strings or
 * with Engine.Run and Engine.Frame. It then checks the scene name, component state, and how often
 * a line was printed, counted with Heard. Engine, Game and CommonSound are static and shared, so
 * each test depends on the order of its own steps, and tests in the assembly do not run in
 * parallel.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test a job the game offers, played as a player would.
public class JobTests : Playing
{
    [Fact]
    public void PlayFadesOutAndLoadsTheGameOnce()
    {
        Engine.Start("Home");
        Do("click Play");
        Assert.Equal(0, Heard("sound: click")); // during the fade-in
        // The one-second wait lets the fade-in end, so the first Play click counts. The second
        // click lands in the fade-out, and it must neither sound again nor load the scene twice,
        // which the count of 1 and the Game scene check.
        Do("wait 1", "click Play", "click Play", "wait 1");
        Assert.Equal(1, Heard("sound: click"));
        Assert.Equal("Game", Engine.Scene);
    }

    [Fact]
    public void QuitFadesOutThenQuits()
    {
        Engine.Start("Home");
        Do("wait 1", "click Quit", "wait 0.3");
        // The 0.3 seconds after Quit fall inside the fade-out, so no quit is requested yet. One
        // more second lets the fade finish.
        Assert.False(Engine.QuitRequested);
        Do("wait 1");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void ReferenceAndBackHome()
    {
        Engine.Start("Home");
        // Every scene change here waits one second first, so that the click does not land in a
        // fade and get ignored.
        Do("wait 1", "click Reference", "wait 1");
        Assert.Equal("Reference", Engine.Scene);
        Do("wait 1", "click Home", "wait 1");
        Assert.Equal("Home", Engine.Scene);
    }

    [Fact]
    public void DevicesBotherInTheirSequenceThenAtRandom()
    {
        Engine.Start("Game");
        var room = Get<Room>("Room");
        // The run lengths add up: Door is checked by 2.1 s, PC by 7.1 s and Mail by 11.1 s, which
        // is the order the room's predefined sequence must give.
        Engine.Run(2.1f);
        Assert.True(Bothering("Door"));
        Get<Bother>("Door").Activate(null); // a repeat does not restart the sound
        Assert.Equal("door-knock-loud", Get<AudioSource>("Door").clip.name);
        Assert.True(Get<AudioSource>("Door").isPlaying);
        Assert.Equal(1, Heard("sound: door"));
        Engine.Run(5f);
        Assert.True(Bothering("PC"));
        Engine.Run(4f);
        Assert.True(Bothering("Mail"));
        // Once the sequence is spent, the room has switched to random picks.
        Assert.Equal(Room.BotherActiation.Random, room.botherActivationMode);
        // With every device resolved, at least one device must be picked at random and bother
        // again within 8.1 seconds.
        foreach (var bother in room.GetComponentsInChildren<Bother>()) bother.Resolve();
        Engine.Run(8.1f);
        Assert.Contains(room.GetComponentsInChildren<Bother>(), b => b.visualAnimator.GetBool("bothering"));
    }

    [Fact]
    public void StressFollowsTheBotheringDevicesOnTheDashboard()
    {
        QuietGame();
        Get<Bother>("Door").Activate(null);
        Engine.Run(10f);
        // A single bothering door leaves overload within 0.0005 of zero after ten seconds.
        Assert.InRange(Game.Overload, 0f, 0.0005f);
        Get<Bother>("PC").Activate(null);
        Get<Bother>("TV").Activate(null);
        Engine.Run(10f);
        // Door, PC and TV bothering together for ten more seconds put overload between 0.29 and
        // 0.31.
        Assert.InRange(Game.Overload, 0.29f, 0.31f);
        Assert.InRange(Get<Image>("OverloadBar").fillAmount, Game.Overload - 0.01f, Game.Overload); // every 10th frame
        // The shown seconds may be at most one behind Game.SecondsAlive.
        Assert.InRange(int.Parse(Get<Text>("SecondsAlive").text), Game.SecondsAlive - 1, Game.SecondsAlive);
        Assert.False(Get<Animator>("OverloadAlert").GetBool("alert"));
        // The alert is off at about 20 seconds of stress and on by 37, with the same three devices
        // bothering.
        Engine.Run(17f);
        Assert.True(Get<Animator>("OverloadAlert").GetBool("alert"));
    }

    [Fact]
    public void ClickedDeviceWalksThePlayerThereAndOpensItsMinigame()
    {
        QuietGame();
        var movement = Get<PlayerMovement>("Player");
        Get<Bother>("Window").Activate(null);
        // After 0.2 seconds the player is still walking and the minigame is not open yet, so it
        // opens only on arrival, after the three-second wait.
        Do("click Window", "wait 0.2");
        Assert.True(movement.visual.flipX); // walking right
        Assert.False(Open("Window"));
        Do("wait 3");
        Assert.True(Open("Window"));
        Assert.False(movement.visual.flipX); // the window turns the player left
        Assert.True(Get<RoomOverlay>("RoomOverlay").Active);
        // At the window the player stands above the scale origin and its visual wrapper is scaled
        // below 1.
        Assert.True(movement.transform.position.y > movement.scaleOriginY);
        Assert.True(movement.visualWraper.localScale.x < 1f);
    }

    [Fact]
    public void DoorMuteSilencesTheDoor()
    {
        QuietGame();
        Reach("Door");
        // The mute sound plays, and the minigame stays open for the first 0.3 seconds. After the
        // next 0.3 seconds, the minigame, the bothering, the door audio and the overlay are all
        // gone together.
        Do("click Mute", "wait 0.3");
        Assert.Equal(1, Heard("sound: door-mute"));
        Assert.True(Open("Door"));
        Do("wait 0.3");
        Assert.False(Open("Door"));
        Assert.False(Bothering("Door"));
        Assert.False(Get<AudioSource>("Door").isPlaying);
        Assert.False(Get<RoomOverlay>("RoomOverlay").Active);
    }

    [Fact]
    public void MailTakesFourLettersOnceEach()
    {
        QuietGame();
        Reach("Mail");
        // Letter0 is clicked twice, yet three letters give three dumped sounds, so each letter
        // counts once. The minigame stays open until the fourth.
        Do("click Letter0", "click Letter0", "click Letter1", "click Letter2", "wait 1");
        Assert.Equal(3, Heard("sound: mail-dumped"));
        Assert.True(Open("Mail"));
        Do("click Letter3", "wait 0.6");
        Assert.False(Open("Mail"));
        Assert.False(Bothering("Mail"));
        // Opening the mail again shows an opaque bin and every letter clickable, so the minigame
        // starts fresh on each visit.
        Reach("Mail");
        Assert.Equal(1f, Get<SpriteRenderer>("TrashBin").color.a);
        Assert.All(Get<MinigameMail>("MinigameMail").letters, l => Assert.True(l.interactable));
    }

    [Fact]
    public void PCShutsDownOnReturn()
    {
        QuietGame();
        Reach("PC");
        // The prompt is focused as soon as the PC minigame opens, so typing needs no click first.
        Assert.True(Get<InputField>("Prompt").isFocused);
        Do("type Prompt shutdown", "key Return");
        // The exact lowercase command on Return replaces the text with OK! and plays success
        // without a rejection.
        Assert.Equal("OK!", Get<InputField>("Prompt").text);
        Assert.Equal(1, Heard("sound: pc-success"));
        Assert.Equal(0, Heard("sound: pc-rejected"));
        Do("wait 0.6");
        Assert.False(Open("PC"));
        Assert.False(Bothering("PC"));
    }

    [Theory]
    [InlineData("Phone")]
    [InlineData("Radio")]
    [InlineData("Window")]
    public void SlidingToTheEndSilencesTheDevice(string device)
    {
        QuietGame();
        Reach(device);
        Do("drag Slider 1");
        // Sound names come from the lower-cased device name; for example, Window gives window-grab
        // and window-completed. One full drag plays each of them once.
        Assert.Equal(1, Heard($"sound: {device.ToLower()}-grab"));
        Assert.Equal(1, Heard($"sound: {device.ToLower()}-completed"));
        Do("wait 0.3");
        Assert.False(Open(device));
        Assert.False(Bothering(device));
    }

    [Fact]
    public void TVPowerThreeTimes()
    {
        QuietGame();
        Reach("TV");
        Do("click Power", "click Power");
        // Two presses light only the first two points, giving alphas 1, 1 and 0.
        Assert.Equal(new[] { 1f, 1f, 0f }, Enumerable.Range(1, 3).Select(i => Get<Image>("Point" + i).color.a));
        Do("click Power");
        // The third press plays tv-off instead of a third tv-click.
        Assert.Equal(2, Heard("sound: tv-click"));
        Assert.Equal(1, Heard("sound: tv-off"));
        Assert.Equal(1f, Get<Image>("Point3").color.a);
        Do("wait 0.6");
        Assert.False(Open("TV"));
    }

    [Fact]
    public void FullStressBreaksThePlayerDownOnceThenEnds()
    {
        QuietGame();
        Reach("PC");
        // Stress runs frames until breakdown. Overload ends between 1 and 1.01, so it stops at the
        // top rather than running on toward 2.
        Stress();
        Assert.True(Game.BreakDown);
        Assert.InRange(Game.Overload, 1f, 1.01f);
        Assert.Equal(1, Heard("sound: breakdown"));
        Assert.True(Get<Animator>("Visual").GetBool("breakdown"));
        // Breakdown removes the Minigames object and hides the overlay.
        Assert.Null(Find("Minigames"));
        Assert.False(Get<RoomOverlay>("RoomOverlay").Active);
        var place = Find("Player").transform.position;
        Get<Bother>("Window").Activate(null);
        Do("click Window", "wait 0.5");
        // After breakdown, clicking a bothering device no longer moves the player.
        Assert.Equal(place, Find("Player").transform.position);
        Do("wait 1.5");
        // Two seconds on, the breakdown sound has still played once. The End scene arrives by 2.5
        // seconds.
        Assert.Equal(1, Heard("sound: breakdown"));
        Do("wait 0.5");
        Assert.Equal("End", Engine.Scene);
    }

    [Fact]
    public void EndShowsTheSecondsThenANewGameStartsCalm()
    {
        QuietGame();
        Stress();
        Engine.Run(2f);
        Assert.Equal("End", Engine.Scene);
        Assert.Equal(Game.SecondsAlive.ToString(), Get<Text>("ScoreText").text);
        // The range covers the quiet second, the stress frames up to breakdown and the two-second
        // run.
        Assert.InRange(Game.SecondsAlive, 33, 36);
        Do("wait 1", "click Home", "wait 1.5", "click Play", "wait 1");
        Assert.Equal("Game", Engine.Scene);
        // A new game starts with the breakdown flag off and overload at zero, so Game state does
        // not carry over from the ended game.
        Assert.False(Game.BreakDown);
        Assert.Equal(0f, Game.Overload);
    }

    [Fact]
    public void HomeButtonLeavesTheGameButNotDuringAFade()
    {
        Engine.Start("Game");
        // This click lands in the fade-in and is ignored; the second click, one second later,
        // leaves the game.
        Do("click Home", "wait 1");
        Assert.Equal("Game", Engine.Scene);
        Do("click Home", "wait 1");
        Assert.Equal("Home", Engine.Scene);
    }

    [Fact]
    public void ImagesBlinkAndSpritesSwitch()
    {
        Engine.Start("End");
        var blink = Get<Image>("Blink");
        // Blink is on at 0.45 s, off at 0.65 s and on again at 1.15 s. By 1.35 s it is fully
        // opaque.
        Do("wait 0.45");
        Assert.True(blink.enabled);
        Do("wait 0.2");
        Assert.False(blink.enabled);
        Do("wait 0.5");
        Assert.True(blink.enabled);
        Do("wait 0.2");
        Assert.Equal(1f, blink.color.a);

        Engine.Start("Game");
        var screen = Get<SpriteRenderer>("TVScreen");
        var shown = new List<Sprite>();
        // A sprite is recorded only when it differs from the last one recorded, so the count is
        // the number of switches seen over 120 frames.
        for (int frame = 0; frame < 120; frame++, Engine.Frame())
            if (screen.sprite != shown.LastOrDefault()) shown.Add(screen.sprite);
        Assert.InRange(shown.Count, 6, 14);
    }

    [Fact]
    public void TexturesScaleAndResize()
    {
        var source = new Texture2D(4, 2, TextureFormat.RGBA32, false);
        // The source reds run 0 to 90 in the first row and 120 to 210 in the second.
        source.SetPixels32(Enumerable.Range(0, 8).Select(i => new Color32((byte)(i * 30), 0, 0, 255)).ToArray());
        var nearest = TextureUtils.ScaleTexture(source, 2, 1, false);
        // Nearest scaling to 2x1 takes columns 0 and 2 of the first row, giving reds 0 and 60, and
        // keeps RGBA32.
        Assert.Equal(new byte[] { 0, 60 }, nearest.GetPixels32().Select(p => p.r));
        Assert.Equal(TextureFormat.RGBA32, nearest.format);

        var gradient = new Texture2D(2, 1, TextureFormat.RGBA32, false);
        gradient.SetPixels32(new[] { new Color32(0, 0, 0, 255), new Color32(255, 0, 0, 255) });
        // Smooth scaling of the two-pixel gradient to four pixels gives reds 128, 0, 128 and 255.
        Assert.Equal(new byte[] { 128, 0, 128, 255 }, TextureUtils.ScaleTexture(gradient, 4, 1, true).GetPixels32().Select(p => p.r));

        var centred = TextureUtils.ResizeCanvas(gradient, 4, 3);
        // Centring the 2x1 gradient on a 4x3 canvas makes only indices 5 and 6 opaque, which are
        // the middle row, columns 1 and 2. Index 6 holds the red end.
        Assert.Equal(new byte[] { 0, 0, 0, 0, 0, 255, 255, 0, 0, 0, 0, 0 }, centred.GetPixels32().Select(p => p.a));
        Assert.Equal(255, centred.GetPixels32()[6].r);
        var offset = TextureUtils.ResizeCanvas(gradient, 3, 2, 1, 1);
        // An offset of 1 and 1 on a 3x2 canvas puts the gradient at indices 4 and 5.
        Assert.Equal(new byte[] { 0, 0, 0, 0, 255, 255 }, offset.GetPixels32().Select(p => p.a));
        var cropped = TextureUtils.ResizeCanvas(source, 2, 1);
        // Shrinking the 4x2 source to 2x1 keeps its middle: row 1, columns 1 and 2, with reds 150
        // and 180.
        Assert.Equal(new byte[] { 150, 180 }, cropped.GetPixels32().Select(p => p.r));
    }

    [Fact]
    public void ButtonClicksSoundThroughTheScenesCommonSound()
    {
        Engine.Start("Home");
        var home = CommonSound.Instance;
        Do("wait 1", "click Play", "wait 1");
        Assert.Equal(1, Heard("sound: click (CommonSound)"));
        // The Game scene has its own live CommonSound, and clicks in both scenes play through the
        // current instance, giving two in total.
        Assert.NotSame(home, CommonSound.Instance);
        Assert.True(CommonSound.Instance);
        Do("wait 1", "click Home", "wait 1");
        Assert.Equal(2, Heard("sound: click (CommonSound)"));
    }
}
