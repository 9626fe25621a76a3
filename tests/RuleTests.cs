/*
 * Checks the rules that the jobs rest on. These cover falling back to random picks, where the
 * player walks, when device clicks are ignored, the PC and slider failure paths, SpriteSet
 * picking, and the single CommonSound. Like the jobs, each test drives the shared static game with
 * Playing's commands and counts printed lines with Heard.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The rules and branches that the jobs rest on.
public class RuleTests : Playing
{
    [Fact]
    public void AnEmptySequenceGoesStraightToRandomPicks()
    {
        Engine.Start("Game");
        var room = Get<Room>("Room");
        room.predefinedBotherings.Clear();
        // With the sequence cleared before the first frame, one frame is enough to reach random
        // mode. The delay may be up to 0.1 s below the minimum, and no sound overload is queued.
        Engine.Frame();
        Assert.Equal(Room.BotherActiation.Random, room.botherActivationMode);
        Assert.InRange(room.nextBotherActivationIn, room.nextBotherActivationMin - 0.1f, room.nextBotherActivationMax);
        Assert.Null(room.nextBotherSoundOverload);
    }

    [Fact]
    public void ThePlayerGoesOnlyWhereItWasSent()
    {
        QuietGame();
        Get<Bother>("Phone").Activate(null);
        Get<Bother>("Radio").Activate(null);
        // A repeat click on the current target prints no second objective line.
        Do("click Radio", "click Radio", "wait 4");
        Assert.Equal(1, Heard("currentObjective = Radio"));
        Assert.False(Open("Phone")); // walked past it
        Assert.True(Open("Radio"));
        Do("drag Slider 1", "wait 0.5");
        Get<Bother>("Radio").Activate(null);
        Do("click Radio");
        Assert.True(Open("Radio")); // stands at it: no walk
        Do("drag Slider 1", "wait 0.5", "click Door", "wait 5");
        Assert.Equal(1, Heard("reachedBother = Door"));
        // Clicking a device that is not bothering still walks the player there but opens nothing.
        Assert.False(Open("Door")); // it does not bother
        Do("click TV", "wait 3", "click Radio", "wait 0.5", "click Door", "wait 4");
        Assert.Equal(1, Heard("reachedBother = TV")); // the way back passes it
        Assert.Equal(2, Heard("reachedBother = Door"));
        Do("click Radio", "wait 0.1", "click Door");
        Assert.Equal(3, Heard("reachedBother = Door")); // changed its mind
    }

    [Fact]
    public void DeviceClicksAreIgnoredDuringAFadeAnOpenMinigameAndAfterBreakdown()
    {
        Engine.Start("Game");
        Get<Bother>("Door").Activate(null);
        // Each case starts a new game. The first click lands in the fade-in.
        Do("click Door");
        Assert.Null(Get<Player>("Player").CurrentObjective);

        QuietGame();
        Reach("TV");
        Get<Bother>("Door").Activate(null);
        Do("click Door");
        Assert.Null(Get<Player>("Player").CurrentObjective);

        QuietGame();
        // Stress stops at 0.99 overload, before breakdown, so this Door click is still taken. The
        // full Stress that follows breaks the player down, and the later Window click changes
        // neither the objective nor the position.
        Stress(0.99f);
        Do("click Door");
        Stress();
        var place = Find("Player").transform.position;
        Do("click Window", "wait 0.5");
        Assert.Same(Get<Bother>("Door"), Get<Player>("Player").CurrentObjective);
        Assert.Equal(place, Find("Player").transform.position); // no more walking
    }

    [Fact]
    public void AWrongCommandIsRejectedAndTheFieldRefocused()
    {
        QuietGame();
        Reach("PC");
        // A capital letter is enough for rejection: the field is emptied and loses focus, and
        // focus returns after 0.2 s. Submit then works like Return.
        Do("type Prompt Shutdown", "key Return");
        Assert.Equal(1, Heard("sound: pc-rejected"));
        Assert.Equal("", Get<InputField>("Prompt").text);
        Assert.False(Get<InputField>("Prompt").isFocused);
        Do("wait 0.2");
        Assert.True(Get<InputField>("Prompt").isFocused);
        Do("type Prompt shutdown", "click Submit", "wait 0.6");
        Assert.Equal(1, Heard("sound: pc-success"));
        Assert.False(Open("PC"));
    }

    [Fact]
    public void ASlideShortOfTheEndSpringsBackAndLocksTheSlider()
    {
        QuietGame();
        Reach("Phone");
        var slider = Get<Slider>("Slider");
        // Stopping at 0.7 plays the unfinished sound and locks the slider.
        Do("drag Slider 0.7");
        Assert.Equal(1, Heard("sound: phone-unfinished"));
        Assert.False(slider.interactable);
        Do("drag Slider 1", "wait 0.2");
        Assert.Equal(1, Heard("sound: phone-grab"));
        // The drag to 1 on the locked slider adds no grab sound. The value is still easing back,
        // and after 0.6 s it is zero and the slider is unlocked, with the minigame still open.
        Assert.InRange(slider.value, 0.01f, 0.7f);
        Do("wait 0.4");
        Assert.Equal(0f, slider.value);
        Assert.True(slider.interactable);
        Assert.True(Open("Phone"));
    }

    [Fact]
    public void VariationSetsNeverRepeatAPick()
    {
        var sprites = Enumerable.Range(0, 3).Select(i => new Sprite { name = "s" + i }).ToList();
        var set = new SpriteSet(sprites);
        var picks = Enumerable.Range(0, 100).Select(_ => set.Random()).ToList();
        // Across 100 picks, no two in a row are the same object, yet all three sprites appear.
        Assert.All(picks.Zip(picks.Skip(1)), pair => Assert.NotSame(pair.First, pair.Second));
        Assert.Equal(3, picks.Distinct().Count());
        var one = new SpriteSet(sprites.Take(1).ToList());
        // The one-item picks run on a task with a one-second limit, so a picker that kept looking
        // for a different item fails the test instead of hanging it.
        var twice = Task.Run(() => new[] { one.Random(), one.Random() });
        Assert.True(twice.Wait(1000)); // a lone item may repeat
        Assert.All(twice.Result, pick => Assert.Same(sprites[0], pick));
        Assert.Null(new SpriteSet(new List<Sprite>()).Random());
        Assert.True(new SpriteSet(new List<Sprite>()).IsNullOrEmpty());
    }

    [Fact]
    public void ADuplicateCommonSoundDestroysItselfAndANullClipIsIgnored()
    {
        Engine.Start("Home");
        var shared = CommonSound.Instance;
        var duplicate = new GameObject("Duplicate").AddComponent<CommonSound>();
        // The second instance evaluates false at once, by Unity's object truth test, and Instance
        // stays the first one. Playing a null clip prints no sound line.
        Assert.False(duplicate);
        Assert.Same(shared, CommonSound.Instance);
        CommonSound.Play(null);
        Assert.Equal(0, Heard("sound:"));
    }
}
