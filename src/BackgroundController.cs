/*
 * Runs three frame-driven animations: a one-step downward scroll of the background stack, an
 * upward return scroll, and an intro that walks the character onto a rising pillar. Update runs
 * them in that order every frame. Each is gated by its own flag (switchingBG, backToStart, start),
 * and each animation clears its flag when it lands. While a scroll flag is off, its idle branch
 * recaptures start and end points from the holder's current position, so raising the flag always
 * moves relative to where the stack sits. Both scrolls share currentlerpTime, and each resets it
 * to zero when done.
 */
using UnityEngine;
using System.Collections.Generic;

public class BackgroundController : MonoBehaviour
{
    public GameObject backgroundHolder;
    public Vector3 WatchME, startpos, endpos;
    /// <summary>
    /// Units the holder moves per downward step; the upward return moves distance times counter2.
    /// </summary>
    public float distance = 30;
    
    public float lerpTime = 1.7f;
    public Vector3 startingPosition = new Vector3(834, 4121, 0);


    public float currentlerpTime;


    public bool switchingBG;
    public int removeBG;
    public GameObject pieceDeletion, pieceActivation;

    public static BackgroundController instance;

    
    public Transform character, pillar;
    public Vector3 backwardsStartpos, backwardsEndpos, targetPos, targetPillarPos;
    public bool start = false;
    /// <summary>
    /// These are static, so the waypoint indices outlive this instance; Start calls ResetNums to
    /// put both back to 1.
    /// </summary>
    public static int curPoint = 1, curPillarPoint = 1;   
    public float delay = 1f;
    public bool characterStop;
    public float speed;
    public bool spaceActive;
    public int counter, counter2;
    public bool backToStart;
    public bool isRestarting;


    // Script corresponding to moving bg levels

    // Use this for initialization
    void Awake()
    {
        // The last controller to wake becomes the shared instance.
        instance = this;
    }

    /// <summary>
    /// path needs at least four entries because the intro reads up to index 3, and pillarPath needs
    /// at least two. The constructor argument only sets the initial capacity.
    /// </summary>
    public List<Transform> path = new List<Transform>(curPoint);
    public List<Transform> pillarPath = new List<Transform>(curPoint);

    void Start()
    {
        
        ResetNums();
        startpos = backgroundHolder.transform.position;
        endpos = backgroundHolder.transform.position + Vector3.down * distance;

        backwardsStartpos = backgroundHolder.transform.position;
        backwardsEndpos = backgroundHolder.transform.position + Vector3.up * distance;
        // Only while the intro is pending: this places the character and the pillar on their first
        // waypoints and aims both at index 1.
        if (StateManager.instance.backgroundMovement)
        {
            character.transform.position = path[0].position;
            pillar.transform.position = pillarPath[0].position;
            targetPos = path[curPoint].position;
            targetPillarPos = pillarPath[curPillarPoint].position;
        }
    }

    public List<GameObject> storedBackGrounds = new List<GameObject>();
    // Update is called once per frame
    void Update()
    {

        WatchME = backgroundHolder.transform.position;

        MovingBG();
        StartingAnimation();
        BacktoStartAnimation();

        // During a restart, this snaps the holder to a fixed local position as soon as the last
        // child is active again, which ResetBackgrounds ensures.
        if(isRestarting && backgroundHolder.transform.GetChild(backgroundHolder.transform.childCount - 1).transform.gameObject.activeSelf == true)
        {
            backgroundHolder.transform.localPosition = startingPosition;
            isRestarting = false;
        }
    }

