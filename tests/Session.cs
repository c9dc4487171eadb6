using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh player session in the given scene, reached from the menu, with its printed lines.</summary>
public abstract class Session
{
    readonly StringWriter output = new StringWriter();

    protected Session(int scene)
    {
        Console.SetOut(output);
        Engine.Reset();
        Scenes.Register();
        Engine.Start(null);
        if (scene > 0)
        {
            Run("send GameManager CacheMainMenuScene " + scene, "send Menu DelayLoadScene", "wait 0.1");
        }
    }

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Run(command);
        }
    }

    /// <summary>Presses at one world point, moves to another and lifts.</summary>
    protected static void Drag(Vector2 from, Vector2 to)
    {
        Run(At("down", from), At("move", to), "up");
    }

    /// <summary>A pointer command at a world point.</summary>
    protected static string At(string command, Vector2 point) => string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", command, point.x, point.y);

    /// <summary>What was printed since the last call.</summary>
    protected string Printed()
    {
        string text = output.ToString();
        output.GetStringBuilder().Clear();
        return text;
    }

    protected static GameObject Find(string name) => Engine.Objects.First(o => o.name == name);
}
