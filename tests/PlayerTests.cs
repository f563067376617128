using UnityEngine;
using Xunit;

/// <summary>
/// Running, jumping, dashing and the kill zone's hold on the player (J1, J2, J3, J5).
/// </summary>
public class PlayerTests : LevelTest
{
    [Fact]
    public void RunningSetsSpeedTurnsAndPlaysTheRunLoop()
    {
        Run("right", "left", "wait 1");
        Assert.Equal(-5f, Velocity.x);
        Assert.Equal(-1, level.controller.facingDir);
        Assert.Equal(-1f, level.player.transform.localScale.x);
        Assert.True(level.player.GetComponent<Animator>().GetBool("isMove"));
        Assert.Equal(1, Heard("run volume 0.1"));

        Run("stop", "wait 1");
        Assert.Equal(0f, Velocity.x);
        Assert.False(level.player.GetComponent<Animator>().GetBool("isMove"));
        Assert.Equal(1, Heard("run volume 0"));
    }

    [Fact]
    public void TwoJumpsBetweenLandingsAndTheLandingResetsThem()
    {
        Run("jump", "wait 10", "jump", "jump");
        Assert.Equal(2, Heard("jumpStart"));
        Assert.True(Velocity.y > 15f);

        RunUntil(() => Heard("jumpLand") == 1);
        Assert.Equal(0.5f, Position.y, 0.01f);
        Run("jump");
        Assert.Equal(3, Heard("jumpStart"));
    }

    [Fact]
    public void ReleasingHalvesOnlyARise()
    {
        Run("jump");
        float rising = Velocity.y;
        Run("release");
        Assert.Equal(rising / 2 - 9.81f * 4 * Time.deltaTime, Velocity.y, 0.01f);

        RunUntil(() => Velocity.y < 0);
        float falling = Velocity.y;
        Run("release");
        Assert.Equal(falling - 9.81f * 4 * Time.deltaTime, Velocity.y, 0.01f);
    }

    [Fact]
    public void DashCoversThreeUnitsWithGravityOffAndTheCapsuleOn()
    {
        Run("wait 30", "dash");
        Assert.Equal(1, Heard("dash"));
        Assert.Equal(0f, level.player.GetComponent<Rigidbody2D>().gravityScale);
        Assert.True(level.player.GetComponent<CapsuleCollider2D>().enabled);

        Run("wait 30");
        Assert.Equal(3f, Position.x, 0.001f);
        Assert.Equal(4f, level.player.GetComponent<Rigidbody2D>().gravityScale);
        Assert.False(level.player.GetComponent<CapsuleCollider2D>().enabled);
    }

    [Fact]
    public void DashWaitsHalfASecondAndOnceInTheAir()
    {
        Run("wait 30", "dash");
        RunUntil(() => !level.move.isDodging);
        Run("dash");
        Assert.Equal(1, Heard("dash"));

        Run("wait 2", "jump", "wait 5", "dash");
        Assert.Equal(2, Heard("dash"));
        RunUntil(() => !level.move.isDodging);
        Run("wait 2", "dash");
        Assert.Equal(2, Heard("dash"));
        Assert.True(Position.y > 1f);

        RunUntil(() => Heard("jumpLand") == 1);
        Run("dash");
        Assert.Equal(3, Heard("dash"));
    }

    [Fact]
    public void HeldDirectionOverridesTheFacing()
    {
        Run("wait 30");
        level.controller.inputSystem.Player.Move.Perform(new Vector2(-1, 0));
        Run("dash", "stop", "wait 30");
        Assert.Equal(-3f, Position.x, 0.001f);
    }

    [Fact]
    public void KillZoneEmptiesTheEnergyWithoutMovingThePlayer()
    {
        Run("left");
        RunUntil(() => level.controller.energy == 0);
        Assert.True(Position.y < -8f);
        Assert.True(Velocity.y < 0);
    }
}
