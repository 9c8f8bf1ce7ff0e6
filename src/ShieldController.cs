/*
 * Controls the shields that ShieldOrientation lists on the ShieldManager object, with each method
 * setting a shield's sprite, renderer, Animator parameters or sparks for one state change. The
 * checks read that state back: on comes from SpriteRenderer.enabled and broken from the Animator's
 * Damaged bool. Anything else that toggles those values changes their answers too.
 * CheckActiveRatio feeds ProjectileManager's prefab choice. Awake stores the component in the
 * static instance, so with several copies the last to wake wins.
 */
using UnityEngine;

// Handles weird boss mechanics.
public class ShieldController : MonoBehaviour {
    public static ShieldController instance;

    ShieldOrientation shieldOrientation;

    // Sprites
    public Sprite brokenShield;
    public Sprite fullShield;
    public Sprite brokenShieldPulse;
    public Sprite fullShieldPulse;
    public Sprite destroyShield;
    public Sprite buildShield;

    private void Awake()
    {
        instance = this;
        shieldOrientation = GameObject.Find("ShieldManager").GetComponent<ShieldOrientation>();
    }

    // Turns on the shield
    public void TurnOnShield(GameObject shield)
    {
        shield.GetComponent<SpriteRenderer>().sprite = fullShield;
        shield.GetComponent<SpriteRenderer>().enabled = true;
        shield.GetComponent<Animator>().enabled = true;

        // These bools are reset only when StateManager reports no background movement; otherwise a
        // previously broken shield keeps Damaged, and CheckBroken still reports it.
        if (!StateManager.instance.backgroundMovement)
        {
            shield.GetComponent<Animator>().SetBool("UnDamaged", true);
            shield.GetComponent<Animator>().SetBool("Damaged", false);
        }
    }

    // Turns off the shield
    public void TurnOffShield(GameObject shield)
    {
        shield.GetComponent<SpriteRenderer>().enabled = false;
        shield.GetComponent<Animator>().enabled = false;
    }

    // Changes to the damaged shield sprite and triggers particle effects.
    public void BreakShield(GameObject shield)
    {
        shield.GetComponent<SpriteRenderer>().sprite = brokenShield;


        shield.GetComponent<Animator>().SetBool("UnDamaged", false);
        shield.GetComponent<Animator>().SetBool("Damaged", true);
        // The sparks are away from the shield until SparkSystem brings them back
        ParticleSystem sparks = shield.GetComponentInChildren<ParticleSystem>();
        if (sparks != null)
        {
            sparks.Play();
            // Unparenting keeps the sparks where they are in the world. GetComponentInChildren
            // searches only the shield and its children, so later breaks find no sparks until they
            // are reparented.
            sparks.gameObject.transform.parent = null;
        }


    }

    // Damaged shield pulse effect.
    public void PulseBreakShield(GameObject shield)
    {
        shield.GetComponent<SpriteRenderer>().sprite = brokenShieldPulse;
        shield.GetComponent<Animator>().SetTrigger("Pulse");


    }

    // Full sheild pulse effect.
    public void PulseFullShield(GameObject shield)
    {
        shield.GetComponent<SpriteRenderer>().sprite = fullShieldPulse;
        shield.GetComponent<Animator>().SetTrigger("Pulse");

    }

    // Destroys the shield
    public void DestroyShield(GameObject shield)
    {
        shield.GetComponent<SpriteRenderer>().sprite = destroyShield;
        // Clearing Damaged before the Destroy trigger makes CheckBroken false afterwards. The
        // renderer stays enabled, so CheckOn still counts the shield as on.
        shield.GetComponent<Animator>().SetBool("UnDamaged", true);
        shield.GetComponent<Animator>().SetBool("Damaged", false);
        shield.GetComponent<Animator>().SetBool("Create", false);

        shield.GetComponent<Animator>().SetTrigger("Destroy");
    }

    // Builds the shield
    public void BuildShield(GameObject shield)
    {
        shield.GetComponent<SpriteRenderer>().sprite = buildShield;
        shield.GetComponent<Animator>().SetTrigger("Create2");
        shield.GetComponent<Animator>().SetBool("Create", true);
    }

    // Checks to see if the shield is broken
    public bool CheckBroken(GameObject shield)
    {
        if (shield.GetComponent<Animator>().GetBool("Damaged"))
        {
            return true;
        }

        return false;
    }

    // Checks to see if the shield is on
    public bool CheckOn(GameObject shield)
    {
        if (shield.GetComponent<SpriteRenderer>().enabled)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Switches every shield off, then turns back on only index 0 and index Count/2 (integer
    /// division): 8 shields leave 0 and 4 on, 7 leave 0 and 3, and 1 leaves only 0. An empty list
    /// does nothing.
    /// </summary>
    public void ResetShields()
    {
        for (int i = 0; i < shieldOrientation.ShieldList.Count; i++)
        {
            TurnOffShield(shieldOrientation.ShieldList[i]);
            if (i == 0 || i == shieldOrientation.ShieldList.Count / 2) {
                TurnOnShield(shieldOrientation.ShieldList[i]);
            }
        }
    }

    // Is the boss at full health
    public bool CheckFull()
    {
        // An empty list counts as full.
        for (int i = 0; i < shieldOrientation.ShieldList.Count; i++)
        {
            if (!CheckOn(shieldOrientation.ShieldList[i]))
            {
                return false;
            }
        }

        return true;
    }

    // Retrieve total health.
    public float CheckActiveRatio()
    {

        int activeCount = 0;
        for (int i = 0; i < shieldOrientation.ShieldList.Count; i++)
        {
            if (CheckOn(shieldOrientation.ShieldList[i]))
            {
                activeCount++;
            }
        }

        // Example: 3 of 8 on gives 0.375. The cast makes the division fractional, and with an
        // empty list 0/0 gives NaN.
        return (float)activeCount / shieldOrientation.ShieldList.Count;
    }
}
