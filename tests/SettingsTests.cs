using UnityEngine;
using Xunit;

public class SettingsTests
{
    [Fact]
    public void Job19_SensitivitySliderSetsHowFarASwipeTurnsTheRing()
    {
        Game.Play();
        float atFour = Game.Swipe(800, 960, 800, 1100);
        Game.Do("tap SettingsButton", "wait 0.5", "slide SensitivitySlider 8");
        Assert.Contains("SensitivityText: \"Sensitivity: 8\"", Game.Do("show"));
        Assert.Equal(8f, UserControls.instance.rotationSensitivity);
        Game.Do("tap CloseButton");
        float atEight = Game.Swipe(800, 960, 800, 1100);
        Assert.True(atFour > 1f);
        Assert.Equal(2 * atFour, atEight, 2);
        Assert.False(Game.Errors());
    }
}
