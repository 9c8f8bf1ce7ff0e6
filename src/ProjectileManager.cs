/*
 * Spawns projectiles on a timer and tracks the live ones in three lists (good, bad and everything
 * else) so other code can clear them or ask whether any remain. A spawn call first waits out
 * frequency. Only when SpawnTool reports its last pattern finished does it roll a new pattern and
 * movement type from the chance fields. It then takes a position from SpawnTool, picks a prefab by
 * movement type and ShieldController's active-shield ratio, instantiates it and sets its
 * ProjectileMovement type. The tutorial and single-powerup methods skip the timer and the rolls.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ProjectileManager : MonoBehaviour
{
    /// <summary>
    /// Speed forced by the tutorial and single-powerup spawners; it stays in Speed afterwards until
    /// other code sets it again.
    /// </summary>
    private const float TUTORIAL_SPEED = 4f;
    /// <summary>
    /// Shared forward speed of every live projectile: each ProjectileMovement rescales its velocity
    /// to this value every frame, so a change applies at once to projectiles already in flight.
    /// </summary>
    public float speed;
    /// <summary>
    /// Seconds that must pass between spawns in SpawnProjectiles; at 0, as set in Start, every call
    /// with a positive deltaTime spawns.
    /// </summary>
    private float frequency;
    /// <summary>
    /// Accumulates deltaTime since the last spawn and is reset to 0 rather than reduced by
    /// frequency, so any overshoot past frequency is discarded.
    /// </summary>
    private float timer;
    /// <summary>
    /// Used only by TutorialSpawning when speedArrow is true.
    /// </summary>
    public GameObject badProjectile;
    /// <summary>
    /// Tutorial prefab when speedArrow is false, GetPrefab's prefab for a JUMP roll when the shield
    /// ratio roll fails, and its final fallback.
    /// </summary>
    public GameObject goodProjectile;
    /// <summary>
    /// Prefab spawned by SpawnShield.
    /// </summary>
    public GameObject powerupProjectile;
    private SpawnTool spawnTool;
    private ProjectileMovement move;
    private ShieldController shieldController;
    // Pattern Chances
    private float randomChance;
    /// <summary>
    /// DeterminePattern treats randomChance, triadChance and whatever remains up to 100 as
    /// consecutive bands of a 1–100 roll.
    /// </summary>
    private float triadChance;
    private float adjacentChance;

    private float swirlyboiChance;
    private float shieldChance;
    private float slowdownChance;

    /// <summary>
    /// STRAIGHT and ARC take the first two bands of GetMoveType's roll, and every other movement
    /// chance is measured from their sum.
    /// </summary>
    private float straightChance;
    private float arcChance;
    private float clearChance;

    /// <summary>
    /// These chances do not stack after one another: each forms a band starting just above
    /// straightChance plus arcChance, so where bands overlap the value goes to whichever branch
    /// GetMoveType tests first.
    /// </summary>
    private float egyptianChance;
    private float zigZagChance;
    private float jumpChance;

    // Used to keep track of when left or right side of circle is chosen
    [SerializeField] public List<GameObject> powerupProjectileNum;
    [SerializeField] public List<GameObject> goodProjectileNum;
    [SerializeField] public List<GameObject> badProjectileNum;

    // Projectile prefab options.
    public GameObject[] projectilePrefabs;

    private ComboManager comboManager;

    // Move type
    private ProjectileMovement.MoveType moveType;

    /// <summary>
    /// These properties let other code change the roll weights; a new value takes effect at the
    /// next pattern roll, not for a pattern already in progress.
    /// </summary>
    public float RandomChance
    {
        get
        {
            return randomChance;
        }

        set
        {
            randomChance = value;
        }
    }

    public float TriadChance
    {
        get
        {
            return triadChance;
        }

        set
        {
            triadChance = value;
        }
    }

    public float AdjacentChance
    {
        get
        {
            return adjacentChance;
        }

        set
        {
            adjacentChance = value;
        }
    }

    public float ShieldChance
    {
        get
        {
            return shieldChance;
        }

        set
        {
            shieldChance = value;
        }
    }

    public float SlowdownChance
    {
        get
        {
            return slowdownChance;
        }

        set
        {
            slowdownChance = value;
        }
    }

    public float StraightChance
    {
        get
        {
            return straightChance;
        }

        set
        {
            straightChance = value;
        }
    }

    public float ArcChance
    {
        get
        {
            return arcChance;
        }

        set
        {
            arcChance = value;
        }
    }

    public float SwirlyboiChance
    {
        get
        {
            return swirlyboiChance;
        }

        set
        {
            swirlyboiChance = value;
        }
    }

    public float ClearChance
    {
        get
        {
            return clearChance;
        }

        set
        {
            clearChance = value;
        }
    }

    public float EgyptianChance
    {
        get
        {
            return egyptianChance;
        }

        set
        {
            egyptianChance = value;
        }
    }

    public float ZigZagChance
    {
        get
        {
           return zigZagChance;
        }

        set
        {
            zigZagChance = value;
        }
    }

    public float JumpChance
    {
        get
        {
            return jumpChance;
        }

        set
        {
            jumpChance = value;
        }
    }

    /// <summary>
    /// The list setters swap in a different list object; whatever the old list held is no longer
    /// seen by ClearProjectiles or isClear.
    /// </summary>
    public List<GameObject> PowerupProjectileNum
    {
        get
        {
            return powerupProjectileNum;
        }

        set
        {
            powerupProjectileNum = value;
        }
    }

    public List<GameObject> GoodProjectileNum
    {
        get
        {
            return goodProjectileNum;
        }

        set
        {
            goodProjectileNum = value;
        }
    }

    public List<GameObject> BadProjectileNum
    {
        get
        {
            return badProjectileNum;
        }

        set
        {
            badProjectileNum = value;
        }
    }

    // Initializing the spawn settings
    private void Awake ()
    {
        // Both managers are found by object name; if either object is missing, Find returns null
        // and this line throws.
        spawnTool = GameObject.Find("SpawnManager").GetComponent<SpawnTool>();
        shieldController = GameObject.Find("ShieldManager").GetComponent<ShieldController>();
    }

    private void Start()
    {
        // Sets all values to zero to make sure the projectiles are not misbehaving on initial setup
        timer = 0f;
        frequency = 0f;
        // A projectile that sees Speed 0 loses its direction for good (see
        // ProjectileMovement.Update), so Speed has to be raised before regular spawning begins.
        speed = 0f;
        // randomChance 100 makes every DeterminePattern roll RANDOM, and straightChance 100 makes
        // every GetMoveType roll STRAIGHT, until other code changes the weights.
        randomChance = 100f;
        triadChance = 0f;
        adjacentChance = 0f;

        straightChance = 100f;
        arcChance = 0f;
        slowdownChance = 0f;
        shieldChance = 0f;
        swirlyboiChance = 0f;
        clearChance = 0f;
        zigZagChance = 0f;
        jumpChance = 0f;

        egyptianChance = 0f;

        // Creating lists to track objects on the screen and in the "bad zone"
        PowerupProjectileNum = new List<GameObject>();
        GoodProjectileNum = new List<GameObject>();
        BadProjectileNum = new List<GameObject>();
    }

    public float Speed
    {
        get
        {
            return speed;
        }
        set
        {
            speed = value;
        }
    }

    public float Frequency
    {
        get
        {
            return frequency;
        }
        set
        {
            frequency = value;
        }
    }

    // Used to create all projectiles based off of the user level progression.
    public void SpawnProjectiles()
    {
        // Each call advances the timer by Time.deltaTime, so pacing matches frequency only when
        // this is called once per frame.
        if (SpawnNext())
        {
            // spawnTool.PatternComplete lets the system know if a pattern is complete
            if (spawnTool.PatternComplete)
            {
                // Pattern and movement type are rolled only between patterns, so every projectile
                // of a triad or adjacent group shares one movement type. Trace for a triad: calls
                // 1–3 get the triad points. On call 4 PatternComplete is still false here, so the
                // old type is reused while SpawnTool returns a random point and marks the pattern
                // done. Call 5 rolls anew. RANDOM leaves PatternComplete true, so it re-rolls on
                // every spawn.
                DeterminePattern();

                moveType = GetMoveType();
            }

            // Must come after the pattern roll, because SpawnTool builds the triad or adjacent
            // points on the first location request of a new pattern.
            Vector3 pos = GetLocation();
            // GetPrefab reads moveType, so it has to follow GetMoveType.
            GameObject prefab = GetPrefab();
            // Instantiate projectiles at pre-determined locations.
            GameObject obj = Instantiate(prefab, pos, Quaternion.identity);
            // Changes the projectile's movement based off of the user's progression
            obj.GetComponentInChildren<ProjectileMovement>().MovementType = moveType;
            // Depending on the type of projectile, we keep track of the position let the manager know if the user can touch the projectile or not
            if (obj.tag == "ProjectileGood")
            {
                goodProjectileNum.Add(obj);
            }
            else if (obj.tag == "ProjectileBad")
            {
                badProjectileNum.Add(obj);
            }
            else
            {
                // Any tag other than ProjectileGood or ProjectileBad lands here. GetMoveType
                // refuses the EXTRALIFE, SLOWDOWN and SCREENWIPE rolls while this list has any
                // entry, so a lingering entry keeps those types from spawning.
                powerupProjectileNum.Add(obj);
            }
        }
    }

    // Determines which alternative pattern will be spawned
    private void DeterminePattern()
    {
        // With int arguments Random.Range excludes the upper bound, so rand is 1–100. Example:
        // randomChance 50 and triadChance 30 give RANDOM for 1–50, TRIAD for 51–80 and ADJACENT
        // for 81–100. If the two chances sum to 100 or more, ADJACENT never occurs.
        int rand = UnityEngine.Random.Range(1, 101);
        if (rand <= randomChance)
        {
            spawnTool.Pattern = SpawnTool.PatternType.RANDOM;
        }
        else if (rand > randomChance && rand <= triadChance + randomChance)
        {
            spawnTool.Pattern = SpawnTool.PatternType.TRIAD;
        }
        else if (rand > triadChance + randomChance)
        {
            spawnTool.Pattern = SpawnTool.PatternType.ADJACENT;
        }
    }
    

    // Destroys objects that are on the screen during gameover
    public void ClearProjectiles()
    {
        // Destroy removes each object only later in the frame, while Clear empties the list
        // immediately, so isClear is already true right after this call.
        foreach (GameObject obj in goodProjectileNum)
        {
            Destroy(obj);
        }
        goodProjectileNum.Clear();

        foreach (GameObject obj in badProjectileNum)
        {
            Destroy(obj);
        }
        badProjectileNum.Clear();

        foreach (GameObject obj in powerupProjectileNum)
        {
            Destroy(obj);
        }
        powerupProjectileNum.Clear();
    }

    // Called from ComboManager to let the system know if anything is at the bad zone anymore
    public bool isClear()
    {
        // True only when all three lists are empty; a projectile destroyed elsewhere stays counted
        // until it is removed from its list.
        if (goodProjectileNum.Count == 0 && badProjectileNum.Count == 0 && powerupProjectileNum.Count == 0)
        {
            return true;
        }

        return false;
    }

    // Determines if enough time has passed to grab the next location
    private bool SpawnNext()
    {
        // Strict comparison: with frequency 0.5 at a steady 60 fps, about every 30th or 31st call
        // returns true. Because the overshoot is thrown away, the average interval is a little
        // longer than frequency.
        timer += Time.deltaTime;
        if (timer > frequency)
        {
            timer = 0.0f;
            return true;
        }

        return false;
    }

    // Retrives a location from the SpawnTool to spawn projectiles
    private Vector3 GetLocation()
    {
        // Each call advances SpawnTool's pattern index while a triad or adjacent pattern is
        // active, so the tutorial and single-spawn methods below use up slots of a pattern in
        // progress.
        return spawnTool.GetPatternLocation();
    }

    // Gets projectile prefab for the current game level. Difficulty is adjusted by moving to better prefabs.
    private GameObject GetPrefab()
    {
        // shieldRatio is the percentage of shields switched on and rand is 0–99, so the first
        // prefab set is chosen with that probability. For example, 3 of 8 shields on gives 37.5,
        // so rand 0–37 (38 of 100 values) picks it. All shields on always picks the first set and
        // none on never does. With no shields the ratio is NaN and the comparison fails.
        float shieldRatio = shieldController.CheckActiveRatio() * 100f;
        int rand = UnityEngine.Random.Range(0, 100);

        // Enemies get newly added enemies
        if (shieldRatio > rand)
        {
            // Indexes projectilePrefabs by movement type; the highest index used in either switch
            // is 14, so the array needs at least 15 entries.
            switch (moveType)
            {
                case ProjectileMovement.MoveType.STRAIGHT:
                    {
                        return projectilePrefabs[0];
                    }
                case ProjectileMovement.MoveType.EGYPTIAN:
                    {
                        return projectilePrefabs[1];
                    }
                case ProjectileMovement.MoveType.ARC:
                    {
                        return projectilePrefabs[2];
                    }
                case ProjectileMovement.MoveType.ZIGZAG:
                    {
                        return projectilePrefabs[3];
                    }
                case ProjectileMovement.MoveType.SWIRLYBOI:
                    {
                        return projectilePrefabs[8];
                    }
                case ProjectileMovement.MoveType.JUMP:
                    {
                        return projectilePrefabs[11];
                    }
                case ProjectileMovement.MoveType.EXTRALIFE:
                    {
                        return projectilePrefabs[12];
                    }
                case ProjectileMovement.MoveType.SCREENWIPE:
                    {
                        return projectilePrefabs[13];
                    }
                case ProjectileMovement.MoveType.SLOWDOWN:
                    {
                        Debug.Log("Slowdown Spwaning");
                        return projectilePrefabs[14];
                    }
            }
        }
        // Kitties get original kitty
        else
        {
            // This set differs from the first only for STRAIGHT, EGYPTIAN, ARC, ZIGZAG, SWIRLYBOI
            // and JUMP; EXTRALIFE, SCREENWIPE and SLOWDOWN use the same prefabs in both.
            switch (moveType)
            {
                case ProjectileMovement.MoveType.STRAIGHT:
                    {
                        return projectilePrefabs[4];
                    }
                case ProjectileMovement.MoveType.EGYPTIAN:
                    {
                        return projectilePrefabs[5];
                    }
                case ProjectileMovement.MoveType.ARC:
                    {
                        return projectilePrefabs[6];
                    }
                case ProjectileMovement.MoveType.ZIGZAG:
                    {
                        return projectilePrefabs[7];
                    }
                case ProjectileMovement.MoveType.SWIRLYBOI:
                    {
                        return projectilePrefabs[9];
                    }
                case ProjectileMovement.MoveType.JUMP:
                    {
                        return goodProjectile;
                    }
                case ProjectileMovement.MoveType.EXTRALIFE:
                    {
                        return projectilePrefabs[12];
                    }
                case ProjectileMovement.MoveType.SCREENWIPE:
                    {
                        return projectilePrefabs[13];
                    }
                case ProjectileMovement.MoveType.SLOWDOWN:
                    {
                        return projectilePrefabs[14];
                    }
            }
        }

        // Reached only for a movement type with no case above, such as SCOREBONUS, which
        // GetMoveType never returns.
        return goodProjectile;        
    }

    // handles random movement type.
    private ProjectileMovement.MoveType GetMoveType()
    {
        
        // value is 1–100. STRAIGHT covers 1 to straightChance, and ARC covers the band above that
        // up to kittySum. Every other type's band runs from just above kittySum to kittySum plus
        // its own chance, so the bands overlap and the first passing branch below wins.
        int value = UnityEngine.Random.Range(1, 101);

        float kittySum = arcChance + straightChance;
        float shieldSum = kittySum + shieldChance;
        float swirlySum = kittySum + swirlyboiChance;
        float jumpSum = kittySum + jumpChance;
        float egyptianSum = kittySum + egyptianChance;
        float slowdownSum = kittySum + slowdownChance;
        float zigzagSum = kittySum + zigZagChance;
        float clearSum = kittySum + clearChance;

        // Example with straight 60, arc 20, shield 10 and egyptian 15: values 1–60 give STRAIGHT
        // and 61–80 give ARC. Value 85 gives EXTRALIFE when allowed, and otherwise falls through
        // to EGYPTIAN (85 ≤ 95). Value 93 is past shieldSum 90 and gives EGYPTIAN. Values 96–100
        // match nothing and reach the STRAIGHT default.
        if (value <= straightChance)
        {
            return ProjectileMovement.MoveType.STRAIGHT;
        }
        else if (value > kittySum && value <= shieldSum && !GameObject.Find("GameStateManager").GetComponent<ComboManager>().hasShield && powerupProjectileNum.Count < 1)
        {
            // EXTRALIFE is also refused while the ComboManager on GameStateManager reports a
            // shield. A refused value falls through to the later bands instead of re-rolling.
            Debug.Log("Extralife spawner works");
            return ProjectileMovement.MoveType.EXTRALIFE;
        }
        else if (value > kittySum && value <= slowdownSum && powerupProjectileNum.Count < 1)
        {
            Debug.Log("Inchworm spawner active");
            return ProjectileMovement.MoveType.SLOWDOWN;
        }
        else if (value > kittySum && value <= clearSum && powerupProjectileNum.Count < 1)
        {
            return ProjectileMovement.MoveType.SCREENWIPE;
        }
        else if (value > straightChance && value <= kittySum)
        {
            return ProjectileMovement.MoveType.ARC;
        }
        else if (value > kittySum && value <= egyptianSum)
        {
            Debug.Log("Line 464 called");
            return ProjectileMovement.MoveType.EGYPTIAN;
        }
        else if (value > kittySum && value <= swirlySum)
        {
            return ProjectileMovement.MoveType.SWIRLYBOI;
        }
        else if (value > kittySum && value <= jumpSum)
        {
            Debug.Log("Should be calling jump");
            return ProjectileMovement.MoveType.JUMP;
        }
        else if (value > kittySum && value <= zigzagSum)
        {
            Debug.Log("Should be calling Zigzag");
            return ProjectileMovement.MoveType.ZIGZAG;
        }
        else if (value > kittySum && value <= swirlySum)
        {
            return ProjectileMovement.MoveType.SWIRLYBOI;
        }
        else if (value > kittySum && value <= jumpSum)
        {
            return ProjectileMovement.MoveType.JUMP;
        }
        // Default for a roll above every band, for example when all chances sum to less than the
        // value drawn.
        return ProjectileMovement.MoveType.STRAIGHT;
    }

    // Resets the move type chances to zero in order to adjust weightings after each pattern
    private void ResetValues()
    {
        // Zeroes only five weights (straight, arc, shield, slowdown and swirlyboi) and leaves all
        // the others as they are.
        straightChance = arcChance = shieldChance = slowdownChance = swirlyboiChance = 0f;
    }

    // Spawns one of each projectile for tutorial
    public void TutorialSpawning(bool speedArrow)
    {
        // Sets the shared Speed, so projectiles already in flight also move at tutorial speed from
        // the next frame.
        speed = TUTORIAL_SPEED;
        Vector3 pos = GetLocation();

        GameObject prefab;

        if (speedArrow)
        {
            prefab = badProjectile;
        }
        else
        {
            prefab = goodProjectile;
        }
        
        // Instantiate projectiles at pre-determined locations.
        /* Triad tutorial */
        GameObject obj = Instantiate(prefab, pos, Quaternion.identity);
        // Changes the projectile's movement based off of the user's progression
        obj.GetComponentInChildren<ProjectileMovement>().MovementType = moveType;
        // With STRAIGHT movement each copy heads for the origin, so the different distances make
        // them arrive at different times. pos2 is pos mirrored through the origin at 1.3 times the
        // radius, and pos3 is pos turned 90° counter-clockwise at 1.7 times. Example: pos (0, 10,
        // 0) gives pos2 (0, -13, 0) and pos3 (-17, 0, 0).
        Vector3 pos2 = -1.3f * pos;
        GameObject obj2 = Instantiate(prefab, pos2, Quaternion.identity);
        // Changes the projectile's movement based off of the user's progression
        obj2.GetComponentInChildren<ProjectileMovement>().MovementType = moveType;
        Vector3 pos3 = 1.7f * new Vector3(-pos.y, pos.x, pos.z);
        GameObject obj3 = Instantiate(prefab, pos3, Quaternion.identity);
        // Changes the projectile's movement based off of the user's progression
        obj3.GetComponentInChildren<ProjectileMovement>().MovementType = moveType;

        // Depending on the type of projectile, we keep track of the position let the manager know if the user can touch the projectile or not
        if (prefab.tag == "ProjectileGood")
        {
            // The tag is read from the prefab, so all three instances go into the same list.
            goodProjectileNum.Add(obj);
            goodProjectileNum.Add(obj2);
            goodProjectileNum.Add(obj3);
        }
        else if (prefab.tag == "ProjectileBad")
        {
            badProjectileNum.Add(obj);
            badProjectileNum.Add(obj2);
            badProjectileNum.Add(obj3);
        }
        else
        {
            powerupProjectileNum.Add(obj);
            powerupProjectileNum.Add(obj2);
            powerupProjectileNum.Add(obj3);
        }
    }

    // Spawns an extra life
    public void SpawnShield()
    {
        // Uses the current moveType instead of a new roll and files the object under powerups
        // whatever its tag; while it is listed, GetMoveType's powerup rolls stay blocked.
        speed = TUTORIAL_SPEED;
        GameObject prefab = powerupProjectile;
        Vector3 pos = GetLocation();
        GameObject obj = Instantiate(prefab, pos, Quaternion.identity);

        obj.GetComponentInChildren<ProjectileMovement>().MovementType = moveType;
        Debug.Log("sheild spawn position: " + pos);
        Debug.Log("obj spawned: " + obj);
        powerupProjectileNum.Add(obj);
    }

    // Spawns an a goodProjectile the clears the screen of light kitties.
    public void SpawnScreenClear()
    {
        // Same flow as SpawnShield with projectilePrefabs[13], the prefab GetPrefab uses for
        // SCREENWIPE.
        speed = TUTORIAL_SPEED;
        GameObject prefab = projectilePrefabs[13];
        Vector3 pos = GetLocation();
        GameObject obj = Instantiate(prefab, pos, Quaternion.identity);
        obj.GetComponentInChildren<ProjectileMovement>().MovementType = moveType;
        powerupProjectileNum.Add(obj);
    }

    public void SpawnFreeze()
    {
        speed = TUTORIAL_SPEED;
        // Same flow as SpawnShield with projectilePrefabs[14], the prefab GetPrefab uses for
        // SLOWDOWN.
        GameObject prefab = projectilePrefabs[14];
        Vector3 pos = GetLocation();
        GameObject obj = Instantiate(prefab, pos, Quaternion.identity);

        obj.GetComponentInChildren<ProjectileMovement>().MovementType = moveType;
        Debug.Log("sheild spawn position: " + pos);
        Debug.Log("obj spawned: " + obj);
        powerupProjectileNum.Add(obj);
    }
}
