/*
 * Tests the level's objects by running scripted steps and checking scene objects, animator flags,
 * physics state and sounds heard. The scientist is killed in two ways, by the kill zone and by the
 * sword, and each leaves it unsimulated and without a collider before it is destroyed later. The
 * switch and the goal check UI and gate objects, and the switch also depends on the game state.
 */
using UnityEngine;
using Xunit;

/// <summary>The level's jobs: the goal, the kill zone's enemy half, the scientist, the switch and the sword.</summary>
public class WorldTests : LevelTest
{
    Animator Scientist => level.scientist.GetComponent<Animator>();
    Rigidbody2D ScientistBody => level.scientist.GetComponent<Rigidbody2D>();
    bool ScientistSolid => level.scientist.GetComponent<Collider2D>().enabled;

    [Fact]
    public void GoalShowsTheWinUIOnlyWhenItHasOne()
    {
        // Running right for 300 steps carries the player into the goal.
        Run("right", "wait 300");
        Assert.True(level.winUI.activeInHierarchy);
        level = new Level();
        // With no win UI on the goal, reaching it must leave the level's UI hidden and cause no
        // error.
        level.goal.winUI = null;
        Run("right", "wait 300");
        Assert.False(level.winUI.activeInHierarchy);
    }

    [Fact]
    public void KillZoneTakesAFallenEnemyOutAndDestroysItASecondLater()
    {
        // With no input, the scientist falls into the kill zone by itself.
        RunUntil(() => !ScientistBody.simulated);
        Assert.Equal((false, true), (ScientistSolid, Scientist.GetBool("IsDie")));
        Run("wait 45");
        // Unity's bool conversion is still true after 45 steps, so the object is not destroyed
        // yet; it becomes == null only once destroyed.
        Assert.True(level.scientist);
        RunUntil(() => level.scientist == null);
    }

    [Fact]
    public void ScientistSeesThePlayerAndFleesHalfASecondLater()
    {
        // The scientist already sees the player at the start and faces negative x.
        Assert.True(Scientist.GetBool("IsPlayerClose") && level.scientist.transform.localScale.x < 0);
        Run("wait 20");
        Assert.Equal(0f, ScientistBody.linearVelocity.x);
        Run("wait 10");
        // Fleeing starts between step 20 and step 30, at speed 3, with one aware sound.
        Assert.Equal((3f, 1), (ScientistBody.linearVelocity.x, Heard("aware")));
    }

    [Fact]
    public void EastInsideTheSwitchTogglesTheGate()
    {
        // Walking left for 29 steps and stopping leaves the player inside the switch.
        Run("left", "wait 29", "stop", "east");
        Assert.Equal((true, false, 1, 1), (level.openGate.activeInHierarchy, level.closedGate.activeInHierarchy, Heard("switch"), Heard("gate")));
        Run("east");
        Assert.True(level.closedGate.activeInHierarchy);
    }

    [Fact]
    public void EastOutsideTheSwitchOrOutOfPlayDoesNothing()
    {
        Run("east");
        // The first east happens outside the switch; a non-playing state then blocks the east
        // press made inside it.
        level.gameManager.currentState = GameState.Pasued;
        Run("left", "wait 29", "stop", "east");
        Assert.Equal((true, 0), (level.closedGate.activeInHierarchy, Heard("switch")));
    }

    [Fact]
    public void SwordKillsTheScientistForTenEnergy()
    {
        Run("right");
        // The kill is detected by the energy reaching 110.
        RunUntil(() => level.controller.energy == 110);
        Assert.Equal((false, false, true), (ScientistSolid, ScientistBody.simulated, Scientist.GetBool("IsDie")));
        var effect = Engine.Find("RestoreEffect(Clone)").transform;
        Assert.Same(level.player.transform, effect.parent);
        // The restore effect is a child of the player, placed one unit below it.
        Assert.Equal(Position + new Vector3(0, -1), effect.position);
        Run("wait 9");
        Assert.Equal(0, Heard("hit"));
        Run("wait 2");
        // The hit sound plays between step 9 and step 11 after the kill.
        Assert.Equal(1, Heard("hit"));
        Run("wait 40");
        Assert.True(effect == null && level.scientist == null);
    }
}
