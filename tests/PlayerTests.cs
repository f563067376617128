/*
 * Tests player movement by feeding scripted steps to a level and checking velocity, position,
 * animator flags, body settings and the count of each sound heard. Jumps and dashes are each
 * limited and reset by landing, and the kill zone's effect on the player is checked apart from its
 * effect on enemies.
 */
using UnityEngine;
using Xunit;

/// <summary>The player's jobs: running, jumping, dashing and the kill zone's player half.</summary>
public class PlayerTests : LevelTest
{
    [Fact]
    public void RunningSetsSpeedTurnsAndPlaysTheRunLoop()
    {
        var animator = level.player.GetComponent<Animator>();
        Run("right", "left", "wait 1");
        // The later "left" wins: speed -5, facing -1 and a mirrored scale.
        Assert.Equal((-5f, -1, -1f, true), (Velocity.x, level.controller.facingDir, level.player.transform.localScale.x, animator.GetBool("isMove")));
        Run("stop", "wait 1");
        Assert.Equal((0f, false), (Velocity.x, animator.GetBool("isMove")));
        // The run loop is started once at volume 0.1 and silenced once at 0.
        Assert.Equal((1, 1), (Heard("run volume 0.1"), Heard("run volume 0")));
    }

    [Fact]
    public void TwoJumpsBetweenLandingsAndTheLandingResetsThem()
    {
        // The third jump comes before any landing, so only two jumpStart sounds play.
        Run("jump", "wait 10", "jump", "jump");
        Assert.Equal(2, Heard("jumpStart"));
        RunUntil(() => Heard("jumpLand") == 1);
        Run("jump");
        Assert.Equal(3, Heard("jumpStart"));
    }

    [Fact]
    public void ReleasingHalvesOnlyARise()
    {
        // One fixed step of gravity at scale 4 and 0.02 s, ≈ 0.785 per step.
        const float gravityStep = 9.81f * 4 * 0.02f;
        Run("jump");
        float rising = Velocity.y;
        Run("release");
        // Rising at 10 gives 10/2 − 0.785 ≈ 4.215 after the release.
        Assert.Equal(rising / 2 - gravityStep, Velocity.y, 0.01f);
        RunUntil(() => Velocity.y < 0);
        float falling = Velocity.y;
        Run("release");
        // While falling, the release does not halve the speed; only gravity changes it.
        Assert.Equal(falling - gravityStep, Velocity.y, 0.01f);
    }

    [Fact]
    public void DashCoversThreeUnitsWithGravityOffAndTheCapsuleOn()
    {
        var body = level.player.GetComponent<Rigidbody2D>();
        var capsule = level.player.GetComponent<CapsuleCollider2D>();
        Run("wait 30", "dash");
        // During the dash, gravity is 0 and the capsule is on; afterwards gravity returns to 4 and
        // the capsule turns off.
        Assert.Equal((1, 0f, true), (Heard("dash"), body.gravityScale, capsule.enabled));
        Run("wait 30");
        Assert.Equal((3f, 4f, false), (Position.x, body.gravityScale, capsule.enabled));
    }

    [Fact]
    public void DashWaitsHalfASecondAndOnceInTheAir()
    {
        Run("wait 30", "dash");
        RunUntil(() => !level.move.isDodging);
        // Of the dash straight after the first one ends and the dash in the air, only one is
        // counted.
        Run("dash", "wait 2", "jump", "wait 5", "dash");
        Assert.Equal(2, Heard("dash"));
        RunUntil(() => !level.move.isDodging);
        // A further dash in the air is refused until the landing at 110.
        Run("wait 2", "dash");
        Assert.Equal(2, Heard("dash"));
        RunUntil(() => Heard("jumpLand") == 1);
        Run("dash");
        Assert.Equal(3, Heard("dash"));
    }

    [Fact]
    public void HeldDirectionOverridesTheFacing()
    {
        Run("wait 30");
        // Holds left through the input action itself, without a "left" step, so only the dash
        // direction tells whether the held input was read.
        level.controller.inputSystem.Player.Move.Perform(new Vector2(-1, 0));
        Run("dash", "stop", "wait 30");
        Assert.Equal(-3f, Position.x);
    }

    [Fact]
    public void KillZoneEmptiesTheEnergyWithoutMovingThePlayer()
    {
        Run("left");
        // The energy drains to 0 while the player keeps falling below y = -8, so the zone neither
        // stops nor moves the player.
        RunUntil(() => level.controller.energy == 0);
        Assert.True(Position.y < -8f && Velocity.y < 0);
    }
}
