using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in's scene is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the example's level by its commands, hearing its sound lines.</summary>
public abstract class LevelTest
{
    readonly StringWriter output = new();
    protected Level level;

    protected LevelTest()
    {
        Console.SetOut(output);
        level = new Level();
    }

    protected void Run(params string[] commands) => Array.ForEach(commands, level.Run);

    protected void RunUntil(Func<bool> condition)
    {
        for (int i = 0; i < 1000 && !condition(); i++)
        {
            Run("wait 1");
        }
        Assert.True(condition());
    }

    protected int Heard(string sound) => output.ToString().Split('\n').Count(line => line.Trim() == "sound " + sound);

    protected Vector3 Position => level.player.transform.position;

    protected Vector2 Velocity => level.player.GetComponent<Rigidbody2D>().linearVelocity;
}
