/*
 * Exercises wave progression and ads through the scripted game. Winning a wave raises difficulty
 * and scrolls the background, and the twelfth win in a cycle ends in a retreat screen. Losing with
 * no lives leads to a game over that pays credits and resets the level. Rewarded videos grant a
 * life and resume play, interstitials are checked to show after retreats, and ad loading is
 * retried after a failure. Several tests set LevelProgression.CurrentLevel or projectile fields
 * directly to reach a case without playing every wave.
 */
using System.Reflection;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

public class WaveTests
{
    static ProjectileManager Projectiles() { return Game.Get<ProjectileManager>("SpawnManager"); }

    // A bad one through the gap at the right with no lives left: the level is lost.
    static void Lose()
    {
        Projectiles().Frequency = 1000;
        Game.Shoot(0, 90);
        Game.Do("wait 1.5");
    }

    [Fact]
    public void AFullRingWinsTheWave()
    {
        Game.Play();
        float holderY = GameObject.Find("Backgrounds").transform.position.y;
        Game.WinWave();
        // Analytics counts levels from zero, so the first wave completes as level 0 while the
        // screen announces Wave 2.
        Assert.True(Game.Logged("GameAnalytics: Complete Level 0"));
        Assert.Equal(StateManager.GameState.GAME_PLAY, StateManager.instance.CurrentState);
        Assert.Contains("WaveInfoUp: \"Wave 2\"", Game.Do("show"));
        // Speed rises from the 4 of wave one to 4.5 after this win.
        Assert.Equal(4.5f, Projectiles().Speed);
        Assert.Equal(1.195f, Projectiles().Frequency, 4);
        Assert.Equal(95f, Projectiles().StraightChance);
        Assert.Equal(5f, Projectiles().ShieldChance);
        Assert.True(GameObject.Find("SuburbsNeighboorhood2").activeSelf);
        // After this win the backgrounds holder sits 30 units lower, bringing the next
        // neighbourhood into view.
        Assert.Equal(holderY - 30, GameObject.Find("Backgrounds").transform.position.y, 3);
        Assert.Equal(2, Game.Shields().FindAll(s => ShieldController.instance.CheckOn(s)).Count);
        Assert.False(Game.Errors());
    }

    [Fact]
    public void WinningWaveTwelveRetreats()
    {
        Game.Play();
        // Level 11 is the twelfth wave counting from zero, so one win triggers the retreat.
        LevelProgression.instance.CurrentLevel = 11;
        Game.WinWave();
        Assert.Contains("Header: \"Retreat\"", Game.Do("show"));
        Assert.Equal(0, LevelProgression.instance.CurrentLevel);
        Assert.Equal(0, PlayerPrefs.GetInt("Credits"));
        Assert.Equal(StateManager.GameState.GAME_PAUSE, StateManager.instance.CurrentState);
        Assert.StartsWith("Tylee has a fear", Game.Get<EndGameController>("Retreat(Clone)").noteText.text);
        Assert.False(Game.Errors());
    }

    // Past the stages, the counter no longer names a layer: play must go on after a retreat.
    [Fact]
    public void WinningTwoWavesAfterARetreatGoesOn()
    {
        Game.Play();
        // Twelve wins from the start reach the retreat. Closing it and watching the ad resumes
        // play from level 0, so two more wins must leave level 2.
        for (int wave = 1; wave <= 12; wave++) Game.WinWave();
        Game.Do("tap CloseButton", "tap WatchAdButton", "wait 4.3");
        Game.WinWave();
        Game.WinWave();
        Assert.Equal(2, LevelProgression.instance.CurrentLevel);
        Assert.Equal(StateManager.GameState.GAME_PLAY, StateManager.instance.CurrentState);
        Assert.False(Game.Errors());
    }

    // The comment's example: level 7, multiplier 2 and 3 coins add 17.
    [Fact]
    public void GameOverGivesCreditsAndResets()
    {
        Game.Start(played: true);
        PlayerPrefs.SetInt("Credits", 5);
        PlayerPrefs.SetFloat("shopUpgradeCredits", 2);
        Game.Do("wait 4", "tap StartButton", "wait 4.3");
        LevelProgression.instance.CurrentLevel = 7;
        StateManager.instance.grabCoin = 3;
        Lose();
        Assert.True(Game.Get<CharacterAnimations>("Character").anim.GetCurrentAnimatorStateInfo(0).IsName("Death"));
        Assert.True(GameObject.Find("LoseZap").activeSelf);
        Assert.DoesNotContain("Header: \"Game Over\"", Game.Do("show"));
        Game.Do("wait 2");
        Assert.Contains("WaveText: \"Wave 1\"", Game.Do("show"));
        // The expected 22 is the 5 seeded credits plus the 17 earned; the menu field holds 14,
        // which equals level 7 times multiplier 2.
        Assert.Equal(22, PlayerPrefs.GetInt("Credits"));
        Assert.Equal(14, Game.Get<MenuUI>("UIManager").amountOfCredits);
        Assert.True(Game.Logged("GameAnalytics: Fail Level 7"));
        Assert.Equal(0, LevelProgression.instance.CurrentLevel);
        Assert.Equal(0, Game.Get<LifeCounter>("GameStateManager").Lives);
        // The reset screen leaves the game frozen at time scale zero.
        Assert.Equal(0f, Time.timeScale);
        Assert.False(Game.Errors());
    }

