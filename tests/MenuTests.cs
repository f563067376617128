/*
 * Tests the main menu through scripted level runs: the select sound, the intro video that switches
 * scenes, and the music slider, which drives the mixer in decibels and is saved between level
 * loads. The Music property reads the mixer directly, so these checks do not depend on the slider
 * code.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The menu's jobs: the select sound, the intro video and the music volume.</summary>
public class MenuTests : LevelTest
{
    /// <summary>
    /// Yields NaN when the mixer has no MusicVolume parameter, so any equality check against it
    /// then fails.
    /// </summary>
    float Music => level.mixer.GetFloat("MusicVolume", out var dB) ? dB : float.NaN;

    [Fact]
    public void SelectingTheButtonPlaysTheSelectSound()
    {
        Run("select");
        Assert.Equal(1, Heard("select"));
    }

    [Fact]
    public void IntroLoadsTheMainMenuAtItsEndAndNotWithoutAVideoPlayer()
    {
        Run("wait 98");
        Assert.Equal("Level", SceneManager.GetActiveScene().name);
        // The switch must land between step 98 and step 100.
        Run("wait 2");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);

        Engine.Reset();
        SceneManager.LoadScene("Level");
        // A bare object without a VideoPlayer must leave the scene unchanged, even after twice the
        // normal length.
        new GameObject("Intro").AddComponent<VideoSceneChanger>();
        level.Run("wait 200");
        Assert.Equal("Level", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void VolumeSetsTheMixerInDecibelsAndIsRestoredAtStart()
    {
        // Clearing saved prefs first makes the new Level start from defaults: slider 1, mixer 0
        // dB.
        PlayerPrefs.DeleteAll();
        level = new Level();
        Assert.Equal((1f, 0f), (level.slider.value, Music));
        Run("volume 0");
        Assert.Equal(-80f, Music, 0.01f);
        Run("volume 0.5");
        level = new Level();
        // 20·log10(0.5) ≈ -6.02 dB, restored from the saved 0.5 by a fresh Level.
        Assert.Equal((0.5f, -6.02f), (level.slider.value, MathF.Round(Music, 2)));
    }
}
