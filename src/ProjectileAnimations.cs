/*
 * Owns the screen-clear and freeze particle effects that Collision switches on and off when
 * power-ups reach the centre.
 */
using UnityEngine;

public class ProjectileAnimations : MonoBehaviour
{
    public GameObject ScreenClearActive;
    public GameObject FreezeActive;
    // Start is called before the first frame update
    void Start()
    {
        // Both systems are started, then hidden. Collision later activates them and stops them
        // again.
        FreezeActive.GetComponent<ParticleSystem>().Play();
        ScreenClearActive.GetComponent<ParticleSystem>().Play();
        ScreenClearActive.SetActive(false);
        FreezeActive.SetActive(false);
        

    }

    void Update()
    {

    }

    private void FixedUpdate()
    {

    }
}
