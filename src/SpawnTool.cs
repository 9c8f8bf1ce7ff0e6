/*
 * Hands out spawn points on a circle around the world origin, with the radius set from the screen
 * corner. For RANDOM every request gets a new random point. For TRIAD and ADJACENT the first
 * request builds 3 or 4 points, later requests return them one by one, and the request after the
 * last marks PatternComplete and returns a random point. ProjectileManager sets Pattern again only
 * once PatternComplete is true.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpawnTool : MonoBehaviour
{
    public enum PatternType
    {
        RANDOM,
        TRIAD,
        ADJACENT
    }

    /// <summary>
    /// ADJACENT spots are 2° apart, so four of them span 6°; TRIAD spots are 120° apart around the
    /// whole circle.
    /// </summary>
    private const int NUM_ADJACENT = 4;
    private const int NUM_TRIAD = 3;

    private List<Vector3> adjacentLocations;
    private List<Vector3> triadLocations;

    private float distance;
    /// <summary>
    /// True while a built point list is being handed out; cleared when it runs out so the next
    /// request builds a fresh one.
    /// </summary>
    private bool locationsCreated;
    private bool patternComplete;

    private int projectileIndex;
    private int projectileMaxIndex;

    private PatternType pattern;

    public bool PatternComplete
    {
        get
        {
            return patternComplete;
        }

        set
        {
            patternComplete = value;
        }
    }

    public PatternType Pattern
    {
        get
        {
            return pattern;
        }

        set
        {
            pattern = value;
        }
    }

    // Getting initial variables
    private void Start()
    {
        pattern = PatternType.RANDOM;
        locationsCreated = false;
        // Starts true so the first ProjectileManager spawn rolls a pattern.
        patternComplete = true;
        adjacentLocations = new List<Vector3>();
        triadLocations = new List<Vector3>();
        // Reads Camera.main and the screen size once; the radius changes only if GetDistance is
        // called again.
        GetDistance();
    }

    // Spawn patterns writted in a switch statement. Spawns random alone or a pattern given by the 
    // getter/setter Pattern.
    public Vector3 GetPatternLocation()
    {

        switch (pattern)
        {
            case PatternType.RANDOM:
            {
                return GetRandomPosition();
            }
            case PatternType.TRIAD:
            {
                if (!locationsCreated)
                {
                    GetTriadLocations();
                }
                if (projectileIndex < projectileMaxIndex)
                {
                    Vector3 position = triadLocations[projectileIndex];
                    projectileIndex++;
                    return position;
                }
                else
                {
                    patternComplete = true;
                    locationsCreated = false;
                    
                    // The request that finds the points used up still returns a random point, so
                    // each pattern yields one extra projectile after its group.
                    return GetRandomPosition();
                }
            }
            case PatternType.ADJACENT:
            {
                if (!locationsCreated)
                {
                    GetAdjacentLocations();
                }
                if (projectileIndex < projectileMaxIndex)
                {
                    Vector3 position = adjacentLocations[projectileIndex];
                    projectileIndex++;
                    return position;
                }
                else
                {
                    patternComplete = true;
                    locationsCreated = false;
                    return GetRandomPosition();
                }
            }
        }

        return GetRandomPosition();
    }

    // Random position gets a random position
    private Vector3 GetRandomPosition()
    {
        Vector3 center = Vector3.zero;
        float angle = SelectAngle();
        return GetCirclePosition(angle, center);
    }

    // Gets a random position on the User Defined Circle. 
    private Vector3 GetCirclePosition(float angle, Vector3 center)
    {
        Vector3 position;
        // Angles are in degrees, measured clockwise from +y: 0° gives (0, distance), 90° gives
        // (distance, 0) and 180° gives (0, -distance).
        position.x = center.x + distance * Mathf.Sin(angle * Mathf.Deg2Rad);
        position.y = center.y + distance * Mathf.Cos(angle * Mathf.Deg2Rad);
        position.z = center.z;

        return position;
    }

    // Initializes projectile placement on the user defined circle
    public void GetDistance()
    {
        // The radius is the distance from the origin to the world point under the screen's
        // top-right corner; a corner at (8, 6) gives 10.
        Vector3 positionBarelyVisible = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
        float xPtSquared = Mathf.Pow(positionBarelyVisible.x, 2);
        float yPtSquared = Mathf.Pow(positionBarelyVisible.y, 2);
        distance = Mathf.Pow(xPtSquared + yPtSquared, 1.0f / 2.0f);
    }

    // Triad makes three projectiles equidistance from each other (120 degrees)
    private void GetTriadLocations()
    {
        patternComplete = false;
        locationsCreated = true;
        triadLocations.Clear();

        Vector3 center = Vector3.zero;
        float startAngle = SelectAngle();

        for (int i = 0; i < NUM_TRIAD; i++)
        {
            // Angles past 360 need no wrapping, since Sin and Cos repeat every 360°.
            float angle = startAngle + 120 * i;
            Vector3 position = GetCirclePosition(angle, center);
            triadLocations.Add(position);
        }

        projectileIndex = 0;
        projectileMaxIndex = triadLocations.Count;
    }

    // Initializes the adjacent spawns
    private void GetAdjacentLocations()
    {
        patternComplete = false;
        locationsCreated = true;
        adjacentLocations.Clear();

        Vector3 center = Vector3.zero;
        float startAngle = SelectAngle();

        for (int i = 0; i < NUM_ADJACENT; i++)
        {
            float angle = startAngle + 2 * i;
            Vector3 position = GetCirclePosition(angle, center);
            adjacentLocations.Add(position);
        }

        projectileIndex = 0;
        projectileMaxIndex = adjacentLocations.Count;
    }

    // Select angle on user defined cirlce based off of user handedness
    private float SelectAngle()
    {
        float angle;
        // Integer Random.Range excludes the maximum, so handSide is 1, 2 or 3 with equal odds and
        // angles are whole degrees: 0–69, 290–359 or 110–249. The stretches 70–109 and 250–289,
        // around the right and left sides, are never chosen.
        float handSide = UnityEngine.Random.Range(1, 4);
        if (handSide == 1)
        {
            angle = UnityEngine.Random.Range(0, 70);
        }
        else if (handSide == 2)
        {
            angle = UnityEngine.Random.Range(290, 360);
        }
        else
        {
            angle = UnityEngine.Random.Range(110, 250);
        }

        return angle;
    }
}
