/*
 * Plays the menu track or one of three level tracks on a single AudioSource. Each Play method
 * swaps the clip, restarts playback and sets exactly one of four public flags to true. Other code
 * can read those flags to find which track is active.
 */
using UnityEngine;

public class BackgroundMusic : MonoBehaviour
{
    public AudioClip suburbSong;
    public AudioClip citySong;
    public AudioClip spaceSong;
    public AudioClip mainMenuSong;
    public AudioSource backgroundAudio;
    public bool mainMenuPlaying;
    public bool suburbPlaying;
    public bool cityPlaying;
    public bool spacePlaying;
    

    /// <summary>
    /// The four flag writes in each method keep one flag true at a time. A new Play method must
    /// clear every other flag in the same way.
    /// </summary>
    public void PlayMainMenu()
    {
        backgroundAudio.clip = mainMenuSong;
        backgroundAudio.Play();
        mainMenuPlaying = true;
        suburbPlaying = false;
        cityPlaying = false;
        spacePlaying = false;
    }

    public void PlaySuburb()
    {
        backgroundAudio.clip = suburbSong;
        backgroundAudio.Play();
        mainMenuPlaying = false;
        suburbPlaying = true;
        cityPlaying = false;
        spacePlaying = false;
    }

    public void PlayCity()
    {
        // PlayCity and PlaySpace stop the source before they swap the clip, and the menu and
        // suburb methods do not.
        backgroundAudio.Stop();
        backgroundAudio.clip = citySong;
        backgroundAudio.Play();
        mainMenuPlaying = false;
        suburbPlaying = false;
        cityPlaying = true;
        spacePlaying = false;
    }

    public void PlaySpace()
    {
        backgroundAudio.Stop();
        backgroundAudio.clip = spaceSong;
        backgroundAudio.Play();
        mainMenuPlaying = false;
        suburbPlaying = false;
        cityPlaying = false;
        spacePlaying = true;
    }
}
