/*
 * Plays real rounds against projectiles that the tests send in with Game.Shoot, with the spawner
 * made quiet so nothing else arrives, and checks what each hit does. Swipes turn the ring and
 * drive the record and the character. Good ones, bad ones and powerups hitting shields or gaps
 * change the shields, combo, lives, speed and coins. The charge and shields upgrades saved for the
 * shop change how fast the combo fills and how many lives the shield gives. Shoot's angle runs
 * clockwise from the top, so angle 45 * n meets shield n.
 */
using UnityEngine;
using Xunit;

public class PlayTests
{
    static ProjectileManager Projectiles() { return Game.Get<ProjectileManager>("SpawnManager"); }

    // Play with the spawner quiet, so only the test's projectiles come.
    static void QuietPlay()
    {
        Game.Play();
        // A spawn interval this long means no spawned projectile comes during a test.
        Projectiles().Frequency = 1000;
    }

    [Fact]
    public void SwipeTurnsTheRingSpinsTheRecordAndRunsTheCharacter()
    {
        QuietPlay();
        Animator character = Game.Get<Animator>("Character");
        Transform record = GameObject.Find("RecordBody").transform;
        Vector3 from = Camera.main.ScreenToWorldPoint(new Vector3(800, 960, 0)), to = Camera.main.ScreenToWorldPoint(new Vector3(800, 1100, 0));
        // The ring is expected to turn four times the angle that the finger sweeps around the
        // origin between the two screen points.
        Assert.Equal(Vector3.Angle(from, to) * 4, Game.Swipe(800, 960, 800, 1100), 2);
        Assert.NotEqual(Quaternion.identity.w, record.rotation.w);
        Assert.True(character.GetBool("Run"));
        // A swipe one way faces the character left (right.x -1), and the reverse swipe faces it
        // right again.
        Assert.Equal(-1f, GameObject.Find("Character").transform.right.x, 3);
        Assert.True(Game.Swipe(800, 1100, 800, 960) < 0);
        Assert.Equal(1f, GameObject.Find("Character").transform.right.x, 3);
        // Holding a finger still for half a second brings the character back to Idle.
        Game.Do("touch 800 960", "wait 0.5");
        Assert.True(character.GetBool("Idle"));
        Assert.False(character.GetBool("Run"));
        Assert.False(Game.Errors());
    }

