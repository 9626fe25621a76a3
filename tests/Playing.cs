using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The stand-ins hold one game at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the start's scenes by its own commands, and hears what it prints.
public abstract class Playing
{
    readonly StringWriter output = new();

    protected Playing()
    {
        Console.SetOut(output);
        Scenes.Register();
    }

    protected int Heard(string line) => Regex.Matches(output.ToString(), "^" + Regex.Escape(line), RegexOptions.Multiline).Count;

    protected static void Do(params string[] commands)
    {
        foreach (var command in commands) Commands.Do(command);
    }

    protected static GameObject Find(string name) => Commands.Find(name);
    protected static T Get<T>(string name) => Find(name).GetComponent<T>();
    protected static bool Bothering(string device) => Get<Bother>(device).visualAnimator.GetBool("bothering");
    protected static bool Open(string minigame) => Find("Minigame" + minigame) != null;

    // The Game scene, faded in, with no device bothering until a test activates one.
    protected static Room QuietGame()
    {
        Engine.Start("Game");
        var room = Get<Room>("Room");
        room.predefinedBotherings.Clear();
        room.nextBotherActivationMin = room.nextBotherActivationMax = 1000f;
        Engine.Run(1f);
        return room;
    }

    // Three bothering devices raise the stress to the level, or until the player breaks down.
    protected static void Stress(float level = 2f)
    {
        foreach (var device in new[] { "Door", "Mail", "Radio" }) Get<Bother>(device).Activate(null);
        for (int frame = 0; frame < 3000 && !Game.BreakDown && Game.Overload < level; frame++) Engine.Frame();
    }

    // Activates the device, walks to it and opens its minigame.
    protected static void Reach(string device)
    {
        Get<Bother>(device).Activate(null);
        Do("click " + device, "wait 4");
        Assert.True(Open(device));
    }
}
