/*
 * Drives the settings screen with scripted taps and checks three effects. The sensitivity slider
 * scales how far a swipe turns the ring. The mute button pauses audio, and the muted state is
 * stored in PlayerPrefs so it holds through a return home and a relaunch. The delete button wipes
 * saved values and restarts into the tutorial.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SettingsTests
{
    [Fact]
    public void SensitivitySliderSetsHowFarASwipeTurnsTheRing()
    {
        Game.Play();
        // The same 140-pixel vertical swipe is measured before and after the change, so the slider
        // value is the only difference between the two turns.
        float atFour = Game.Swipe(800, 960, 800, 1100);
        Game.Do("tap SettingsButton", "wait 0.5", "slide SensitivitySlider 8");
        Assert.Contains("SensitivityText: \"Sensitivity: 8\"", Game.Do("show"));
        Assert.Equal(8f, UserControls.instance.rotationSensitivity);
        Game.Do("tap CloseButton");
        float atEight = Game.Swipe(800, 960, 800, 1100);
        // A turn of more than one unit keeps the doubling check below from passing for a swipe
        // that barely moves the ring.
        Assert.True(atFour > 1f);
        // Going from 4 to 8 must double the turn, compared to two decimal places.
        Assert.Equal(2 * atFour, atEight, 2);
        Assert.False(Game.Errors());
    }

    // From the title: the pancake menu, then Settings.
    static List<string> OpenSettings()
    {
        return Game.Do("tap PancakeButton", "wait 0.5", "tap SettingsButton", "wait 0.5", "show");
    }

    [Fact]
    public void MuteTogglesTheSoundAndIsRemembered()
    {
        Game.Start(played: true);
        Game.Do("wait 4");
        Assert.Contains("MuteButton: [Unmuted]", OpenSettings());
        List<string> muted = Game.Do("tap MuteButton", "show");
        Assert.Contains("MuteButton: [Muted]", muted);
        Assert.Contains("Music: plays SuburbSong (paused)", muted);
        Assert.True(AudioListener.pause);
        Assert.Equal(1, PlayerPrefs.GetInt("Muted"));

        // Starts a game and returns home through the pause menu, to show that the mute setting
        // outlives leaving play.
        Game.Do("tap CloseButton", "tap PancakeButton", "tap StartButton", "wait 3.5", "tap PancakeButton", "tap PauseHome", "wait 1");
        Assert.Equal(StateManager.GameState.GAME_START, StateManager.instance.CurrentState);
        Assert.Contains("MuteButton: [Muted]", OpenSettings());
        Assert.True(AudioListener.pause);

        // Relaunches from the saved preferences file, so the muted state must be read back from
        // storage.
        Phone.Start(PlayerPrefs.FilePath);
        Game.Do("wait 4");
        Assert.Contains("MuteButton: [Muted]", OpenSettings());
        Assert.True(AudioListener.pause);
        Assert.Contains("MuteButton: [Unmuted]", Game.Do("tap MuteButton", "show"));
        Assert.False(AudioListener.pause);
        Assert.Equal(0, PlayerPrefs.GetInt("Muted"));
        Assert.False(Game.Errors());
    }

    [Fact]
    public void DeleteWipesTheSaveAndRestartsIntoTheTutorial()
    {
        Game.Start(played: true);
        // Seeded credits show that the delete actually clears stored values, since they would not
        // already be zero.
        PlayerPrefs.SetInt("Credits", 30);
        Game.Do("wait 4");
        OpenSettings();
        Game.Do("tap DeleteButton", "wait 1");
        Assert.Equal(StateManager.GameState.TUTORIAL, StateManager.instance.CurrentState);
        Assert.Equal(0, PlayerPrefs.GetInt("HasPlayed"));
        Assert.Equal(0, PlayerPrefs.GetInt("Credits"));
        Assert.DoesNotContain(Game.Do("show"), line => line.StartsWith("Header:"));
        Assert.False(Game.Errors());
    }
}
