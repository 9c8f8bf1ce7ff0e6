using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GameAnalyticsSDK;

public class TutorialManager : MonoBehaviour {
    public enum Tutorial { Start_Game, Bad, Good, Shield_Powerup, Screen_clear_Powerup, Slow_Powerup, Combo, Shop, Shop2, After_Dead1, After_Dead2, After_Dead3, No_Next};
    private const float POSTPONE = 4f;
    private int tutorialTracker;

    public GameObject tutorial;
    public Image regularLeft;
    public Image regularRight;
    public GameObject hand;
    public Image speech_bubble;
    public Text regControlsText;
    public Text blockBadText;
    public Text getGoodText;
    public Text ShieldPowerupText;
    public Text ClearScreenPowerupText;
    public Text SlowPowerupText;
    public Text deadMessage;
    public Text comboText;
    public Text comboNotFullText;
    public Text Shop;
    public Text fullRing;
    public GameObject buttonHost;
    public Button startButton;
    public Button nextButton;
    public GameObject spawn_manager;


    // In tutorial bool
    private bool tutorialActive;
    public bool TutorialActive { get { return tutorialActive; } set { tutorialActive = value; } }

    // Game Objects
    public ShieldController shieldController;
    public StateManager stateManager;
    public ComboManager comboManager;
    public ActivateAnim innerShieldIndicator;
    public LifeCounter lifeCounter;
    public ProjectileManager projectileManager;

    // HasPlayed
    private int hasPlayed;

    // Next button
    private Tutorial next;

    private void Awake()
    {
        projectileManager = spawn_manager.GetComponent<ProjectileManager>();
        hasPlayed = PlayerPrefs.GetInt("HasPlayed");

        next = Tutorial.No_Next;
        buttonHost.SetActive(false);
        nextButton.gameObject.SetActive(false);
        startButton.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // If player's first time AND combo is full, clear the screen
        if (CheckFirstPlay() && comboManager.isComboFull())
        {
            stateManager.ClearScreen();
        }
    }

    public void Pause(bool paused)
    {
        tutorial.SetActive(!paused);
    }

    public void StartTutorial()
    {
        tutorial.SetActive(true);

        RegularControls();
    }

    public void NextClicked()
    {
        switch (next)
        {
            case Tutorial.Bad:
                // Set next state
                next = Tutorial.Good;

                // Advance to next state
                IntroduceBad();
                break;
            case Tutorial.Good:
                // Set next state
                next = Tutorial.Combo;

                // Advance to next state
                IntroduceGood();
                break;
            case Tutorial.Combo:
                // Set next state
                next = Tutorial.Shield_Powerup;

                // Advance to next state
                Combo();
                break;
            case Tutorial.Shield_Powerup:
                tutorialTracker++;

                // Set next state
                next = Tutorial.Screen_clear_Powerup;

                // Advance to next state
                IntroduceShieldPowerup();
                break;
            case Tutorial.Screen_clear_Powerup:
                // Set next state
                next = Tutorial.Slow_Powerup;

                // Advance to next state
                IntroduceClearScreenPowerup();
                break;
            case Tutorial.Slow_Powerup:
                tutorialTracker++;

                // Set next state
                next = Tutorial.Start_Game;

                // Advance to next state
                IntroduceSlowDownPowerup();
                break;
            case Tutorial.Start_Game:
                // Set next state
                next = Tutorial.No_Next;

                // Advance to next state
                ShowStartButton();

                // Destroy all projectiles after showing bad
                foreach (GameObject proj in projectileManager.badProjectileNum)
                {
                    GameObject.Destroy(proj);
                }
                break;

            case Tutorial.After_Dead1:
                next = Tutorial.Good;
                AfterDead();
                break;
        }
    }

    public bool ToShowNext()
    {
        if (next != Tutorial.No_Next)
        {
            return true;
        }

        return false;
    }

