/*
 * Walks the first-play tutorial step by step, where each Next tap releases a scripted set of
 * projectiles that are counted by clone name. Shields are switched on at steps whose bad
 * projectiles must be blocked. One test plays through to the tutorial's start button and checks
 * that the played flag is saved, so a relaunch skips the tutorial. The other lets a projectile
 * through and checks that the tutorial survives the death without losing a life.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class TutorialTests
{
    static ProjectileManager Projectiles() { return Game.Get<ProjectileManager>("SpawnManager"); }
    static bool Shown(string name) { return GameObject.Find(name) != null; }

    // The tap on Next, once it shows; the shields all on, so that bad ones are blocked.
    static void Next(bool block)
    {
        if (block) foreach (GameObject shield in Game.Shields()) ShieldController.instance.TurnOnShield(shield);
        Assert.True(Shown("NextButton"));
        // The 1.1 second wait gives the step time to spawn its projectiles before callers count
        // them.
        Game.Do("tap NextButton", "wait 1.1");
    }

    static int Count(string prefab)
    {
        int n = 0;
        // Only spawned copies match, because Unity names an instantiated object after its prefab
        // with "(Clone)" appended.
        foreach (GameObject go in Engine.AllObjects()) if (go.name == prefab + "(Clone)") n++;
        return n;
    }

    [Fact]
    public void FirstPlayIsTheTutorial()
    {
        Game.Start();
        Game.Do("wait 4", "tap StartButton", "wait 3");
        Assert.Equal(StateManager.GameState.TUTORIAL, StateManager.instance.CurrentState);
        Assert.True(Game.Get<UnityEngine.UI.Text>("RegControlsText").enabled);
        Assert.False(Shown("NextButton"));
        Game.Do("wait 4");
        Next(block: true);
        Assert.Equal(3, Count("EnemyStraight"));
        Game.Do("wait 4");
        Next(block: false);
        Assert.Equal(3, Count("KittyStraight"));
        Game.Do("wait 4");
        Next(block: false);
        Assert.True(Game.Get<UnityEngine.UI.Text>("ComboNotFullText").enabled);
        Assert.Equal(3, Count("KittyStraight"));
        Game.Do("wait 4");
        Next(block: false);
        Assert.Equal(1, Count("ExtraLife"));
        Game.Do("wait 4");
        Next(block: true);
        Assert.Equal(1, Count("ScreenClear"));
        Game.Do("wait 6");
        Next(block: true);
        Assert.Equal(1, Count("Freeze"));
        Game.Do("wait 6");
        Next(block: false);
        Assert.True(Shown("TutorialStartButton"));
        Assert.True(Game.Get<UnityEngine.UI.Text>("FullRingText").enabled);
        Game.Do("tap TutorialStartButton", "wait 0.1");
        Assert.Equal(1, PlayerPrefs.GetInt("HasPlayed"));
        Assert.Equal(StateManager.GameState.GAME_PLAY, StateManager.instance.CurrentState);
        Assert.False(Game.Errors());

        // Relaunching from the saved prefs must now reach the normal start state instead of the
        // tutorial.
        Phone.Start(PlayerPrefs.FilePath);
        Game.Do("wait 4");
        Assert.Equal(StateManager.GameState.GAME_START, StateManager.instance.CurrentState);
    }

    [Fact]
    public void FirstPlayDeathShowsTheDeadMessageAndCostsNoLife()
    {
        Game.Start();
        Game.Do("wait 4", "tap StartButton", "wait 7");
        // With all shields off, the projectiles released by the next tap hit the player and end
        // the run.
        foreach (GameObject shield in Game.Shields()) ShieldController.instance.TurnOffShield(shield);
        Game.Do("tap NextButton", "wait 5");
        Assert.True(Game.Logged("Game Over in Collision.cs"));
        Assert.Equal(StateManager.GameState.TUTORIAL, StateManager.instance.CurrentState);
        Assert.True(Game.Get<UnityEngine.UI.Text>("DeadMessage").enabled);
        Assert.Equal(0, Game.Get<LifeCounter>("GameStateManager").Lives);
        Assert.True(Projectiles().isClear());
        Game.Do("tap NextButton", "wait 0.1");
        Assert.False(Game.Get<UnityEngine.UI.Text>("DeadMessage").enabled);
        // A second Next tap replays the step and queues its three bad projectiles again.
        Assert.Equal(3, Projectiles().badProjectileNum.Count);
        Assert.False(Game.Errors());
    }
}