    [Fact]
    public void HitsBuildDamageAndBlockShieldsOrCostLives()
    {
        QuietPlay();
        ComboManager combo = Game.Get<ComboManager>("GameStateManager");
        LifeCounter lives = Game.Get<LifeCounter>("GameStateManager");
        // One life makes the later hits decide between losing a life and the game ending.
        lives.Lives = 1;
        Assert.False(Game.On(1));
        // A good one from angle 45 meets shield 1, which turns on, and the combo counts 1.
        Game.Shoot(4, 45);
        Game.Do("wait 1.5");
        Assert.True(Game.On(1));
        Assert.Equal(1, combo.comboNumber);

        // A good one from the top is expected to break shield 0 and reset the combo. A second one
        // turns it to the destroy sprite, and half a second later the shield is off.
        Game.Shoot(4, 0);
        Game.Do("wait 1.5");
        Assert.True(ShieldController.instance.CheckBroken(Game.Shields()[0]));
        Assert.Equal("BrokenShield", Game.Shields()[0].GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(0, combo.comboNumber);
        Game.Shoot(4, 0);
        Game.Do("wait 1");
        Assert.Equal("DestroyShield", Game.Shields()[0].GetComponent<SpriteRenderer>().sprite.name);
        Game.Do("wait 0.5");
        Assert.False(Game.On(0));

        // A bad one from 180 meets shield 4. The camera is off its rest position at 0.85 s while
        // it shakes, back by 1.5 s, and no life is lost.
        Game.Shoot(0, 180);
        Game.Do("wait 0.85");
        Assert.NotEqual(new Vector3(0, 0, -10), Camera.main.transform.position);
        Game.Do("wait 0.65");
        Assert.Equal("FullShieldPulse", Game.Shields()[4].GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(new Vector3(0, 0, -10), Camera.main.transform.position);
        Assert.Equal(1, lives.Lives);

        // With no shield in the way, the bad one from 90 takes the last life, but play goes on at
        // 0 lives. The next unblocked hit ends the game.
        Game.Shoot(0, 90);
        Game.Do("wait 1.5");
        Assert.Equal(0, lives.Lives);
        Assert.Equal(StateManager.GameState.GAME_PLAY, StateManager.instance.CurrentState);
        Game.Shoot(0, 270);
        Game.Do("wait 1.5");
        Assert.True(Game.Logged("Game Over in Collision.cs"));
        Assert.NotEqual(StateManager.GameState.GAME_PLAY, StateManager.instance.CurrentState);
        Assert.False(Game.Errors());
    }

    [Fact]
    public void SixGoodInARowFillTheCombo()
    {
        QuietPlay();
        LifeCounter lives = Game.Get<LifeCounter>("GameStateManager");
        // Angles 45, 90, 135, 225, 270 and 315, which skip the top and bottom shields: six good
        // ones reach the ring, filling the combo and giving the shield.
        foreach (int gap in new[] { 1, 2, 3, 5, 6, 7 }) Game.Shoot(4, 45 * gap);
        Game.Do("wait 1.3");
        Assert.True(GameObject.Find("ShieldUp").activeSelf);
        Assert.True(GameObject.Find("InnerShield").activeSelf);
        Assert.True(Game.Get<ComboManager>("GameStateManager").hasShield);
        Assert.True(Game.Logged("Shield gained. Lives: 0"));
        Assert.False(Game.Errors());
    }

    [Fact]
    public void PowerupsThroughAGap()
    {
        QuietPlay();
        ComboManager combo = Game.Get<ComboManager>("GameStateManager");
        // Prefab 12 from 45 fills the combo to 6 at once and shows the inner shield.
        Game.Shoot(12, 45);
        Game.Do("wait 1.3");
        Assert.Equal(6, combo.comboNumber);
        Assert.True(GameObject.Find("InnerShield").activeSelf);

        // Prefab 14 halves the speed from 4 to 2, and three seconds later the speed is back to 4.
        Game.Shoot(14, 90);
        Game.Do("wait 1.3");
        Assert.Equal(2f, Projectiles().Speed);
        Game.Do("wait 3");
        Assert.Equal(4f, Projectiles().Speed);

        // A bad one far out at radius 30 must be gone after prefab 13 clears the bad projectiles;
        // far == null holds for a destroyed object.
        GameObject far = Game.Shoot(0, 0, 30);
        Game.Shoot(13, 135);
        Game.Do("wait 1.3");
        Assert.True(far == null);
        Assert.True(Game.Logged("Cleared bad projectiles"));

        Game.Shoot(10, 225);
        Game.Do("wait 1.3");
        // Prefab 10 adds one grabbed coin.
        Assert.Equal(1, StateManager.instance.grabCoin);
        Assert.False(Game.Errors());
    }

    [Fact]
    public void ChargeAndShieldUpgradesCountInPlay()
    {
        Game.Start(played: true);
        // The upgrades are saved before the title wait so that play starts with them: charge 4
        // lets four good ones fill the combo, and shields 2 gives two lives.
        PlayerPrefs.SetFloat("shopUpgradeCharge", 4);
        PlayerPrefs.SetFloat("shopUpgradeShields", 2);
        Game.Do("wait 4", "tap StartButton", "wait 4.3");
        Projectiles().Frequency = 1000;
        foreach (int gap in new[] { 1, 2, 3, 5 }) Game.Shoot(4, 45 * gap);
        Game.Do("wait 1.3");
        Assert.True(Game.Get<ComboManager>("GameStateManager").isComboFull());
        Assert.Equal(2, Game.Get<LifeCounter>("GameStateManager").Lives);
        Assert.True(GameObject.Find("ShieldUp").activeSelf);
        // The next projectile keeps the lives earned with the shield.
        Game.Shoot(0, 0, 30);
        // Checked at once, with no wait between the shot and the check.
        Assert.Equal(2, Game.Get<LifeCounter>("GameStateManager").Lives);
        Assert.False(Game.Errors());
    }

    [Fact]
    public void ShieldHitRules()
    {
        QuietPlay();
        ComboManager combo = Game.Get<ComboManager>("GameStateManager");
        // A powerup that meets shield 0 is logged and gives no shield.
        Game.Shoot(12, 0);
        Game.Do("wait 1.5");
        Assert.True(Game.Logged("Powerup hit shield."));
        Assert.False(combo.hasShield);

        // A good one turns shield 4 on, and a bad one that hits it there leaves the broken pulse
        // sprite.
        Game.Shoot(4, 180);
        Game.Do("wait 1.5");
        Game.Shoot(0, 180);
        Game.Do("wait 1.5");
        Assert.Equal("BrokenShieldPulse", Game.Shields()[4].GetComponent<SpriteRenderer>().sprite.name);

        // With the combo at 3, the animation on and one life, a bad hit at 45 resets the combo and
        // removes the inner shield, so Find no longer gets it.
        combo.AddCombo(3);
        Game.Get<ActivateAnim>("JuiceManager").TurnOnAnim();
        Game.Get<LifeCounter>("GameStateManager").Lives = 1;
        Game.Shoot(0, 45);
        Game.Do("wait 1.5");
        Assert.Equal(0, combo.comboNumber);
        Assert.Null(GameObject.Find("InnerShield"));

        // Three good ones in a row on the top shield: it breaks, is destroyed, and breaks again
        // while the first sparks still fly.
        foreach (float radius in new[] { 8f, 8.4f, 8.8f }) Game.Shoot(4, 0, radius);
        // Only the absence of errors is checked for this last sequence.
        Game.Do("wait 2");
        Assert.False(Game.Errors());
    }
}