    public void StartGame()
    {
        // Update GameState to 1 (Start)
        stateManager.CurrentState = StateManager.GameState.GAME_START;

        PlayerPrefs.SetInt("HasPlayed", 1);
        hasPlayed = PlayerPrefs.GetInt("HasPlayed");

        // Spawn Buttons again
        buttonHost.SetActive(true);
        startButton.gameObject.SetActive(false);

        // Hide watches
        fullRing.enabled = false;
        speech_bubble.enabled = false;

        // Turn tutorial off
        stateManager.TurnTutorialOff();
    }

    public void ShowDeadMessage()
    {
        // Show Next button
        ShowNextButton();

        // Turn off other text
        blockBadText.enabled = false;
        ClearScreenPowerupText.enabled = false;
        SlowPowerupText.enabled = false;

        // Show dead text
        deadMessage.enabled = true;
        lifeCounter.Lives++;

        // Make next appropriate
        if (tutorialTracker == 0) {
            next = Tutorial.After_Dead1;
        }
        if (tutorialTracker == 1) {
            next = Tutorial.Screen_clear_Powerup;
        }
        if (tutorialTracker >= 2) {
            next = Tutorial.Slow_Powerup;
        }
        
    }

    public bool CheckFirstPlay()
    {
        if (hasPlayed == 0)
        {
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "Level", 1);
            return true;
        }

