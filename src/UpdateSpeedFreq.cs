/*
 * Connects four sliders to the live projectile speed and spawn frequency and to the per-level
 * speed and frequency steps in LevelProgression. Each Update method writes one slider's value to
 * its target, then relabels that slider with its title plus the value now stored.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpdateSpeedFreq : MonoBehaviour
{
    public LevelProgression levelProgression;
    public ProjectileManager projectileManager;
    public Slider[] sliders;
    public Text[] sliderTexts;
    public string[] titles;

    /// <summary>
    /// The enum values 0 to 3 index three parallel arrays. sliders, sliderTexts and titles must
    /// therefore share this order and hold at least four entries each.
    /// </summary>
    private enum Sliders
    {
        curSpeed, incrSpeed, curSpawnTimer, decrSpawnTimer
    }

    public void UpdateCurrentSpeed()
    {
        projectileManager.Speed = sliders[(int)Sliders.curSpeed].value;
        // The label is the title followed by the stored value. A title "Speed: " and a value of 5
        // give "Speed: 5".
        sliderTexts[(int)Sliders.curSpeed].text = titles[(int)Sliders.curSpeed] + projectileManager.Speed;
    }

    public void UpdateIncreaseSpeed()
    {
        levelProgression.SPEED_INC = sliders[(int)Sliders.incrSpeed].value;
        sliderTexts[(int)Sliders.incrSpeed].text = titles[(int)Sliders.incrSpeed] + levelProgression.SPEED_INC;
    }

    public void UpdateCurrentSpawnTimer()
    {
        projectileManager.Frequency = sliders[(int)Sliders.curSpawnTimer].value;
        sliderTexts[(int)Sliders.curSpawnTimer].text = titles[(int)Sliders.curSpawnTimer] + projectileManager.Frequency;
    }

    public void UpdateDecreaseSpawnTimer()
    {
        levelProgression.FREQ_CHANGE = sliders[(int)Sliders.decrSpawnTimer].value;
        sliderTexts[(int)Sliders.decrSpawnTimer].text = titles[(int)Sliders.decrSpawnTimer] + levelProgression.FREQ_CHANGE;
    }
}
