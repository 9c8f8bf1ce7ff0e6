/*
 * Controls difficulty from level to level. LevelUp advances the counter and pushes new speed,
 * spawn frequency and projectile-type chances into the ProjectileManager, then changes the music
 * and background layers held by BackgroundController. InitializeCurrentLevel rebuilds speed and
 * frequency from scratch for any level, so a game can start at a non-zero level. StateManager
 * calls these in a fixed order: InitializeCurrentLevel at game or tutorial start, LevelUp when a
 * level is won, and UpdateBackgroundHolder once the background stops moving after a level-up. The
 * static instance lets other scripts read currLevel and raise START_SPEED and START_FREQ.
 */
using UnityEngine;

public class LevelProgression : MonoBehaviour {
    /// <summary>
    /// Assigned in Awake, so it is still null for any script that reads it before this object has
    /// awoken.
    /// </summary>
    public static LevelProgression instance;
    /// <summary>
    /// UpdateSpeedAndFreq stops adding increments once currLevel reaches this value, so speed and
    /// frequency stay the same from level 45 on.
    /// </summary>
    private const int MAX_NUM_LEVELS = 45;
    /// <summary>
    /// Levels per block in InitializeCurrentLevel: each full block of 4 levels adds one SPEED_INC
    /// and one FREQ_CHANGE to the starting values.
    /// </summary>
    private const int NUM_SPEED_INC = 4;
    private const int NUM_FREQ_INC = 4;
    /// <summary>
    /// Level numbers that CheckLevelType accepts. ZIGZAG_LEVEL and EGYPT_ZIGZAG_LEVEL also make
    /// InitializeCurrentLevel skip the partial frequency step.
    /// </summary>
    private const int EGYPTIAN_LEVEL = 2;
    private const int ARC_LEVEL = 5;
    private const int EGYPT_ARC_LEVEL = 8;
    private const int ZIGZAG_LEVEL = 11;
    private const int EGYPT_ZIGZAG_LEVEL = 14;
    private const int ALL_PRJ_LEVEL = 17;
    /// <summary>
    /// Zero-based level index. It is the same value that CurrentLevel reads and writes.
    /// </summary>
    public int currLevel;
    public ProjectileManager projectileManager;
    public BackgroundMusic backgroundMusic;
    public CharacterAnimations characterAnimations;
    public StateManager stateManager;

    //used to initialize the speed and frequency of the first level. Staggered based on the level
    public float START_SPEED = 4f;
    /// <summary>
    /// Added to ProjectileManager.Speed on each LevelUp below MAX_NUM_LEVELS. It is also applied
    /// once per 4-level block in InitializeCurrentLevel and StateManager.GameStart.
    /// </summary>
    public float SPEED_INC = 0.5f;
    public float SPEED_DEC = -.3f;
    public float START_FREQ = 1.2f;
    /// <summary>
    /// Negative, so each step lowers Frequency. With the defaults, one step takes 1.2 to 1.195.
    /// </summary>
    public float FREQ_CHANGE = -0.005f;


    public int CurrentLevel {
        get { return currLevel; }
        set { currLevel = value; }
    }

    private void Awake () {
        // Replaces any inspector reference with the ProjectileManager on the scene object named
        // SpawnManager.
        projectileManager = GameObject.Find("SpawnManager").GetComponent<ProjectileManager>();
        backgroundMusic.PlaySuburb();
        instance = this;
    }

    /// <summary>
    /// Runs after every Awake. StateManager's tutorial setup later overwrites this value through
    /// CurrentLevel with the saved difficulty.
    /// </summary>
    private void Start () {
        //always start on first level
        currLevel = 0;
    }

    /// <summary>
    /// Called by StateManager.LevelWon once the sonic boom appears. The level is reported to
    /// GameAnalytics before the increment, so the event carries the level just completed. After
    /// that, speed, frequency, projectile mix and music are recomputed for the new level.
    /// </summary>
    public void LevelUp() {
        GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Complete, "Level", currLevel);
        currLevel++;
        UpdateSpeedAndFreq();
        UpdateProjManager();
        