    /// <summary>
    /// Appends fifteen prefabs in a fixed order. A name Resources cannot find adds null, and a
    /// second call duplicates every entry.
    /// </summary>
    public void SetUpBackupBGs()
    {
        storedBackGrounds.Add(Resources.Load("SuburbsHouse") as GameObject);
        storedBackGrounds.Add(Resources.Load("SuburbsNeighboorhood1") as GameObject);
        storedBackGrounds.Add(Resources.Load("SuburbsNeighboorhood2") as GameObject);
        storedBackGrounds.Add(Resources.Load("SuburbsNeighboorhood3") as GameObject);
        storedBackGrounds.Add(Resources.Load("SuburbsNeighboorhood4") as GameObject);
        storedBackGrounds.Add(Resources.Load("SuburbsNeighboorhood5") as GameObject);
        storedBackGrounds.Add(Resources.Load("Bridge") as GameObject);
        storedBackGrounds.Add(Resources.Load("Shore") as GameObject);
        storedBackGrounds.Add(Resources.Load("City1") as GameObject);
        storedBackGrounds.Add(Resources.Load("City2") as GameObject);
        storedBackGrounds.Add(Resources.Load("City3") as GameObject);
        storedBackGrounds.Add(Resources.Load("City4") as GameObject);
        storedBackGrounds.Add(Resources.Load("City5") as GameObject);
        storedBackGrounds.Add(Resources.Load("Space") as GameObject);
        storedBackGrounds.Add(Resources.Load("SpaceRepeat") as GameObject);


    }

    public void StartingAnimation()
    {
        if (start)
        {
            
            // Nothing moves until delay, 1 second by default, has counted down.
            delay -= Time.deltaTime;

            if (delay <= 0)
            {
                if(curPoint == 3)
                {
                    if (pillar.transform.position != targetPillarPos)
                    {
                        // The character is parented to the pillar so it rides up with it; the
                        // pillar moves 10 units per second.
                        character.transform.parent = pillar.transform;
                        speed = 10 * Time.deltaTime;
                        pillar.transform.position = Vector3.MoveTowards(pillar.transform.position, pillarPath[curPillarPoint].position, speed);
                    }
                    
                }


                if (!characterStop)
                {
                    // MoveTowards lands exactly on the target when it is within one step, so the
                    // equality checks below do become true.
                    if (character.transform.position != targetPos)
                    {
                        // Point 1 plays the right walk and point 2 the left walk, replayed on
                        // every moving frame.
                        if (curPoint == 1)
                        {
                            character.GetComponent<CharacterAnimations>().PlayRightAnimation();
                        }
                        if (curPoint == 2)
                        {
                            character.GetComponent<CharacterAnimations>().PlayLeftAnimation();
                        }

                        speed = 10 * Time.deltaTime;
                        character.transform.position = Vector3.MoveTowards(character.transform.position, path[curPoint].position, speed);

                    }
                    
                }


                // Trace: reaching path[1] sets curPoint to 2. Reaching path[2] sets it to 3 and
                // stops the character at once, so the character never walks to path[3] and the
                // pillar phase begins.
                if (character.transform.position == targetPos)
                {
                    if (curPoint < 3)
                    {
                        curPoint++;
                        targetPos = path[curPoint].position;
                    }
                    if(curPoint == 3)
                    {
                        characterStop = true;
                    }
                }
                // curPillarPoint starts at 1, so the first pillar arrival makes it 2 and ends the
                // intro. That clears the StateManager flag and rearms delay for the next run.
                if (pillar.transform.position == targetPillarPos)
                {
                    curPillarPoint++;
                    if (curPillarPoint >= 2)
                    {
                        start = false;
                        StateManager.instance.backgroundMovement = false;
                        delay = 1f;
                    }
                    else
                    {
                        targetPillarPos = path[curPillarPoint].position;
                    }
                }

            }
        }
        
        
    }

