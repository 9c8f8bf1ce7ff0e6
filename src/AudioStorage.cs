/*
 * Keeps the game's sound-effect clips, which are assigned in the Inspector, and exposes each one
 * through a read-only property. Collision reads these clips and plays them on a shared
 * AudioSource. Awake caches that source from the "AudioCollisions" object so that setAudio can
 * mute it whenever GlobalControl.Instance.Audio is false.
 */
using UnityEngine;

public class AudioStorage : MonoBehaviour
{
    //list of all the audio clips for the game
    public AudioClip goodOnShield;
    public AudioClip goodOnShield2;
    public AudioClip badOnShield;
    public AudioClip goodOnCenter;
    public AudioClip gameOver;
    public AudioClip powerUp;
    public AudioClip revertPower;
    private AudioSource audioSource;

    //To clips for public methods
    public AudioClip GoodOnShieldSound
    {
        get { return goodOnShield; }
    }

    public AudioClip GoodOnShieldSound2
    {
        get { return goodOnShield2; }
    }

    public AudioClip BadOnShieldSound
    {
        get { return badOnShield; }
    }

    public AudioClip GoodOnCenterSound
    {
        get { return goodOnCenter; }
    }

    public AudioClip GameOverSound
    {
        get { return gameOver;  }
    }

    public AudioClip PowerUpSound
    {
        get { return powerUp; }
    }

    public AudioClip RevertPowerSound
    {
        get { return revertPower; }
    }

    //Used to grab and activate the sound effects 
    private void setAudio()
    {
        // Mute is the inverse of the global audio flag, so a true flag leaves the source audible.
        audioSource.mute = !GlobalControl.Instance.Audio;
        print("here in Audio");
    }
    private void Awake()
    {
        // Collision looks up the same "AudioCollisions" object, so both scripts drive one shared
        // AudioSource.
        audioSource = GameObject.Find("AudioCollisions").GetComponent<AudioSource>();
    }
}