        // Until the space stage is reached, picks the music for and switches on the background
        // layer at childCount - counter - 2. With 6 children and counter 2 that is child index 2.
        // UpdateBackgroundHolder later hides a higher layer and advances counter.
        if(!BackgroundController.instance.spaceActive) {
            UpdateMusic();
            BackgroundController.instance.backgroundHolder.gameObject.transform.GetChild(BackgroundController.instance.backgroundHolder.transform.childCount - BackgroundController.instance.counter - 2).gameObject.SetActive(true);
        }
        // Clearing this flag makes StateManager.GamePlay call UpdateBackgroundHolder once, after
        // the background has stopped moving.
        stateManager.backgroundAdjusted = false;
        BackgroundController.instance.switchingBG = true;
        
    }

    /// <summary>
    /// Adds one speed step and one frequency step per level-up. The check uses the already
    /// incremented level, so level 44 gets the last step.
    /// </summary>
    private void UpdateSpeedAndFreq() {
        if (currLevel < MAX_NUM_LEVELS) {
            projectileManager.Speed += SPEED_INC;
            projectileManager.Frequency += FREQ_CHANGE;
        }
    }

    //meant to check which level engages the first two style waves
    private bool CheckLevelType(int level) {
        // Returns true only for the six listed level numbers and false for every other level,
        // including every level past 17.
        switch (level) {
            case EGYPTIAN_LEVEL:
            case ARC_LEVEL:
            case EGYPT_ARC_LEVEL:
            case ZIGZAG_LEVEL:
            case EGYPT_ZIGZAG_LEVEL:
            case ALL_PRJ_LEVEL:
                return true;
            default:
                return false;
        }
    }


    /// <summary>
    /// Sets the nine projectile-type chances for CurrentLevel. Levels 0 to 19 use fixed tables that
    /// lower straight shots step by step and bring in arc, egyptian, slowdown, clear and swirly
    /// types in that order, with zigzag and jump kept at zero. Later levels draw a preset mix at
    /// random.
    /// </summary>
    private void UpdateProjManager() {
        //these are the cases for the initial levels 
        switch (CurrentLevel) {
            case 0:
                // Arguments follow the parameter order straight, shield, arc, slowDown, swirly,
                // clear, egyptian, zigzag, jump. Level 0 spawns only straight projectiles.
                SetProjectilePercentages(100f , 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f);
                break;
            case 1:
                SetProjectilePercentages(95f, 5f, 0f, 0f, 0f, 0f, 0f, 0f, 0f);
                break;
            case 2:
                SetProjectilePercentages(97f, 3f, 0f, 0f, 0f, 0f, 0f, 0f, 0f);
                break;
            case 3:
                SetProjectilePercentages(80f, 3f, 17f, 0f, 0f, 0f, 0f, 0f, 0f);
                break;
            case 4:
                SetProjectilePercentages(75f, 3f, 22f, 0f, 0f, 0f, 0f, 0f, 0f);
                break;
            case 5:
                SetProjectilePercentages(70f, 3f, 10f, 0f, 0f, 0f, 17f, 0f, 0f);
                break;
            case 6:
                SetProjectilePercentages(65f, 3f, 12f, 0f, 0f, 0f, 20f, 0f, 0f);
                break;
            case 7:
                SetProjectilePercentages(62f, 3f, 15f, 5f, 0f, 0f, 15f, 0f, 0f);
                break;
            case 8:
                SetProjectilePercentages(60f, 3f, 15f, 3f, 0f, 0f, 19f, 0f, 0f);
                break;
            //at this point we switched to a random set of numbers because there is an essentially inf number of combos from now on
            case 9:
                SetProjectilePercentages(59f, 3f, 12f, 3f, 0f, 5f, 18f, 0f, 0f);
                break;
            case 10:
                SetProjectilePercentages(55f, 3f, 15f, 3f, 0f, 3f, 21f, 0f, 0f);
                break;
            //starting at level 11
            case 11:
                SetProjectilePercentages(52f, 3f, 12f, 3f, 15f, 3f, 12f, 0f, 0f);
                break;
            case 12:
                SetProjectilePercentages(50f, 3f, 13f, 3f, 12f, 3f, 15f, 0f, 0f);
                break;
            case 13:
                SetProjectilePercentages(48f, 3f, 14f, 3f, 10f, 3f, 19f, 0f, 0f);
                break;
            //starting at level 14
            case 14:
                SetProjectilePercentages(46f, 3f, 20f, 3f, 10f, 3f, 15f, 0f, 0f);
                break;
            case 15:
                SetProjectilePercentages(45f, 3f, 16f, 3f, 12f, 3f, 18f, 0f, 0f);
                break;
            case 16:
                SetProjectilePercentages(44f, 3f, 17f, 3f, 13f, 3f, 17f, 0f, 0f);
                break;
            //starting at level 17
            case 17:
                SetProjectilePercentages(42f, 3f, 18f, 3f, 13f, 3f, 18f, 0f, 0f);
                break;
            case 18:
                SetProjectilePercentages(40f, 3f, 19f, 3f, 12f, 3f, 20f, 0f, 0f);
                break;
            case 19:
                SetProjectilePercentages(40f, 3f, 20f, 3f, 10f, 3f, 21f, 0f, 0f);
                break;
            //once the level has gotten so high start randomizing between various sets
            default:
                // A new preset is drawn on every level-up past 19, so consecutive levels may
                // repeat a mix or change it.
                switch (Random.Range(0, 7)) {
                    case 0:
                        HighSpecialsMix();
                        break;
                    case 1:
                        AllEgyptian();
                        break;
                    case 2:
                        AllArc();
                        break;
                    case 3:
                        HighZigZag();
                        break;
                    case 4:
                        EgyptianZigZag();
                        break;
                    case 5:
                        HighEgyptianMix();
                        break;
                    default:
                        StandardProjectileMix();
                        break;
                }
                break;
        }
    }

    //all the cases the set percentages with passed in values
    private void SetProjectilePercentages(float straight, float shield, float arc, float slowDown, float swirly, float clear, float egyptian, float zigzag, float jump) {
        // Each argument is copied to the matching ProjectileManager chance with no scaling, so the
        // spawner gets the values exactly as the tables list them.
        projectileManager.StraightChance = straight;
        projectileManager.ArcChance = arc;
        projectileManager.ShieldChance = shield;
        projectileManager.SlowdownChance = slowDown;
        projectileManager.SwirlyboiChance = swirly;
        projectileManager.ClearChance = clear;
        projectileManager.EgyptianChance = egyptian;
        projectileManager.ZigZagChance = zigzag;
        projectileManager.JumpChance = jump;
    }

    //mix of the speical projectiles like swirly, clear, slowdown
    private void HighSpecialsMix() {
        // Unlike the fixed tables, the random presets use zigzag and jump. Every preset except
        // EgyptianZigZag sets the shield chance to zero.
        projectileManager.StraightChance = 40f;
        projectileManager.ArcChance = 20f;
        projectileManager.ShieldChance = 0f;
        projectileManager.SlowdownChance = 15f;
        projectileManager.ClearChance = 10f;
        projectileManager.SwirlyboiChance = 15f;
        projectileManager.JumpChance = 0f;
        projectileManager.EgyptianChance = 0f;
        projectileManager.ZigZagChance = 15f;
    }

    /// <summary>
    /// Sets the egyptian chance to zero and spreads the rest over straight, slowdown, swirly,
    /// zigzag, arc, clear and jump.
    /// </summary>
    private void AllEgyptian() {
        projectileManager.StraightChance = 50f;
        projectileManager.ArcChance = 10f;
        projectileManager.ShieldChance = 0f;
        projectileManager.SlowdownChance = 15f;
        projectileManager.ClearChance = 10f;
        projectileManager.SwirlyboiChance = 15f;
        projectileManager.JumpChance = 10f;
        projectileManager.EgyptianChance = 0f;
        projectileManager.ZigZagChance = 15f;
    }

    //similar to all egyptian but with more arc
    private void AllArc() {
        projectileManager.StraightChance = 45f;
        projectileManager.ArcChance = 20f;
        projectileManager.ShieldChance = 0f;
        projectileManager.SlowdownChance = 10f;
        projectileManager.ClearChance = 10f;
        projectileManager.SwirlyboiChance = 15f;
        projectileManager.JumpChance = 10f;
        projectileManager.EgyptianChance = 0f;
        projectileManager.ZigZagChance = 10f;
    }

    //heavy zigzag
    //it would simulate the two faster wave style dotted line sides
    private void HighZigZag() {
        // Only straight, slowdown and zigzag are non-zero, at 70, 30 and 30.
        projectileManager.StraightChance = 70f;
        projectileManager.ArcChance = 0f;
        projectileManager.ShieldChance = 0f;
        projectileManager.SlowdownChance = 30f;
        projectileManager.ClearChance = 0f;
        projectileManager.SwirlyboiChance = 0f;
        projectileManager.JumpChance = 0f;
        projectileManager.EgyptianChance = 0f;
        projectileManager.ZigZagChance = 30f;
    }

    //egyptian and zigzag projectiles supermixxed
    private void EgyptianZigZag() {
        // The only preset that uses every type, including shield and egyptian at 5 each.
        projectileManager.StraightChance = 25f;
        projectileManager.ArcChance = 20f;
        projectileManager.ShieldChance = 5f;
        projectileManager.SlowdownChance = 25f;
        projectileManager.ClearChance = 10f;
        projectileManager.SwirlyboiChance = 15f;
        projectileManager.JumpChance = 10f;
        projectileManager.EgyptianChance = 5f;
        projectileManager.ZigZagChance = 25f;
    }

    //high straight percentage, no zigzag
    private void HighEgyptianMix() {
        // Zigzag, jump, shield and egyptian are zero. Straight stays at 60 alongside arc,
        // slowdown, clear and swirly.
        projectileManager.StraightChance = 60f;
        projectileManager.ArcChance = 10f;
        projectileManager.ShieldChance = 0f;
        projectileManager.SlowdownChance = 5f;
        projectileManager.ClearChance = 10f;
        projectileManager.SwirlyboiChance = 15f;
        projectileManager.JumpChance = 0f;
        projectileManager.EgyptianChance = 0f;
        projectileManager.ZigZagChance = 0f;
    }

    //our "normal" levels once you get further and further into the game
    private void StandardProjectileMix() {
        // Gives a small share to every type except shield and egyptian.
        projectileManager.StraightChance = 60f;
        projectileManager.ArcChance = 15f;
        projectileManager.ShieldChance = 0f;
        projectileManager.SlowdownChance = 10f;
        projectileManager.ClearChance = 5f;
        projectileManager.SwirlyboiChance = 10f;
        projectileManager.JumpChance = 5f;
        projectileManager.EgyptianChance = 0f;
        projectileManager.ZigZagChance = 10f;
    }

    //this should be used for loading a level and initializing the speed and freq based on the current level
    //a couple case statements that all deal with the staggering of the freq and speed
    //standard formula counting how many levels we have progressed down to the nearest 4 then adding on some change if not
    //divisible by 4 to ensure speed increase and freq decrease when needed with the level progression "pattern" we got going
    public void InitializeCurrentLevel() {
        // Rebuilds speed and frequency for currLevel as full 4-level blocks plus a partial step.
        // It reads START_SPEED and START_FREQ, which StateManager.GameStart may already have
        // raised. With the defaults, level 7 gives remainder 3 and divInt 1, so Speed = 4 + 0.5 +
        // 0.5 = 5 and Frequency = 1.2 - 0.005 - 0.005 = 1.19.
        float extraFreq;
        float extraSpeed;
        
        // remNeg is currLevel rounded down to a multiple of 4, so divInt counts completed blocks.
        // Level 10 gives remainder 2, remNeg 8 and divInt 2.
        int remainder = currLevel % NUM_SPEED_INC;
        int remNeg = currLevel - remainder;
        int divInt = remNeg / NUM_SPEED_INC;

        //checking levels that are not divisible by 4
        if (remainder > 0) {
            extraFreq = FREQ_CHANGE;
              
            //this is a check for levels when the speed should be increased again
            if (remainder > 2) {
                // Only remainder 3 takes the extra speed, and that matches the next block's step.
                // With the defaults, level 3 and level 4 therefore share Speed 4.5.
                extraSpeed = SPEED_INC;
            } else {
                extraSpeed = 0;
            }

        } else {
            extraFreq = 0;
            extraSpeed = 0;
        }

        //if we are at a level that uses one of the extra percentage sets its just does the calc but not the extra calc
        if (currLevel == ZIGZAG_LEVEL) {
            // Levels 11 and 14 take the block steps and the extra speed but not extraFreq. With
            // the defaults, level 11 gives Speed 5.5 and Frequency 1.19.
            projectileManager.Speed = START_SPEED + divInt * SPEED_INC + extraSpeed;
            projectileManager.Frequency = START_FREQ + divInt * FREQ_CHANGE;
        } else if (currLevel == EGYPT_ZIGZAG_LEVEL) {
            projectileManager.Speed = START_SPEED + divInt * SPEED_INC + extraSpeed;
            projectileManager.Frequency = START_FREQ + divInt * FREQ_CHANGE;
        } else {
            //normal computation with both the freq and speed
            projectileManager.Speed = START_SPEED + divInt * SPEED_INC + extraSpeed;
            projectileManager.Frequency = START_FREQ + divInt * FREQ_CHANGE + extraFreq;
        }

        //call the update method that will set the wave percentages
        UpdateProjManager();
    }

    //switch music logic once we hit space level
    private void UpdateMusic() {

        //Music switcher for space and city
        if (BackgroundController.instance.backgroundHolder.transform.GetChild(BackgroundController.instance.backgroundHolder.transform.childCount - BackgroundController.instance.counter - 2).name == "City1") {

            // The layer that LevelUp is about to show decides the track: a child named City1
            // switches to city music and one named Space to space music. Any other name leaves
            // the current music playing.
            backgroundMusic.PlayCity();
            backgroundMusic.backgroundAudio.Play();

        } else if (BackgroundController.instance.backgroundHolder.transform.GetChild(BackgroundController.instance.backgroundHolder.transform.childCount - BackgroundController.instance.counter - 2).name == "Space") {

            backgroundMusic.backgroundAudio.Play();
            backgroundMusic.PlaySpace();

        }
    }
    /// <summary>
    /// Run once per level-up from StateManager.GamePlay. With v = childCount - counter + 1, a v
    /// below 0 marks the space stage as reached. A v of 3 or more hides the child at childCount -
    /// counter and advances counter, and a v from 0 to 2 only logs. Example: 6 children with
    /// counter 2 give v = 5, so child 4 is hidden and counter becomes 3.
    /// </summary>
    public void UpdateBackgroundHolder() {

        if (BackgroundController.instance.backgroundHolder.transform.childCount - BackgroundController.instance.counter + 1 < 0) {
            BackgroundController.instance.spaceActive = true;
        } else if (BackgroundController.instance.backgroundHolder.transform.childCount - BackgroundController.instance.counter + 1 >= 3) {
            Debug.Log((BackgroundController.instance.backgroundHolder.transform.childCount - BackgroundController.instance.counter + 1));
            BackgroundController.instance.backgroundHolder.gameObject.transform.GetChild(BackgroundController.instance.backgroundHolder.transform.childCount - BackgroundController.instance.counter).gameObject.SetActive(false);
            BackgroundController.instance.counter++;
        } else {
            Debug.Log("counter hit zero counter hit zero counter hit zero counter hit zero counter hit zero counter hit zero counter hit zero counter hit zero counter hit zero counter hit zero ");
        }
    }
}
