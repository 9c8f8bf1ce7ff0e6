/*
 * Moves one projectile each frame: a forward step toward the world origin at
 * ProjectileManager.Speed, then a path chosen by its MoveType. Start records the spawn point, aims
 * velocity at the origin and precomputes the arc control point. Update rescales velocity to the
 * shared speed, takes one step and dispatches to a Move method, which writes the transform and
 * re-aims the sprite. ProjectileManager sets MovementType right after Instantiate, before Start
 * runs, and Type reads and writes the same field.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ProjectileMovement : MonoBehaviour
{
    public enum MoveType
    {
        STRAIGHT,
        ZIGZAG,
        ARC,
        EGYPTIAN,
        SWIRLYBOI,
        JUMP,
        EXTRALIFE,
        SCOREBONUS,
        SCREENWIPE,
        SLOWDOWN
    }

    // Projectile Constants
    private const float EGYPTIAN_FREQ = 8f;
    /// <summary>
    /// The frequencies apply to Time.time in radians: ZIGZAG repeats every 2π/5 ≈ 1.26 s and
    /// EGYPTIAN every 2π/8 ≈ 0.79 s. The magnitudes are added every frame, so total sway grows with
    /// frame rate.
    /// </summary>
    private const float ZIG_ZAG_FREQ = 5f;
    private const float ZIGZAG_MAGNITUDE = 1f/10f;
    private const float EGYPTIAN_MAGNITUDE = 1f/10f;
    /// <summary>
    /// Bezier parameter gained per second, so an arc from spawn point to origin takes 2 s whatever
    /// Speed is.
    /// </summary>
    private const float ARC_SPEED = 1f/2f;
    private const float ROTATE_SPEED = 1f;
    private const float JUMP_MAGNITUDE = 7f/10f;

    // Controller fields
    private ProjectileManager projectileManager;
    private MoveType currMovement;

    // Movement fields
    private Vector3 velocity;
    private Vector3 position;
    private float startX;
    private float startY;
    private float controlPtX;
    private float controlPtY;
    private float curveX;
    private float curveY;
    private float bezierTime; 
    // Swirlyboi
    private float angle;
    private float swirlyX;
    private float swirlyY;
    /// <summary>
    /// SWIRLYBOI orbit radius in world units; it shrinks by ROTATE_SPEED per second and reaches 0
    /// after 16 s.
    /// </summary>
    private float radius = 16;
    private float timeSpin = 0.25f;
    private float timeMove = 0.25f;
    private float timer;
    private Vector3 centerSwirly;
    private float inchwormStop;

	// Use this for initialization
	void Awake () {
        projectileManager = GameObject.Find("SpawnManager").GetComponent<ProjectileManager>();
        // Project must run at 60 fps
        QualitySettings.vSyncCount = 0;
    }
	
    // getter and setters
    public MoveType Type
    {
        get
        {
            return currMovement;
        }
        set
        {
            currMovement = value;
        }
    }

    // Set initial position and velocity to override unity awake
	void Start ()
    {
        // MoveJump decrements this once per call, that is once per frame, so a jump starts after
        // 400 frames (about 6.7 s at 60 fps) rather than after a fixed time.
        timer = 400f;
        position = transform.position;
        // Points from the spawn point to the origin; Update sets its length.
        velocity = -1f * position;
        velocity.Normalize();
        startX = transform.position.x;
        startY = transform.position.y;
        centerSwirly = new Vector3(startX, startY, 0);
        CalculateMidPoint(position);
    }
	
    // Calculations
    private void Update()
    {
        // Speed is reapplied every frame. A Speed of 0 turns velocity into the zero vector, which
        // Normalize leaves at zero, so the projectile loses its direction for good even after
        // Speed rises again.
        position = transform.position;
        velocity.Normalize();
        velocity = projectileManager.Speed * velocity;
        // While paused nothing runs. The ZIGZAG and EGYPTIAN offsets use Time.time, whose sine
        // stays nonzero during a pause, so without this check those projectiles would keep
        // drifting.
        if (Time.timeScale != 0) {
            // STRAIGHT, ZIGZAG, EGYPTIAN and JUMP keep this forward step, but ARC and SWIRLYBOI
            // overwrite the transform with their own curve, so Speed does not move them.
            position = position + (velocity * Time.deltaTime);
            switch (currMovement)
            {
                case MoveType.STRAIGHT:
                    {
                        MoveStraight();
                        break;
                    }
                case MoveType.ZIGZAG:
                    {
                        MoveZigZag();
                        break;
                    }

                case MoveType.ARC:
                    {
                        MoveArc();
                        break;
                    }
                case MoveType.EGYPTIAN:
                    {
                        MoveLikeAnEgyptian();
                        break;
                    }
                case MoveType.SWIRLYBOI:
                    {
                        MoveLikeASwirlyboi();
                        break;
                    }
                case MoveType.JUMP:
                    {
                        Debug.Log("Jumping");
                        MoveJump();
                        break;
                    }
                case MoveType.SLOWDOWN:
                    {
                        MoveStraight();
                        break;
                    }
                case MoveType.EXTRALIFE:
                    {
                        MoveStraight();
                        break;
                    }
                case MoveType.SCOREBONUS:
                    {
                        MoveStraight();
                        break;
                    }
                case MoveType.SCREENWIPE:
                    {
                        MoveStraight();
                        break;
                    }
            }
        }
       
    }

    // STRAIGHT
    private void MoveStraight()
    {
        transform.position = position;
        FixRotation();
    }

    // INCHWORM
    private void MoveLikeAnInchworm()
    {
        transform.position = position;
        FixRotation();
    }

    // ZIGZAG
    private void MoveZigZag()
    {
        // Zigzag
        position += transform.right * Mathf.Sin(Time.time * ZIG_ZAG_FREQ) * ZIGZAG_MAGNITUDE;
        // After FixRotation, transform.right is tangent to the circle around the origin, so the
        // offset sways the projectile sideways across its path.
        transform.position = position;
        FixRotation();
    }

    // EGYPTIAN
    private void MoveLikeAnEgyptian()
    {
        // Egyptian
        position += transform.up * Mathf.Sin(Time.time * EGYPTIAN_FREQ) * EGYPTIAN_MAGNITUDE;
        // After FixRotation, transform.up points at the origin, so this offset alternately speeds
        // up and slows the inward motion.
        transform.position = position;
        transform.right = -transform.position;
        FixRotation();
    }

    // SWIRLY
    private void MoveLikeASwirlyboi()
    {
        // swirly
        angle = angle + ROTATE_SPEED * Time.deltaTime;
        // The orbit is centered on the origin and starts at angle 0 on the +x axis whatever the
        // spawn point, so on its first frame the projectile moves to about (16, 0).
        radius = radius - ROTATE_SPEED * Time.deltaTime;
        Vector3 center = new Vector3(0, 0, 0);
        swirlyX = Mathf.Cos(angle) * radius;
        swirlyY = Mathf.Sin(angle) * radius;
        Vector3 move = new Vector3(swirlyX, swirlyY, 0);
        transform.position = move + center;
        FixRotation();
        if (timer <= 0)
        {
            MoveStraight();
        }
        FixRotation();
    }

    // JUMP
    private void MoveJump()
    {
        MoveStraight();
        timer--;
        if (timer <= 0)
        {
            // From then on, every frame mirrors the position through the origin before stepping
            // forward.
            float xPos = transform.position.x * -1f;
            float yPos = transform.position.y * -1f;
            transform.position = new Vector3(xPos, yPos, 0);
            MoveStraight();
        }
    }

    // ARC
    private void MoveArc()
    {
        // Bezier curve arc
        bezierTime += ARC_SPEED * Time.deltaTime;
        // Wrapping to 0 restarts the curve at the spawn point, so an ARC projectile that survives
        // 2 s starts over.
        if (bezierTime >= 1)
        {
            bezierTime = 0;
        }

        // Quadratic Bezier from the spawn point through the control point to the origin. Example:
        // spawn (10, 0) and control (0, 5) at t = 0.5 give x = 0.25·10 = 2.5 and y = 0.5·5 = 2.5.
        curveX = (1 - bezierTime) * (1 - bezierTime) * (startX)+2 * bezierTime * (1 - bezierTime) *
                controlPtX + bezierTime * bezierTime * (Vector3.zero.x);

        curveY = (1 - bezierTime) * (1 - bezierTime) * (startY)+2 * bezierTime * (1 - bezierTime) *
                controlPtY + bezierTime * bezierTime * (Vector3.zero.y);

        Vector3 move = new Vector3(curveX, curveY, 0);
        transform.position = move;

        FixRotation();
    }

    // Projectile manager getter/setter
    public MoveType MovementType
    {
        get
        {
            return currMovement;
        }
        set
        {
            currMovement = value;
        }
    }

    
    /// <summary>
    /// Only the direction of a value set here survives, because Update renormalizes it and scales
    /// it by Speed on the next frame.
    /// </summary>
    public Vector3 VelocityManager
    {
        get
        {
            return velocity;
        }
        set
        {
            velocity = value;
        }
    }
    
    // Calculate control points for arc
    private void CalculateMidPoint(Vector3 initialPos)
    {
        // The control point is the spawn point's midpoint to the origin turned 90°
        // counter-clockwise, so the arc bows to the left of the straight path; spawn (10, 0) gives
        // (0, 5).
        float x1 = this.position.x / 2;
        float y1 = this.position.y / 2;
        this.controlPtX = -y1;
        this.controlPtY = x1;
    }

    // Rotates the icons to maintain story behind the minigame
    private void FixRotation()
    {
        // Leaves the sprite's up axis pointing at the origin. At the origin itself the direction
        // is zero, Atan2(0, 0) is 0, and the rotation is a fixed 90°.
        var dir = transform.position.normalized;
        float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.AngleAxis(angle + 90, Vector3.forward);
    }

    IEnumerator WaitFunction(float waitTime)
    {
        print("started waiting");
        yield return new WaitForSeconds(waitTime);
        print("stopped waiting");
    }
}
