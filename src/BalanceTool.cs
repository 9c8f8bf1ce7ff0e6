/*
 * Runs a tuning panel. It reads speed, spawn frequency and seven percentage sliders from UI
 * objects found by name. When the input passes its checks, it writes the values into
 * ProjectileManager and restarts the round. RestartClick is the only public entry point. It
 * validates the input before UpdateAll parses anything, so float.Parse never sees text that failed
 * float.TryParse.
 */
using UnityEngine;
using UnityEngine.UI;
public class BalanceTool : MonoBehaviour
{

    private ProjectileManager projectileManager;
    private ShieldController shieldController;
    private InputField speed;
    private InputField frequency;
    private Slider zigZag;
    private Slider arc;
    private Slider egyptian;
    private Slider straight;
    private Slider random;
    private Slider adjacent;
    private Slider triad;
    private Text status;

    /// <summary>
    /// Each lookup needs a scene object with that exact name, and a matching UI component on it or
    /// one of its children.
    /// </summary>
    void Awake()
    {
        speed = GameObject.Find("Speed").GetComponentInChildren<InputField>();
        frequency = GameObject.Find("Frequency").GetComponentInChildren<InputField>();
        zigZag = GameObject.Find("ZigZag").GetComponentInChildren<Slider>();
        straight = GameObject.Find("Straight").GetComponentInChildren<Slider>();
        arc = GameObject.Find("Arc").GetComponentInChildren<Slider>();
        egyptian = GameObject.Find("Egyptian").GetComponentInChildren<Slider>();
        random = GameObject.Find("Random").GetComponentInChildren<Slider>();
        adjacent = GameObject.Find("Adjacent").GetComponentInChildren<Slider>();
        triad = GameObject.Find("Triad").GetComponentInChildren<Slider>();
        status = GameObject.Find("Status").GetComponent<Text>();
        projectileManager = GameObject.Find("SpawnManager").GetComponent<ProjectileManager>();
        shieldController = GameObject.Find("ShieldManager").GetComponent<ShieldController>();
    }

    public void RestartClick()
    {
        // All four checks must pass. The slider sums may equal 100 but may not exceed it, and both
        // text fields must parse as floats in the current culture.
        if (ValidateMovement() && ValidatePattern() && float.TryParse(speed.text, out _) && float.TryParse(frequency.text, out _))
        {
            status.text = "Valid Input!";
            // Values are applied before the clear and respawn, so the new projectiles use the new
            // settings. The panel then hides itself.
            UpdateAll();
            projectileManager.ClearProjectiles();
            projectileManager.SpawnProjectiles();
            shieldController.ResetShields();
            gameObject.SetActive(false);
        }
        else
        {
            status.text = "Invalid Input";
        }

    }


    private void UpdateAll()
    {
        projectileManager.Speed = float.Parse(speed.text);
        projectileManager.Frequency = float.Parse(frequency.text);

        // The slider names and the chance properties do not match one to one. ZigZag feeds
        // SlowdownChance and Egyptian feeds ShieldChance.
        projectileManager.StraightChance = straight.value;
        projectileManager.SlowdownChance = zigZag.value;
        projectileManager.ArcChance = arc.value;
        projectileManager.ShieldChance = egyptian.value;

        projectileManager.RandomChance = random.value;
        projectileManager.AdjacentChance = adjacent.value;
        projectileManager.TriadChance = triad.value;

    }

    /// <summary>
    /// Sums the four movement sliders. For example, 40 + 30 + 20 + 20 = 110 is rejected, and 40 +
    /// 30 + 20 + 10 = 100 is accepted.
    /// </summary>
    private bool ValidateMovement()
    {
        float totalMovement = 0f;
        totalMovement += zigZag.value;
        totalMovement += straight.value;
        totalMovement += arc.value;
        totalMovement += egyptian.value;

        if (totalMovement > 100)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Applies the same limit to the three pattern sliders. The movement and pattern groups are
    /// capped separately, so each group can reach 100 on its own.
    /// </summary>
    private bool ValidatePattern()
    {
        float totalPattern = 0f;
        totalPattern += random.value;
        totalPattern += adjacent.value;
        totalPattern += triad.value;
        if(totalPattern > 100)
        {
            return false;
        }
        return true;
    }
}
