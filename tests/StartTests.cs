/*
 * Checks the launch sequence. The loading scene hands over to the main scene, and a first launch
 * lands in the tutorial. With a save marked as played, the start button leads through the intro
 * into wave one, and projectiles appear.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
    [Fact]
    public void LoadingGivesWayToMainSceneInTheTutorial()
    {
        Game.Start();
        Assert.Contains("Scenes: Loading, MainScene (active: Loading)", Game.Do("show"));
        Game.Do("wait 4");
        Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
        // Only MainScene may remain loaded, so a leftover Loading scene would fail this.
        Assert.Equal(new[] { "MainScene" }, Engine.LoadedSceneNames());
        Assert.Equal(StateManager.GameState.TUTORIAL, StateManager.instance.CurrentState);
        Assert.False(Game.Errors());
    }

    [Fact]
    public void StartButtonWalksTheIntroIntoWaveOne()
    {
        Game.Start(played: true);
        Game.Do("wait 4");
        Assert.Equal(StateManager.GameState.GAME_START, StateManager.instance.CurrentState);
        Game.Do("tap StartButton", "wait 3");
        Assert.Equal(StateManager.GameState.GAME_PLAY, StateManager.instance.CurrentState);
        Assert.Contains("WaveInfoNew: \"Wave 1\"", Game.Do("show"));
        Assert.True(Game.Get<CharacterAnimations>("Character").anim.GetCurrentAnimatorStateInfo(0).IsName("BassDropAnim1"));
        Assert.Equal(4f, Game.Get<ProjectileManager>("SpawnManager").Speed);
        Game.Do("wait 3");
        // Either straight projectile type may spawn first, so whichever one exists is the one
        // checked.
        GameObject projectile = GameObject.Find("EnemyStraight(Clone)") ?? GameObject.Find("KittyStraight(Clone)");
        Assert.InRange(projectile.transform.position.magnitude, 4f, 11.5f);
        Assert.False(Game.Errors());
    }
}
