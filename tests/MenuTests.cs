/*
 * Drives the game through its menus as a player would, with taps, waits and the "show" listing,
 * whose lines read as a name followed by a quoted text or a bracketed sprite name. Each test
 * begins its own run through Game.Start or Game.Play, so saved values such as Credits and the
 * shopUpgrade keys are set after that start and before the screen that reads them opens. LoseGame
 * and OpenShop bring a run to the Game Over window or the shop. The tests cover the pancake menu
 * and pause, the Game Over and shop windows, the shop's saved upgrade levels and layout, and the
 * balance tool's checks of its inputs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    static StateManager.GameState State() { return StateManager.instance.CurrentState; }

    // Plays on without steering until the bad ones get through and the Game Over window opens.
    static void LoseGame()
    {
        // At most 120 half-second waits, so 60 seconds of play. The Game Over window is expected
        // to leave the state in GAME_PAUSE. The bound keeps a game that never ends from hanging
        // the test and leaves the next assert to fail instead.
        for (int i = 0; i < 120 && State() != StateManager.GameState.GAME_PAUSE; i++) Game.Do("wait 0.5");
        // The extra half second gives the window time to be drawn before the listing is taken.
        Assert.Contains("Header: \"Game Over\"", Game.Do("wait 0.5", "show"));
    }

    // The title screen of a second run with a saved Notes balance, the shop opened from the menu.
    static List<string> OpenShop(int credits)
    {
        // The HasPlayed save skips the tutorial. Credits is written after the start, so it stays
        // in the fresh prefs file that Game.Start makes, and the title wait follows before the
        // shop reads it.
        Game.Start(played: true);
        PlayerPrefs.SetInt("Credits", credits);
        return Game.Do("wait 4", "tap PancakeButton", "wait 0.5", "tap ShopButton", "wait 0.5", "show");
    }

    [Fact]
    public void PancakeButtonOpensTheMenuAndPausesPlay()
    {
        Game.Start(played: true);
        // Four seconds pass the title, and the one-second wait lets the menu finish sliding before
        // the listing is taken.
        List<string> menu = Game.Do("wait 4", "tap PancakeButton", "wait 1", "show");
        Assert.Contains("PancakeMenuTitle: \"Menu\"", menu);
        Assert.Contains("PancakeButtonIcon: [CloseIcon]", menu);
        Assert.DoesNotContain("StartButton: [StartButton]", menu);
        // Open means slid fully onto the screen: within one percent of the width left of 0.
        Assert.InRange(Game.Get<RectTransform>("PancakeMenu").anchoredPosition.x, -0.01f * Screen.width, 0);
        List<string> closed = Game.Do("tap PancakeButton", "wait 1", "show");
        Assert.Contains("PancakeButtonIcon: [PancakeIcon]", closed);
        Assert.Contains("StartButton: [StartButton]", closed);
        // Closed means slid off to the left, within one percent of a full screen width.
        Assert.InRange(Game.Get<RectTransform>("PancakeMenu").anchoredPosition.x, -Screen.width, -0.99f * Screen.width);

        Game.Do("tap StartButton", "wait 3.5", "tap PancakeButton");
        // Time.time is taken right after the pause tap. If it is still equal after a one-second
        // wait, game time stood still while paused.
        float time = Time.time;
        List<string> paused = Game.Do("wait 1", "show");
        Assert.Equal(StateManager.GameState.GAME_PAUSE, State());
        Assert.Equal(time, Time.time);
        Assert.Contains("PancakeMenuTitle: \"Paused\"", paused);
        Assert.Contains("PauseWaveText: \"Wave 1\"", paused);
        Assert.Contains("PancakeButtonIcon: [PlayIcon]", paused);
        Game.Do("tap PancakeButton", "wait 1");
        Assert.Equal(StateManager.GameState.GAME_PLAY, State());
        Assert.Equal(1f, Time.timeScale);
        // After resuming, time must run again, by at least most of the one-second wait.
        Assert.True(Time.time > time + 0.9f);
        Assert.False(Game.Errors());
    }

    [Fact]
    public void PancakeButtonIsIgnoredInTheTutorialAndWhileAWindowIsOpen()
    {
        Game.Start();
        // A first run without the save is in the tutorial, where the tap is expected to change
        // neither the state nor the icon.
        Game.Do("wait 4", "tap PancakeButton", "wait 1");
        Assert.Equal(StateManager.GameState.TUTORIAL, State());
        Assert.Contains("PancakeButtonIcon: [PancakeIcon]", Game.Do("show"));

        // OpenShop starts a new run with the save, so the shop window is open over the menu when
        // the pancake is tapped.
        OpenShop(0);
        Game.Do("tap PancakeButton", "wait 1");
        Assert.Contains("PancakeButtonIcon: [CloseIcon]", Game.Do("show"));
        // Closing the window first is what lets the next pancake tap close the menu, which
        // windowOpen false then confirms.
        Game.Do("tap CloseButton", "tap PancakeButton", "wait 1");
        Assert.Contains("PancakeButtonIcon: [PancakeIcon]", Game.Do("show"));
        Assert.False(Game.Get<MenuUI>("UIManager").windowOpen);
        Assert.False(Game.Errors());
    }

    [Fact]
    public void PauseRestartResetsTheBackgroundsAndTheBestWave()
    {
        Game.Play();
        // Two won waves move the backgrounds on, which the active SuburbsNeighboorhood3 layer
        // confirms before the restart.
        Game.WinWave();
        Game.WinWave();
        Assert.True(GameObject.Find("SuburbsNeighboorhood3").activeSelf);
        Game.Do("tap PancakeButton", "wait 0.5", "tap PauseRestart");
        Assert.Equal(StateManager.GameState.GAME_START, State());
        Assert.Equal(1f, Time.timeScale);
        // The restart also clears the best wave shown in the wave info.
        Assert.Equal(0, Game.Get<MenuUI>("UIManager").waveInfoHighestWave);
        Transform layers = GameObject.Find("Backgrounds").transform;
        // After the reset, only the children at index 13 and above are active.
        for (int i = 0; i < layers.childCount; i++) Assert.Equal(i >= 13, layers.GetChild(i).gameObject.activeSelf);
        Game.Do("wait 2");
        // Two seconds after the restart the background holder is expected back at this fixed local
        // position.
        Assert.Equal(new Vector3(834, 4121, 0), layers.localPosition);
        Assert.False(Game.Errors());
    }

    [Fact]
    public void GameOverWindowLeadsToTheShopAndBackToTheMenu()
    {
        Game.Play();
        LoseGame();
        List<string> over = Game.Do("show");
        Assert.Contains("WaveText: \"Wave 1\"", over);
        // On the Game Over window the close button shows the restart icon. Once the shop replaces
        // that window, the shop shows the plain close icon.
        Assert.Contains("CloseIcon: [RestartIcon]", over);
        List<string> shop = Game.Do("tap GameOverShop", "wait 0.5", "show");
        Assert.Contains("Header: \"Shop\"", shop);
        Assert.DoesNotContain("Header: \"Game Over\"", shop);
        Assert.Contains("CloseIcon: [CloseIcon]", shop);
        List<string> back = Game.Do("tap CloseButton", "wait 0.5", "show");
        Assert.Contains("Header: \"Game Over\"", back);
        Assert.DoesNotContain("Header: \"Shop\"", back);

        // A new StateManager instance after the second CloseButton is how the test tells that the
        // scene was reloaded and not just left.
        StateManager before = StateManager.instance;
        List<string> menu = Game.Do("tap CloseButton", "wait 0.5", "show");
        Assert.NotSame(before, StateManager.instance);
        Assert.Equal(StateManager.GameState.GAME_START, State());
        Assert.DoesNotContain(menu, line => line.StartsWith("Header:"));
        Assert.False(Game.Errors());
    }

    [Fact]
    public void GameOverRestartAndHomeReloadTheScene()
    {
        // Each button gets its own fresh run and lost game, since the reload ends the one before.
        foreach (string button in new[] { "GameOverRestart", "GameOverHome" })
        {
            Game.Play();
            LoseGame();
            StateManager before = StateManager.instance;
            List<string> menu = Game.Do("tap " + button, "wait 0.5", "show");
            Assert.NotSame(before, StateManager.instance);
            Assert.Equal(StateManager.GameState.GAME_START, State());
            Assert.Equal(1f, Time.timeScale);
            Assert.DoesNotContain(menu, line => line.StartsWith("Header:"));
            Assert.False(Game.Errors());
        }
    }

    [Fact]
    public void ShopShowsTheOptionsAndBuysALevel()
    {
        List<string> shop = OpenShop(30);
        Assert.Contains("Header: \"Shop\"", shop);
        Assert.Contains("HeaderText: \"30 Notes\"", shop);
        Assert.Contains("State: \"x1 0/2\"", shop);
        Assert.Contains("State: \"None 0/2\"", shop);
        Assert.Contains("State: \"Six 0/2\"", shop);
        // The costs are listed in row order: credits, shields, then charge.
        Assert.Equal(new[] { "Cost: \"10\"", "Cost: \"15\"", "Cost: \"10\"" }, shop.FindAll(line => line.StartsWith("Cost:")));

        // Taps the first matching row, the credits upgrade. 30 Notes minus its cost of 10 leaves
        // 20. The row moves from x1 0/2 to x2 1/2, its next cost is 25, and the saved multiplier
        // is 2.
        List<string> bought = Game.Do("tap UpgradeRow(Clone)", "wait 0.1", "show");
        Assert.Contains("HeaderText: \"20 Notes\"", bought);
        Assert.Contains("State: \"x2 1/2\"", bought);
        Assert.Contains("Cost: \"25\"", bought);
        Assert.Equal(2f, PlayerPrefs.GetFloat("shopUpgradeCredits"));
        Assert.Equal(20, PlayerPrefs.GetInt("Credits"));
        Assert.False(Game.Errors());
    }

    [Fact]
    public void UpgradeRowsRecoverTheSavedLevelStopAtMaxAndNeedTheNotes()
    {
        Game.Start(played: true);
        // These saved levels are read when the shop builds its rows, so they are written before
        // the title wait.
        PlayerPrefs.SetFloat("shopUpgradeCredits", 2);
        PlayerPrefs.SetFloat("shopUpgradeShields", 7);
        PlayerPrefs.SetFloat("shopUpgradeCharge", 5);
        PlayerPrefs.SetInt("Credits", 30);
        List<string> shop = Game.Do("wait 4", "tap PancakeButton", "wait 0.5", "tap ShopButton", "wait 0.5", "show");
        Assert.Contains("State: \"x2 1/2\"", shop);
        Assert.Contains("State: \"None 0/2\"", shop);
        // A shields value of 7 is shown as None 0/2 and saved back as 0.
        Assert.Equal(0f, PlayerPrefs.GetFloat("shopUpgradeShields"));
        Assert.Contains("State: \"Five 1/2\"", shop);
        Assert.Equal(new[] { "Cost: \"25\"", "Cost: \"15\"", "Cost: \"30\"" }, shop.FindAll(line => line.StartsWith("Cost:")));

        // The number after the name picks the nth matching row counting from 1, as the changes to
        // Charge (3) here and Credits (1) below show. Charge goes from Five to Four at a cost of
        // 30, leaving 0 Notes.
        List<string> top = Game.Do("tap UpgradeRow(Clone) 3", "wait 0.1", "show");
        Assert.Contains("State: \"Four 2/2\"", top);
        Assert.Contains("Cost: \"Max\"", top);
        Assert.Equal(4f, PlayerPrefs.GetFloat("shopUpgradeCharge"));
        Assert.Equal(0, PlayerPrefs.GetInt("Credits"));

        // With 0 Notes, the credits row costing 25 is expected to change neither its level nor the
        // balance.
        List<string> poor = Game.Do("tap UpgradeRow(Clone) 1", "wait 0.1", "show");
        Assert.Contains("State: \"x2 1/2\"", poor);
        Assert.Equal(2f, PlayerPrefs.GetFloat("shopUpgradeCredits"));
        Assert.Equal(0, PlayerPrefs.GetInt("Credits"));
        // Even with 100 Notes, a row at Max takes nothing.
        PlayerPrefs.SetInt("Credits", 100);
        Assert.Contains("State: \"Four 2/2\"", Game.Do("tap UpgradeRow(Clone) 3", "wait 0.1", "show"));
        Assert.Equal(100, PlayerPrefs.GetInt("Credits"));
        Assert.False(Game.Errors());
    }

    /// <summary>
    /// Compares both anchor parts to four decimal places, enough for the divisions by size below.
    /// </summary>
    static void Near(float x, float y, Vector2 anchor)
    {
        Assert.Equal(x, anchor.x, 4);
        Assert.Equal(y, anchor.y, 4);
    }

    [Fact]
    public void ShopRowsAreAnchoredAsTheSizesAddUp()
    {
        OpenShop(0);
        Transform shop = GameObject.Find("Shop(Clone)").transform;
        // Notes header 0.1, three upgrades 0.2, a gap 0.02 after each row but the last, then 0.05.
        float size = 0.1f + 3 * 0.2f + 3 * 0.02f + 0.05f;
        // size is 0.1 + 0.6 + 0.06 + 0.05 = 0.81, so the panel's bottom anchor sits at 1 - 0.81 =
        // 0.19.
        Near(0, 1 - size, shop.GetComponent<RectTransform>().anchorMin);
        float[] heights = { 0.1f, 0.2f, 0.2f, 0.2f };
        float y = 1;
        // Four children: the Notes header and the three upgrade rows.
        Assert.Equal(heights.Length, shop.childCount);
        for (int i = 0; i < heights.Length; i++)
        {
            RectTransform row = shop.GetChild(i).GetComponent<RectTransform>();
            Near(1, y, row.anchorMax);
            // Heights are shares of size. The header runs from 1 down to 1 - 0.1 / 0.81, about
            // 0.877, and a gap of 0.02 / 0.81, about 0.025, follows.
            y -= heights[i] / size;
            Near(0, y, row.anchorMin);
            y -= 0.02f / size;
        }
        // The last row's bottom is at 0.05 / 0.81, about 0.062, which leaves the trailing 0.05
        // below it. The gap the loop subtracts after that row is not checked.
        Assert.Equal(0.05f / size, shop.GetChild(3).GetComponent<RectTransform>().anchorMin.y, 4);
        Assert.False(Game.Errors());
    }

    [Fact]
    public void BalanceToolAppliesValidValuesAndHides()
    {
        Game.Play();
        Text status = Game.Get<Text>("Status");
        ProjectileManager projectiles = Game.Get<ProjectileManager>("SpawnManager");
        // Straight 60 + arc 40 and random 50 + triad 50 each make exactly 100 for their group.
        // Adjacent is left at 0.
        Game.Do("type Speed 6", "type Frequency 0.8", "slide StraightSlider 60", "slide ArcSlider 40",
            "slide RandomSlider 50", "slide TriadSlider 50", "tap BalanceRestart");
        Assert.Equal("Valid Input!", status.text);
        // Once the input is valid the tool hides, and GameObject.Find no longer finds it.
        Assert.Null(GameObject.Find("BalanceTool"));
        Assert.Equal(6f, projectiles.Speed);
        Assert.Equal(0.8f, projectiles.Frequency);
        Assert.Equal(new[] { 60f, 40f, 50f, 50f, 0f },
            new[] { projectiles.StraightChance, projectiles.ArcChance, projectiles.RandomChance, projectiles.TriadChance, projectiles.AdjacentChance });
        Game.Do("wait 2");
        // The null check drops entries that compare equal to null, so a spawned good projectile
        // that is still alive must be in the list after two seconds at the new frequency.
        Assert.NotEmpty(projectiles.goodProjectileNum.FindAll(p => p != null));
        Assert.False(Game.Errors());
    }

    [Fact]
    public void BalanceToolRefusesChancesOverAHundredInEitherGroup()
    {
        Game.Play();
        Text status = Game.Get<Text>("Status");
        ProjectileManager projectiles = Game.Get<ProjectileManager>("SpawnManager");
        // Straight 60 + arc 41 is 101, over a hundred in the movement group.
        Game.Do("type Speed 9", "slide StraightSlider 60", "slide ArcSlider 41", "tap BalanceRestart");
        Assert.Equal("Invalid Input", status.text);
        // The movement group is fixed at 100, but random 50 + adjacent 51 puts the pattern group
        // over a hundred.
        Game.Do("slide ArcSlider 40", "slide RandomSlider 50", "slide AdjacentSlider 51", "tap BalanceRestart");
        Assert.Equal("Invalid Input", status.text);
        Assert.NotNull(GameObject.Find("BalanceTool"));
        // Refused input applies nothing, not even the valid speed of 9, so the speed stays at its
        // start value of 4.
        Assert.Equal(4f, projectiles.Speed);
        Game.Do("slide AdjacentSlider 50", "tap BalanceRestart");
        Assert.Equal("Valid Input!", status.text);
        Assert.Equal(9f, projectiles.Speed);
        Assert.False(Game.Errors());
    }

    [Fact]
    public void BalanceSlidersShowTheirValuesAndTuneTheNextWave()
    {
        Game.Play();
        // The step sliders change what the next wave adds: speed by +1 and spawn time by -0.05.
        List<string> tuned = Game.Do("slide SpeedSlider 7", "slide SpeedStepSlider 1", "slide SpawnTimeSlider 2",
            "slide SpawnTimeStepSlider -0.05", "slide TriadSlider 30", "wait 0.1", "show");
        Assert.Contains("SpeedSliderLabel: \"Speed: 7\"", tuned);
        Assert.Contains("SpeedStepSliderLabel: \"Speed step: 1\"", tuned);
        Assert.Contains("SpawnTimeSliderLabel: \"Spawn time: 2\"", tuned);
        Assert.Contains("SpawnTimeStepSliderLabel: \"Spawn time step: -0.05\"", tuned);
        // The triad slider shows its value in a Value text and not in a named label.
        Assert.Contains("Value: \"30\"", tuned);
        ProjectileManager projectiles = Game.Get<ProjectileManager>("SpawnManager");
        Assert.Equal(7f, projectiles.Speed);
        Game.WinWave();
        // After the won wave, speed is 7 + 1 = 8 and frequency is 2 - 0.05 = 1.95.
        Assert.Equal(8f, projectiles.Speed);
        Assert.Equal(1.95f, projectiles.Frequency, 3);
        Assert.False(Game.Errors());
    }
}