    public void MovingBG()
    {
        if (switchingBG)
        {
            currentlerpTime += Time.deltaTime;

            if (currentlerpTime >= lerpTime)
            {
                // The clamp keeps perc at or below 1, so the lerp cannot overshoot endpos.
                currentlerpTime = lerpTime;
            }

            float perc = currentlerpTime / lerpTime;
            backgroundHolder.transform.position = Vector3.Lerp(startpos, endpos, perc);

            // startpos follows the holder, so each frame lerps from the current position and the
            // motion eases out. Worked example: 30 units with 0.017 s frames moves 0.3 on frame
            // one (perc 0.01). perc hits 1 at 1.7 s and lands exactly on endpos.
            startpos = backgroundHolder.transform.position;

            if (backgroundHolder.transform.position == endpos)
            {
                switchingBG = false;
                currentlerpTime = 0;

                
            }
        }

        else
        {   
            Debug.Log("backgroundHolder.gameObject.transform.GetChild(0).gameObject.activeSelf" + backgroundHolder.gameObject.transform.GetChild(0).gameObject.activeSelf);
            // Idle frames keep the endpoints one step below the current position, ready for the
            // next switchingBG.
            startpos = backgroundHolder.transform.position;
            endpos = backgroundHolder.transform.position + Vector3.down * distance;
            pieceDeletion = backgroundHolder.gameObject.transform.GetChild(backgroundHolder.transform.childCount - 1).gameObject;

            if (backgroundHolder.gameObject.transform.GetChild(0).gameObject.activeSelf)
            {
                // Set when the first child is active; nothing here clears it.
                spaceActive = true;
            }

            for (int i = 0; i < backgroundHolder.transform.childCount; i++)
            {
                var lastChildName = (backgroundHolder.gameObject.transform.GetChild(backgroundHolder.transform.childCount - 1)).gameObject.ToString();
               
                if (pieceDeletion.ToString() != lastChildName)
                {
                    Debug.Log("Dont Match, Refinding");
                    pieceDeletion = null;
                    if (pieceDeletion == null)
                    {
                        pieceDeletion = backgroundHolder.gameObject.transform.GetChild(backgroundHolder.transform.childCount - 1).gameObject;
                    }
                    
                }
                

            }


        }
    }

    public void BacktoStartAnimation()
    {
        if (backToStart)
        {
            currentlerpTime += Time.deltaTime;

            if (currentlerpTime >= lerpTime)
            {
                currentlerpTime = lerpTime;
            }

            float perc = currentlerpTime / lerpTime;
            // The start point stays fixed during this move, unlike in MovingBG, so the lerp is
            // linear.
            backgroundHolder.transform.position = Vector3.Lerp(backwardsStartpos, backwardsEndpos, perc);


            if (backgroundHolder.transform.position == backwardsEndpos)
            {
                backToStart = false;
                currentlerpTime = 0;
                // With counter2 at 0, the idle branch sets the end point equal to the current
                // position until counter2 is raised again.
                counter2 = 0;
            }
        }
        else
        {
            pieceDeletion = backgroundHolder.gameObject.transform.GetChild(backgroundHolder.transform.childCount - 1).gameObject;

            backwardsStartpos = backgroundHolder.transform.position;
            // Example: a counter2 of 3 with distance 30 aims 90 units up.
            backwardsEndpos = backgroundHolder.transform.position + Vector3.up * (distance * counter2);


        }

    }


    public void StartAnimButton()
    {
        // Only raises the StateManager gameStart flag; nothing here sets start.
        StateManager.instance.gameStart =  true;
    }


    public void ResetNums()
    {
        curPoint = 1;
        curPillarPoint = 1;
        counter = 1;
    }

    public void ResetBackgrounds()
    {
       

        for (int i = 0; i < backgroundHolder.transform.childCount; i++)
        {
            // Only the last two children stay active. With 15 children, indices 13 and 14 are
            // turned on and 0 to 12 are turned off.
            if (i > (backgroundHolder.transform.childCount - 3))
            {
                backgroundHolder.transform.GetChild(i).transform.gameObject.SetActive(true);
            }
            else
            {
                backgroundHolder.transform.GetChild(i).transform.gameObject.SetActive(false);
            }
        }

        Debug.Log("Before");
        Debug.Log("After");
        // Starts the upward scroll toward the end point that the idle branch captured on the
        // previous frame.
        backToStart = true;
    }
}
