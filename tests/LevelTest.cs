using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in engine is one static scene, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds the example's level and plays it through the example's own commands, listening to the
/// sound lines it prints.
/// </summary>
public abstract class LevelTest
{
    readonly StringWriter output = new StringWriter();
    protected Level level;

    protected LevelTest()
    {
        Console.SetOut(output);
        level = new Level();
    }

    protected void Run(params string[] commands)
    {
        foreach (var command in commands)
        {
            level.Run(command);
        }
    }

    /// <summary>Runs frames until the condition holds, at most twenty seconds' worth.</summary>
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