    [Fact]
    public void RewardedVideoGivesALifeAndPlayGoesOn()
    {
        Game.Play();
        Lose();
        // The extra wait lets the death sequence finish and the game-over pause begin.
        Game.Do("wait 2.5");
        Assert.Equal(StateManager.GameState.GAME_PAUSE, StateManager.instance.CurrentState);
        Game.Do("tap WatchAdButton", "wait 0.1");
        Assert.True(Game.Logged("Ad: rewarded video shown"));
        Assert.Equal(1, Game.Get<LifeCounter>("GameStateManager").Lives);
        Assert.Equal(StateManager.GameState.GAME_PLAY, StateManager.instance.CurrentState);
        Assert.Equal(1f, Time.timeScale);
        // A replacement video must already be loaded for the next reward.
        Assert.True(RewardBasedVideoAd.Instance.IsLoaded());
        Assert.False(Game.Errors());
    }

    // Four retreats in one scene, each closed and played on, then restarted from the pause menu.
    [Fact]
    public void InterstitialShowsAtTheGameStartAfterTheFourthRetreat()
    {
        Game.Play();
        for (int retreat = 1; retreat <= 4; retreat++)
        {
            // This is checked at the start of each cycle, so no interstitial may show after any of
            // the first three retreats.
            Assert.False(Game.Logged("Ad: interstitial shown"));
            LevelProgression.instance.CurrentLevel = 11;
            Game.WinWave();
            Game.Do("tap CloseButton", "tap WatchAdButton", "wait 0.1", "tap PancakeButton", "tap PauseRestart", "wait 0.1");
        }
        Assert.True(Game.Logged("Ad: interstitial shown"));

        // Five retreats played on after the ad, then a restart: the count is past four.
        for (int retreat = 1; retreat <= 5; retreat++)
        {
            LevelProgression.instance.CurrentLevel = 11;
            Game.WinWave();
            Game.Do("tap CloseButton", "tap WatchAdButton", "wait 0.1");
        }
        // Only one more interstitial may show at this restart, making two in all.
        Game.Do("tap PancakeButton", "tap PauseRestart", "wait 0.1");
        Assert.Equal(2, Engine.Log.FindAll(l => l == "Ad: interstitial shown").Count);
        Assert.False(Game.Errors());
    }

    // After Game Over's Restart reloads the scene, a reward reaches only the new scene's game.
    [Fact]
    public void ARewardAfterAReloadGoesToTheNewSceneOnly()
    {
        Game.Play();
        Lose();
        // The first scene's counter is kept so the test can show the reward never reaches it after
        // the reload.
        LifeCounter old = Game.Get<LifeCounter>("GameStateManager");
        Game.Do("wait 2.5", "tap GameOverRestart", "wait 0.5", "tap StartButton", "wait 4.3");
        Lose();
        Game.Do("wait 2.5", "tap WatchAdButton", "wait 0.1");
        Assert.Equal(1, Game.Get<LifeCounter>("GameStateManager").Lives);
        Assert.Equal(0, old.Lives);
        Assert.False(Game.Errors());
    }

    [Fact]
    public void FailedRewardedVideoIsRetriedUntilItLoads()
    {
        Game.Play();
        GoogleAdTester ads = Game.Get<GoogleAdTester>("GameStateManager");
        FieldInfo unitId = typeof(GoogleAdTester).GetField("rewardedVidID", BindingFlags.NonPublic | BindingFlags.Instance);
        string id = (string)unitId.GetValue(ads);
        // Blanking the private ad unit ID through reflection makes every load fail.
        unitId.SetValue(ads, null);
        ads.LoadNewRewardedVideo(null, null);
        Game.Do("wait 0.1");
        // More than three failures within 0.1 seconds show that the load is retried after each
        // failure, not tried just once.
        Assert.True(Engine.Log.FindAll(l => l == "Error: Ad failed to load: no ad unit ID").Count > 3);
        Assert.False(RewardBasedVideoAd.Instance.IsLoaded());
        // Restoring the ID lets the next retry succeed, so the tap can show the video.
        unitId.SetValue(ads, id);
        Game.Do("wait 0.1", "tap WatchAdButton");
        Assert.True(Game.Logged("Ad: rewarded video shown"));
    }
    [Fact]
    public void MusicFollowsTheStages()
    {
        Game.Play();
        Assert.Equal("SuburbSong", Game.Music());
        // Six wins keep the suburb song, the seventh brings City1 and its song, and the twelfth
        // brings Space.
        for (int wave = 1; wave < 7; wave++) Game.WinWave();
        Assert.Equal("SuburbSong", Game.Music());
        Game.WinWave();
        Assert.True(GameObject.Find("City1").activeSelf);
        Assert.Equal("CitySong", Game.Music());
        for (int wave = 8; wave < 12; wave++) Game.WinWave();
        Assert.Equal("CitySong", Game.Music());
        Game.WinWave();
        Assert.True(GameObject.Find("Space").activeSelf);
        Assert.Equal("SpaceSong", Game.Music());
        Assert.False(Game.Errors());
    }
}