        return false;
    }

    // Toggle next button
    public void ShowNextButton()
    {
        buttonHost.SetActive(true);
        nextButton.gameObject.SetActive(true);
    }

    // First phase of tutorial (introduce to regular controls)
    void RegularControls() 
    {
        // Initialize to True
        regularLeft.enabled = true;
        regularRight.enabled = true;
        speech_bubble.enabled = true;
        hand.gameObject.SetActive(true);
        speech_bubble.gameObject.SetActive(true);
        regControlsText.enabled = true;

        // Waits before allowing another game state
        StartCoroutine(ShowNextDelayed());
    }

    // Coroutine to have slight delay on showing the next arrow
    private IEnumerator ShowNextDelayed()
    {
        yield return new WaitForSeconds(POSTPONE);
        
        // Show the next button
        ShowNextButton();

        // Set next state
        next = Tutorial.Bad;
    }

    // Second phase of tutorial (introduce to Bad)
    void IntroduceBad() 
    {
        // Disable start button presses
        buttonHost.SetActive(false);
        nextButton.gameObject.SetActive(false);

        regularLeft.enabled = false;
        regularRight.enabled = false;
        hand.gameObject.SetActive(false);
        regControlsText.enabled = false;
        regControlsText.enabled = false;

        blockBadText.enabled = true;

        // Spawn Bad
        stateManager.TutorialSpawning(true);
    }

    // Third phase of tutorial (introduce to Good)
    void IntroduceGood() 
    {
        // Disable start button presses
        buttonHost.SetActive(false);
        nextButton.gameObject.SetActive(false);
        
        // Hide Bad text
        blockBadText.enabled = false;

        // Show Good text
        getGoodText.enabled = true;

        // Spawn Good with Mouse Controls
        stateManager.TutorialSpawning(false);
    }

    // Activate powerup tutorial
    void IntroduceShieldPowerup(){
        // enable shields
        shieldController.ResetShields();
        
        // Disable start button presses
        buttonHost.SetActive(false);
        nextButton.gameObject.SetActive(false);

        // Turn off forced indicator
        comboNotFullText.enabled = false;

        // Turn on shield powerup indicator
        ShieldPowerupText.enabled = true;

        // Prevent player from getting a free shield
        NoShield();
        Debug.Log("NoShield Function");

        // Spawn shield powerup
        stateManager.ShieldProjectile();
    }

    void IntroduceClearScreenPowerup(){
        // Turn off dead message
        deadMessage.enabled = false;

        // Remove shield
        NoShield();
        
        // Disable start button presses
        buttonHost.SetActive(false);
        nextButton.gameObject.SetActive(false);

        // Turn off shield powerup indicator
        ShieldPowerupText.enabled = false;

        // Allow for generation again
        stateManager.TutorialSpawning(true);
        stateManager.Invoke("SpawnScreenClear", 1.0f);
        Invoke("TurnButtonBackOn", 7f);

        // Activate clear screen powerup tutorial
        ClearScreenPowerupText.enabled = true;
    }

    private void TurnButtonBackOn() {
        buttonHost.SetActive(true);
        nextButton.gameObject.SetActive(true);
    }

    // Activate powerup tutorial
    void IntroduceSlowDownPowerup(){

        // Destroy previous bad before spawn Freeze
        foreach (GameObject proj in projectileManager.badProjectileNum)
        {
            GameObject.Destroy(proj);
        }

        // Deactivate shield powerup indicator
        ShieldPowerupText.enabled = false;

        // Remove shield
        NoShield();

        // Turn off dead message
        deadMessage.enabled = false;
        
        // Disable start button presses
        buttonHost.SetActive(false);
        nextButton.gameObject.SetActive(false);

        // Deactivate clear screen powerup indicator
        ClearScreenPowerupText.enabled = false;

        // Allow for generation again
        stateManager.TutorialSpawning(true);
        stateManager.Invoke("SpawnFreeze", 1.0f);
        Invoke("TurnButtonBackOn", 7f);

        // Activate Slow powerup tutorial
        SlowPowerupText.enabled = true;
    }

    // Fourth phase of tutorial (introduce combo)
    void IntroduceComboFull() 
    {
        // Disable start button presses
        buttonHost.SetActive(false);
        nextButton.gameObject.SetActive(false);
        
        // Hide Good text
        getGoodText.enabled = false;
        comboNotFullText.enabled = false;
        Shop.enabled = false;

        // Show Combo text
        comboText.enabled = true;
    }

    void IntroduceComboNotFull() 
    {
        // Disable start button presses
        buttonHost.SetActive(false);
        nextButton.gameObject.SetActive(false);
        
        // Hide Good text
        getGoodText.enabled = false;

        // Show Combo text
        comboNotFullText.enabled = true;

        // Spawn Good with Mouse Controls
        stateManager.TutorialSpawning(false);
    }

    // Sixth and final phase of tutorial (Just press start button)
    void ShowStartButton()
    {
        // Turn off extra text
        nextButton.gameObject.SetActive(false);
        comboText.enabled = false;
        comboNotFullText.enabled = false;
        Shop.enabled = false;
        getGoodText.enabled = false;
        SlowPowerupText.enabled = false;

        // Much Cleaner
        buttonHost.SetActive(true);
        startButton.gameObject.SetActive(true);
        fullRing.enabled = true;
    }

    // Combo Tutorial after power up tutorial
    void Combo()
    {
        // enable shields
        shieldController.ResetShields();
        
        // Disable start button presses
        buttonHost.SetActive(false);
        nextButton.gameObject.SetActive(false);

        // Hide Good text
        getGoodText.enabled = false;
        comboNotFullText.enabled = true;

        // Turn on Good Only
        stateManager.TutorialSpawning(false);
    }

    // Fifth phase of tutorial (introduce shop and health [shield]])
    void IntroduceShop2() 
    {
        // Controls
        nextButton.gameObject.SetActive(false);
        
        // Show Shop text
        comboNotFullText.enabled = false;
        Shop.enabled = true;

        // Start shop tutorial
        stateManager.TutorialShop();
    }

    // Dead tutorial
    void AfterDead()
    {
        // DEAD
        deadMessage.enabled = false;

        IntroduceBad();
    }

    public void TurnOff()
    {
        tutorial.gameObject.SetActive(false);
    }

    public void NoShield() 
    {
        comboManager.hasShield = false;
        comboManager.ClearCombo();
        innerShieldIndicator.TurnOffAnim();
    }
}
