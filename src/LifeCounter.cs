/*
 * Holds the player's remaining lives, which StateManager decrements on a loss and refills on game
 * over.
 */
using UnityEngine;
using UnityEngine.UI;

public class LifeCounter : MonoBehaviour {
    int lives;
    bool shields;

    void Start() {
        shields = false;
    }
    public int Lives {
        get { return lives; }
        set { lives = value; }
    }
}
