/*
 * Test helper: a new start of the player for each test, with its own saved values, and short
 * ways to play it as a player does.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Game
{
    static readonly string Prefs = Path.Combine(Path.GetTempPath(), "player-tests-" + System.Environment.ProcessId + ".txt");

    /// <summary>Starts the player; played: a save from an earlier run that finished the tutorial.</summary>
    public static void Start(bool played = false)
    {
        File.WriteAllText(Prefs, played ? "HasPlayed\tint\t1\n" : "");
        Phone.Start(Prefs);
        Random.InitState(7);
    }

    public static List<string> Do(params string[] commands)
    {
        List<string> output = new List<string>();
        foreach (string command in commands) output.AddRange(Phone.Do(command));
        return output;
    }

    /// <summary>A second run: the title, the start tap, the intro and its bass drop, until spawning starts.</summary>
    public static void Play()
    {
        Start(played: true);
        Do("wait 4", "tap StartButton", "wait 4.3");
        Assert.Equal(StateManager.GameState.GAME_PLAY, StateManager.instance.CurrentState);
    }

    /// <summary>All eight shields on: the wave is won; waits until play goes on at the next wave.</summary>
    public static void WinWave()
    {
        foreach (GameObject shield in ShieldOrientation.instance.ShieldList) ShieldController.instance.TurnOnShield(shield);
        Do("wait 3.7");
    }

    /// <summary>A swipe from one screen point to another; returns how far FullShield turned, in degrees.</summary>
    public static float Swipe(float x1, float y1, float x2, float y2)
    {
        Transform ring = GameObject.Find("FullShield").transform;
        float before = Mathf.Atan2(ring.up.y, ring.up.x) * Mathf.Rad2Deg;
        Do($"touch {x1} {y1}", "wait 0.05", $"touch {x2} {y2}", "wait 0.05", "release", "wait 0.05");
        return ((Mathf.Atan2(ring.up.y, ring.up.x) * Mathf.Rad2Deg - before) % 360 + 540) % 360 - 180;
    }

    /// <summary>A projectile of the game's prefab n (0 to 14) coming at the ring from the angle, as the spawner sends one.</summary>
    public static GameObject Shoot(int prefab, float angle, float radius = 8)
    {
        ProjectileManager projectiles = Get<ProjectileManager>("SpawnManager");
        Vector3 at = new Vector3(radius * Mathf.Sin(angle * Mathf.Deg2Rad), radius * Mathf.Cos(angle * Mathf.Deg2Rad), 0);
        GameObject shot = Object.Instantiate(projectiles.projectilePrefabs[prefab], at, Quaternion.identity);
        (shot.tag == "ProjectileGood" ? projectiles.goodProjectileNum : shot.tag == "ProjectileBad" ? projectiles.badProjectileNum : projectiles.powerupProjectileNum).Add(shot);
        return shot;
    }

    /// <summary>The eight shields in ring order (0 at the top, then clockwise by 45 degrees).</summary>
    public static List<GameObject> Shields() { return ShieldOrientation.instance.ShieldList; }
    public static bool On(int shield) { return ShieldController.instance.CheckOn(Shields()[shield]); }

    public static string Music() { return Get<AudioSource>("Music").clip.name; }

    public static T Get<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
    public static bool Logged(string line) { return Engine.Log.Contains(line); }
    public static bool Errors() { return Engine.Log.Exists(l => l.StartsWith("Error: ")); }
}
