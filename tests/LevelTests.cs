using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
    static ProjectileManager Level(int level)
    {
        LevelProgression.instance.CurrentLevel = level;
        LevelProgression.instance.InitializeCurrentLevel();
        return Game.Get<ProjectileManager>("SpawnManager");
    }

    // Spawns count projectiles at once, as GamePlay's SpawnProjectiles does when their time is due.
    static List<GameObject> Spawn(float random, float triad, float adjacent, int count)
    {
        ProjectileManager manager = Game.Get<ProjectileManager>("SpawnManager");
        manager.ClearProjectiles();
        manager.RandomChance = random;
        manager.TriadChance = triad;
        manager.AdjacentChance = adjacent;
        manager.Frequency = 0;
        List<GameObject> spawned = new List<GameObject>();
        for (int i = 0; i < count; i++)
        {
            manager.SpawnProjectiles();
            spawned.Add(manager.goodProjectileNum.Concat(manager.badProjectileNum).Concat(manager.powerupProjectileNum).Except(spawned).Single());
        }
        return spawned;
    }

    [Fact]
    public void InitializeCurrentLevelStagesSpeedAndFrequencyByBlocksOfFour()
    {
        Game.Play();
        // level, speed, frequency: 4 + 0.5 per block (+ 0.5 at remainder 3), 1.2 - 0.005 per
        // block (- 0.005 at remainders 1 to 3, but not at the zigzag levels 11 and 14).
        float[,] cases = { { 3, 4.5f, 1.195f }, { 4, 4.5f, 1.195f }, { 7, 5f, 1.19f }, { 10, 5f, 1.185f }, { 11, 5.5f, 1.19f }, { 14, 5.5f, 1.185f } };
        for (int i = 0; i < cases.GetLength(0); i++)
        {
            ProjectileManager manager = Level((int)cases[i, 0]);
            Assert.Equal(cases[i, 1], manager.Speed, 4);
            Assert.Equal(cases[i, 2], manager.Frequency, 4);
        }
        Assert.False(Game.Errors());
    }

    [Fact]
    public void LevelsZeroToNineteenHaveFixedProjectileMixes()
    {
        Game.Play();
        // straight, shield, arc, slowdown, swirly, clear, egyptian, zigzag, jump
        Dictionary<int, float[]> mixes = new Dictionary<int, float[]>
        {
            { 0, new[] { 100f, 0, 0, 0, 0, 0, 0, 0, 0 } },
            { 3, new[] { 80f, 3, 17, 0, 0, 0, 0, 0, 0 } },
            { 5, new[] { 70f, 3, 10, 0, 0, 0, 17, 0, 0 } },
            { 7, new[] { 62f, 3, 15, 5, 0, 0, 15, 0, 0 } },
            { 11, new[] { 52f, 3, 12, 3, 15, 3, 12, 0, 0 } },
            { 19, new[] { 40f, 3, 20, 3, 10, 3, 21, 0, 0 } },
        };
        foreach (KeyValuePair<int, float[]> mix in mixes)
        {
            ProjectileManager m = Level(mix.Key);
            Assert.Equal(mix.Value, new[] { m.StraightChance, m.ShieldChance, m.ArcChance, m.SlowdownChance, m.SwirlyboiChance,
                m.ClearChance, m.EgyptianChance, m.ZigZagChance, m.JumpChance });
        }
        Assert.False(Game.Errors());
    }

    // Each move type is picked by its own chance; a good jump is a kitty, not a powerup.
    [Fact]
    public void SwirlyAndJumpArePickedByTheirOwnChances()
    {
        Game.Play();
        ProjectileManager manager = Level(0);
        manager.StraightChance = 0;
        manager.SwirlyboiChance = 100;
        foreach (GameObject p in Spawn(100, 0, 0, 10)) Assert.Equal(ProjectileMovement.MoveType.SWIRLYBOI, p.GetComponent<ProjectileMovement>().MovementType);
        manager.SwirlyboiChance = 0;
        manager.JumpChance = 100;
        List<GameObject> jumps = Spawn(100, 0, 0, 10);
        foreach (GameObject p in jumps) Assert.Equal(ProjectileMovement.MoveType.JUMP, p.GetComponent<ProjectileMovement>().MovementType);
        Assert.Contains(jumps, p => p.tag == "ProjectileGood");
        Assert.DoesNotContain(jumps, p => p.tag != "ProjectileGood" && p.tag != "ProjectileBad");
        Assert.False(Game.Errors());
    }

    [Fact]
    public void PatternsSpawnOnTheCircleThroughTheScreenCorner()
    {
        Game.Play();
        // Camera size 10 on a 1080 x 1920 screen: the corner is at (5.625, 10).
        float radius = System.MathF.Sqrt(5.625f * 5.625f + 10 * 10);
        // A pattern ends when its next location is asked for: that fourth one is a random one.
        List<Vector3> triad = Spawn(0, 100, 0, 4).ConvertAll(p => p.transform.position);
        List<Vector3> adjacent = Spawn(0, 0, 100, 4).ConvertAll(p => p.transform.position);
        foreach (Vector3 at in triad.Concat(adjacent)) Assert.Equal(radius, at.magnitude, 3);
        Assert.Equal(120f, Vector3.Angle(triad[0], triad[1]), 1);
        Assert.Equal(120f, Vector3.Angle(triad[1], triad[2]), 1);
        Assert.Equal(120f, Vector3.Angle(triad[2], triad[0]), 1);
        for (int i = 1; i < 4; i++) Assert.Equal(2f * i, Vector3.Angle(adjacent[0], adjacent[i]), 1);
        Assert.False(Game.Errors());
    }
}
