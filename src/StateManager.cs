/*
 * Runs the game's state machine. Update sends each frame to the handler for the current GameState,
 * and handlers move the game on by assigning currentState. GAME_START waits for gameStart, then
 * GAME_PLAY spawns projectiles after the intro animation. Full shields lead to LEVEL_WON, which
 * levels up and either returns to play or, past level 11, ends the run through RETREAT. Losses
 * pass through LEVEL_LOST to GAME_OVER, which awards credits, resets the level and stops time in
 * GAME_PAUSE. Every fourth game over or retreat triggers an interstitial at the next game start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StateManager : MonoBehaviour {
    public static StateManager instance;

    public LevelProgression levelProgression;
    public ShieldController shieldController;
    public ProjectileManager projectileManager;
    /// <summary>
    /// Start replaces the inspector value with TUTORIAL or GAME_START.
    /// </summary>
    public GameState currentState = GameState.GAME_START;
    public LifeCounter lifeCounter;
    public GoogleAdTester adScript;
    public TutorialManager tutorial;
    public CharacterAnimations characterAnimations;
    public WinAnimations winAnim;
    public MenuUI menuUI;
    public ActivateAnim sonicBoom;
    public ScreenShake screenShake;

    public GameObject adMenu;
    public GameObject gameOverMenu;
    public GameObject loseZap;
    public GameObject fullShield;
    public GameObject centerObject = null;
    /// <summary>
    /// Coins picked up this run. It is cleared on every GAME_START frame and added to Credits on
    /// game over.
    /// </summary>
    public int grabCoin = 0;
    
    /// <summary>
    /// GameStart shows an interstitial when deathCount has reached this value, then sets the count
    /// back to 0.
    /// </summary>
    private const int NUM_DEATHS_FOR_AD = 4;
    private int deathCount;
    private bool tutorialStarted;
    /// <summary>
    /// GameOver and Retreat set this true. GamePause resumes play only when it is false or after
    /// GainLifeFromAd sets adWatched.
    /// </summary>
    public bool adAvailable;
    private bool adWatched;
    /// <summary>
    /// While true, PlayTutorial and GameStart set BackgroundController.start. Tutorial setup and
    /// the post-level background step wait for it to turn false.
    /// </summary>
    public bool backgroundMovement;
    /// <summary>
    /// Starts true, so the first level makes no background adjustment. LevelProgression.LevelUp
    /// clears it, and GamePlay sets it again after one UpdateBackgroundHolder call.
    /// </summary>
    public bool backgroundAdjusted = true;
    public bool gameStart;
    public bool gameStartAble = true;
    /// <summary>
    /// Seconds LevelLost lets the death animation play before moving to GAME_OVER.
    /// </summary>
    private const float MAX_TIME = 1.97f;
    private float timer;


    public GameState CurrentState {
        get { return currentState; }
        set { currentState = value; }
    }

    public enum GameState {
        GAME_START,
        GAME_PLAY,
        GAME_PAUSE,
        LEVEL_WON,
        LEVEL_LOST,
        GAME_OVER,
        RETREAT,
        TUTORIAL,
    }

    public void Awake () {
        instance = this;
        // Takes the ScreenShake from the scene object named Character, replacing any inspector
        // reference.
        screenShake = GameObject.Find("Character").GetComponent<ScreenShake>();
    }

    private void Start () {
        deathCount = 0;
        adAvailable = true;
        tutorialStarted = false;
        adWatched = false;
        timer = 0;
        //start tutorial if its their first time, otherwise start the game regularly
        if (tutorial.CheckFirstPlay()) {
            // A first play starts in the tutorial. Otherwise the tutorial is switched off and the
            // normal start state is used.
            currentState = GameState.TUTORIAL;
        } else {
            TurnTutorialOff();
            
            currentState = GameState.GAME_START;
        }
    }

    private void Update () {
        UpdateGameStates();
    }

    //state machine
    private void UpdateGameStates () {
        // States without a case do nothing. Each handler runs every frame while its state holds,
        // so one-off work is guarded by flags or by a state change.
        switch (currentState) {
            //regular game behavior
            case GameState.GAME_START:
                GameStart();
                break;
            case GameState.GAME_PLAY:
                GamePlay();
                break;
            case GameState.GAME_PAUSE:
                GamePause();
                break;
            //win and lose cases
            case GameState.LEVEL_WON:
                LevelWon();
                break;
            case GameState.LEVEL_LOST:
                LevelLost();
                break;
            case GameState.GAME_OVER:
                GameOver();
                break;
            case GameState.RETREAT:
                Retreat();
                break;
            //tutorial case
            case GameState.TUTORIAL:
                PlayTutorial();
                break;
        }
    }

    private void PlayTutorial() {

        // While the background is still moving, BackgroundController is told to start. The
        // tutorial setup below waits until backgroundMovement is false.
        if(gameStart && backgroundMovement) {
            BackgroundController.instance.start = true;
        }

        //show the next button once the screen is clear
        if (projectileManager.isClear() && tutorial.ToShowNext()) {
            tutorial.ShowNextButton();
        }

        // tutorialStarted makes the setup run once. Until it does, the center object and the
        // shield children are hidden on every frame.
        if (!tutorialStarted) {
            //set things to null on start so they don't linger from the previous game in case we start before title screen
            centerObject.SetActive(false);
            for (int i = 0; i < fullShield.transform.childCount; i++) {
                fullShield.transform.GetChild(i).gameObject.SetActive(false);
            }

            //wait for the background to stop moving before starting the tutorial
            if (!backgroundMovement) {

                tutorialStarted = true;
                shieldController.ResetShields();
                projectileManager.ClearProjectiles();
                // The tutorial starts at the saved difficulty from GlobalControl. It is set before
                // InitializeCurrentLevel so that speed, frequency and mix match that level.
                levelProgression.CurrentLevel = GlobalControl.Instance.CurrentDifficulty;
                levelProgression.InitializeCurrentLevel();

                tutorial.StartTutorial();
                characterAnimations.PlayBassDropAnimation();

                //make things visible again when the tutorial starts
                centerObject.SetActive(true);
                for (int i = 0; i < fullShield.transform.childCount; i++) {
                    fullShield.transform.GetChild(i).gameObject.SetActive(true);
                }

                //sometimes control doesn't live over the two scenes so re-enable the controls in the scene now
                UserControls.instance.TurnControlsScriptOn();
            }
            
        }
    }

    private void GameStart () {
        //set things to null on the transition in case we transition without a start
        grabCoin = 0;
        centerObject.SetActive(false);
        for (int i = 0; i < fullShield.transform.childCount; i++) {
            fullShield.transform.GetChild(i).gameObject.SetActive(false);
        }
        
        //tutorial check for inplementing new features every other game
        GlobalControl.Instance.tutorialActive = false;

        //interstitial check for ads every 4 deaths
        if (deathCount >= NUM_DEATHS_FOR_AD) {
            // Reached after four or more GameOver or Retreat calls. Resetting deathCount stops the
            // ad from showing again on the next frame.
            adScript.ShowInterstitial();
            deathCount = 0;            
        }

        //set the shields and wait for player to start the game
        shieldController.ResetShields();

        //once they actually start the game
        if (gameStart) {
            

            if (backgroundMovement) {
                BackgroundController.instance.start = true;
            }
            
            // Setup only proceeds while BackgroundController.start is false, which the line above
            // prevents while backgroundMovement is true. It runs once, because the state then
            // changes to GAME_PLAY.
            if (!BackgroundController.instance.start) {

                //increase speed and freq to get to the next level however far into the game they are currently
                for (int unitsToLevel = LevelProgression.instance.currLevel / 4, i = 0; i < unitsToLevel; i++) {
                    Debug.Log("Increasing Speed and Freq!");
                    LevelProgression.instance.START_SPEED += LevelProgression.instance.SPEED_INC;
                    LevelProgression.instance.START_FREQ += LevelProgression.instance.FREQ_CHANGE;
                }

                //update the progression bar with the current level they are already in
                menuUI.ShowWaveInfo();

                projectileManager.ClearProjectiles();
                levelProgression.InitializeCurrentLevel();
                shieldController.ResetShields();
                characterAnimations.PlayBassDropAnimation();

                //make things visible again when the game starts
                centerObject.SetActive(true);
                for (int i = 0; i < fullShield.transform.childCount; i++) {
                    fullShield.transform.GetChild(i).gameObject.SetActive(true);
                }

                UserControls.instance.TurnControlsScriptOn();

                //activate game play state
                currentState = GameState.GAME_PLAY;
            }
        }
    }
    //this is when the player is actually playing the game without any lose or win conditions activated
    private void GamePlay () {

        // GameStart clears tutorialActive every frame, so this only returns to the tutorial if the
        // flag is set again during play.
        if(GlobalControl.Instance.tutorialActive) {

            currentState = GameState.TUTORIAL;
            tutorial.Pause(false);

        } else {

            // Undoes the zero time scale left by GamePause, GameOver or Retreat.
            Time.timeScale = 1;

            //spawn projectiles if the intro animation has completed
            if (characterAnimations.AnimationCompletion("BassDropAnim1") && characterAnimations.AnimationCompletion("BassDropAnim2") && characterAnimations.AnimationCompletion("BassDropAnim3")) 
            {
                // Runs one background step per level-up. LevelUp clears backgroundAdjusted, and
                // the step waits until the background has stopped moving.
                if (!backgroundMovement && !backgroundAdjusted) {
                    levelProgression.UpdateBackgroundHolder();
                    backgroundAdjusted = true;
                }
                projectileManager.SpawnProjectiles();
            } 
            //if the intro animation isn't complete, clear the projectiles and wait
            else {
                // Keeps the field empty while any of the three intro clips is still playing.
                projectileManager.ClearProjectiles();
            }

            //check win and lose conditions
            if (shieldController.CheckFull()) {
                currentState = GameState.LEVEL_WON;
            }
        }
    }

    //for when the ad shows or shows up for beta tests could also be used for level switch
    private void GamePause () {
        // Stops all time-scaled motion until ContinueGame leads back to GamePlay, which sets the
        // scale back to 1.
        Time.timeScale = 0;

        //if the tutorial isn't completed then pause that as well
        if (tutorial.CheckFirstPlay()) {
            tutorial.Pause(true);
        }

        //if no ad is available or the ad has been watched go back to game play at current state
        if (!adAvailable || adWatched) {
            // Clearing adWatched first means the next pause waits for a new ad.
            adWatched = false;
            ContinueGame();
        }
    }
    //code for when the player wins the level, aka gets a full meter on the heart
    private void LevelWon () {
        
        //activate the win animation, kill the projectiles
        if (characterAnimations.AnimationCompletion("BassDropAnim1") && characterAnimations.AnimationCompletion("BassDropAnim2") && characterAnimations.AnimationCompletion("BassDropAnim3")) 
        {
            // Restarts the intro animation and the win effect. It runs again each time all three
            // clips have completed, so the animation keeps looping until the sonic boom appears.
            characterAnimations.PlayBassDropAnimation();
            winAnim.ActivateWinAnim();
            projectileManager.ClearProjectiles();
        }

        //checking if the sonic beam goes off, which happens towards the end of the animation
        if(sonicBoom.anim.gameObject.activeSelf) {
            // The sonic boom object becoming active is the cue. The state change below stops
            // LevelUp from running again on the next frame.
            levelProgression.LevelUp();
            shieldController.ResetShields();
            menuUI.ShowWaveInfo();
            // Past level 11 the run ends through RETREAT with the screen shake zeroed.
            // ScreenShake.Shake sets its own values again the next time it starts.
            if (LevelProgression.instance.currLevel > 11)
            {
                screenShake.shakeAmount = 0f;
                screenShake.shakeDuration = 0f;
                currentState = GameState.RETREAT;                
            } else {
                currentState = GameState.GAME_PLAY;
            }
        }
    }

    //lose condition, lose a life for when the lives become less than zero the player is forced into the game over case
    private void LevelLost () {
        //if the player hasn't done a level yet the player will need to retry over and over until the get past that level
        //thus go to the tutorial class after it resets and shows them what happens when they die
        if (tutorial.CheckFirstPlay()) {
            // During a first play a death never costs a life. The tutorial resumes and shows the
            // death message.
            projectileManager.ClearProjectiles();
            currentState = GameState.TUTORIAL;
            tutorial.ShowDeadMessage();
        } else {
        // Losing a life and returning to GAME_PLAY happen in the same frame unless lives fall
        // below 0. The life is lost on the first frame only, before the death timer runs.
        if (timer == 0) {
            lifeCounter.Lives -= 1;
        }
        if (lifeCounter.Lives < 0) {

            ClearScreen();

            if(characterAnimations.ToDie) {

                characterAnimations.PlayDeathAnimation();
                loseZap.SetActive(true);

            } else {

                characterAnimations.PlayIdleAnimation();
            }
            

            //give the player a couple of sec to see the death animation then end the game
            timer += Time.deltaTime;
            if (timer >= MAX_TIME) {
                currentState = GameState.GAME_OVER;
                timer = 0f;
                characterAnimations.ToDie = true;
            }

        } else {

            currentState = GameState.GAME_PLAY;
        }
        }
    }
    //this switches the game to pause such that we can watch an ad or start the game again that deletes all the projectiles as well
    //also handles the ad logic and how many deaths we have etc
    private void GameOver () {

        // An unset float pref reads as 0, so the credit multiplier defaults to 1.
        if (PlayerPrefs.GetFloat("shopUpgradeCredits") == 0) {
            PlayerPrefs.SetFloat("shopUpgradeCredits", 1);
        }
        // Credits grow by level times multiplier plus picked-up coins, computed before
        // CurrentLevel is reset. Level 7 with multiplier 2 and 3 coins adds 17, while
        // amountOfCredits shows 14.
        PlayerPrefs.SetInt("Credits", PlayerPrefs.GetInt("Credits") + (levelProgression.CurrentLevel * (int)PlayerPrefs.GetFloat("shopUpgradeCredits")) + grabCoin);
        menuUI.amountOfCredits = levelProgression.CurrentLevel * (int)PlayerPrefs.GetFloat("shopUpgradeCredits");
        menuUI.OpenWindow("Game Over");

        Time.timeScale = 0;
        //reset the shields and the level player is at
        lifeCounter.Lives = PlayerPrefs.GetInt("shopUpgradeShields");
        // The Fail event is sent before the level resets, so it reports the level the player
        // reached.
        GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Fail, "Level", levelProgression.CurrentLevel);
        
        levelProgression.CurrentLevel = 0;
        Debug.Log("Coins gained: " + grabCoin);
        //start ad logic for each gameOver... increment the dealth count
        deathCount++;

        //enable the interstitial and switch the state to GAME_PAUSE
        adAvailable = true;
        // Time stays at 0 here, and GamePause decides from adAvailable and adWatched when to
        // continue.
        currentState = GameState.GAME_PAUSE;
    }

    /// <summary>
    /// Performs the same reset as GameOver but opens the Retreat window and adds no credits.
    /// </summary>
    private void Retreat () {
        Debug.Log("Retreat Called");
        menuUI.OpenWindow("Retreat");

        Time.timeScale = 0;
        //reset the shields and the level player is at
        lifeCounter.Lives = PlayerPrefs.GetInt("shopUpgradeShields");
        GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Complete, "Level", levelProgression.CurrentLevel);

        levelProgression.CurrentLevel = 0;
        Debug.Log("Coins gained: " + grabCoin);
        //start ad logic for each gameOver... increment the dealth count
        deathCount++;

        //enable the interstitial and switch the state to GAME_PAUSE
        adAvailable = true;
        currentState = GameState.GAME_PAUSE;
    }



    //special case where we want to turn off the tutorial
    public void TurnTutorialOff() {
        tutorial.TurnOff();
    }

    /// <summary>
    /// Also sets adWatched, which lets a waiting GamePause continue the game.
    /// </summary>
    public void GainLifeFromAd() {
        lifeCounter.Lives += 1;
        adWatched = true;
    }
    //activates the game play state and takes care of the last loss state
    public void ContinueGame() {
        // Sets GAME_PLAY with an empty field. GamePlay then sets the time scale back to 1.
        projectileManager.ClearProjectiles();
        currentState = GameState.GAME_PLAY;
    }

    //passes the shield spawn projectile from the manager
    public void ShieldProjectile() {
        projectileManager.SpawnShield();
    }

    //passes the clear spawn projectile
    public void SpawnScreenClear() {
        projectileManager.SpawnScreenClear();
    }

    //passes the freeze spawn projectile
    public void SpawnFreeze() {
        projectileManager.SpawnFreeze();
    }

    //asks if we can spawn tutorial projectiles
    public void TutorialSpawning(bool speedArrow) {
        projectileManager.TutorialSpawning(speedArrow);
    }

    //tutorial shop logic
    public void TutorialShop() {
        // Overwrites the saved credit balance with 5 instead of adding to it.
        PlayerPrefs.SetInt("Credits", 5);
        menuUI.OpenWindow("Shop");
    }

    //clear all projectiles off screen and reset the shields
    public void ClearScreen() {
        projectileManager.ClearProjectiles();
        shieldController.ResetShields();
    }
}
