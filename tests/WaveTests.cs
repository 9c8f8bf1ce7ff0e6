using UnityEngine;
using Xunit;

public class WaveTests
{
    [Fact]
    public void Job10_MusicFollowsTheStages()
    {
        Game.Play();
        Assert.Equal("SuburbSong", Game.Music());
        for (int wave = 1; wave < 7; wave++) Game.WinWave();
        Assert.Equal("SuburbSong", Game.Music());
        Game.WinWave();
        Assert.True(GameObject.Find("City1").activeSelf);
        Assert.Equal("CitySong", Game.Music());
        for (int wave = 8; wave < 12; wave++) Game.WinWave();
        Assert.Equal("CitySong", Game.Music());
        Game.WinWave();
        Assert.True(GameObject.Find("Space").activeSelf);
        Assert.Equal("SpaceSong", Game.Music());
        Assert.False(Game.Errors());
    }
}
