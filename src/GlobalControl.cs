/*
 * Holds settings that survive scene loads: the first copy to awake is kept with DontDestroyOnLoad,
 * and any later copy is destroyed. Awake resets difficulty, sensitivity and audio to their
 * defaults. It turns the tutorial on when the HasPlayed pref is 0, which is also the value when
 * the pref was never saved.
 */
using UnityEngine;


public class GlobalControl : MonoBehaviour {

    const float INITIAL_SENSITIVITY = 4;

    public static GlobalControl Instance;
    /// <summary>
    /// StateManager reads this as the starting level of the tutorial run.
    /// </summary>
    public int currentDifficulty;
    public float rotationSensitivity;
    public bool audioOn;
    public bool tutorialActive;

    public int CurrentDifficulty {
        get { return currentDifficulty; }
        set { currentDifficulty = value; }
    }

    public float CurrentSensitivity {
        get { return rotationSensitivity; }
        set { rotationSensitivity = value; }
    }

    public bool Audio {
        get { return audioOn; }
        set { audioOn = value; }
    }

	void Awake () {

        //check if there's already an instance of global control for persistence
        if (Instance == null) {

            DontDestroyOnLoad(gameObject);
            Instance = this;
        } else if (Instance != this) {
            Destroy(gameObject);
        }
		
        //initialized these values just in case cause sometimes prefs we set by previous play is off
        currentDifficulty = 0;
        rotationSensitivity = INITIAL_SENSITIVITY;
        audioOn = false;

        //check if this is the first time playing
        if (PlayerPrefs.GetInt("HasPlayed") == 0) {

            //this is the first time, should play the tutorial
            tutorialActive = true;

        } else {
            tutorialActive = false;
        }
	}
}
