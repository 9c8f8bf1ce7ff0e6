/*
 * Mute toggle button. The saved "Muted" preference, where 0 or missing means sound on, sets both
 * the button sprite and AudioListener.pause, which pauses all game audio. Awake applies the saved
 * state and UpdateMute flips it.
 */
using UnityEngine;
using UnityEngine.UI;
public class MuteController : MonoBehaviour
{
    public Sprite mutedSprite;
    public Sprite unmutedSprite;

    void Awake()
    {
        if (PlayerPrefs.GetInt("Muted", 0) == 0)
        {
            GetComponent<Image>().sprite = unmutedSprite;
            AudioListener.pause = false;
        }
        else
        {
            GetComponent<Image>().sprite = mutedSprite;
            AudioListener.pause = true;
        }
    }

    /// <summary>
    /// Any nonzero saved value counts as muted, so toggling always writes back a clean 0 or 1
    /// before updating the sprite and audio.
    /// </summary>
    public void UpdateMute()
    {
        if (PlayerPrefs.GetInt("Muted", 0) == 0)
        {
            PlayerPrefs.SetInt("Muted", 1);
            GetComponent<Image>().sprite = mutedSprite;
            AudioListener.pause = true;
        }
        else
        {
            PlayerPrefs.SetInt("Muted", 0);
            GetComponent<Image>().sprite = unmutedSprite;
            AudioListener.pause = false;
        }
    }
}
