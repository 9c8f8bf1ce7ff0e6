using UnityEngine;
using UnityEngine.UI;

public class ComboManager : MonoBehaviour
{
    private const int START_COMBO = 0;

    public float chargeNum;
    public Image comboMeter; //Image of the ComboMeter UI
    public GameObject shieldUp;
    public GameObject shieldDown; //Reference to outer shield
    public LifeCounter lifeCounter;
    public ComboMeterScript animations;
    public GameObject comboAnim;


    public int comboNumber; //current combo number
    private int highestCombo; //highest combo number
    private bool reverted;
    public bool hasShield; //helper variable for powerup

    // Start is called before the first frame update
    void Start()
    {
        if (PlayerPrefs.GetFloat("shopUpgradeCharge") == 0)
            chargeNum = 6;
        else
            chargeNum = PlayerPrefs.GetFloat("shopUpgradeCharge");
        comboNumber = START_COMBO;
        highestCombo = START_COMBO;
        comboMeter.fillAmount = 0f;
        comboAnim.SetActive(false);
        reverted = true; 
        hasShield = false; //helper variable for powerup
    }

    //Gets the highest combo (unused)
    public int HighestCombo
    {
        get { return highestCombo; }
        set { highestCombo = value; }
    }

    // Update is called once per frame
    void Update()
    {
        if (isComboFull() && !shieldUp.activeSelf) //Automatically add shield up if not already up
        {
            Debug.Log("CM Update");
            SetPower();
            shieldUp.SetActive(true);
        }

        UpdateComboMeter();

    }



    //checks to see if the combometer is full
    public bool isComboFull()
    {
        return comboNumber == chargeNum;
    }

    //Adds your combo at a rate of points, updates highest combo.
    public void AddCombo(int thePoints)
    {
        comboNumber += thePoints;
        reverted = false;
        if (comboNumber > highestCombo)
        {
            highestCombo = comboNumber;
        }
    }


    //resets the combo to 0
    public void ClearCombo()
    {
        comboNumber = START_COMBO;

    }

    public void SetPower()
    {
        Debug.Log("(SP)ShieldCounter: "+PlayerPrefs.GetFloat("shopUpgradeShields"));
        Debug.Log("Total Lives: "+lifeCounter.Lives);
        
        
        hasShield = true;
        comboMeter.enabled = false;
        comboAnim.SetActive(true);
        animations.PlayInitComboAnimation();
    }

    //updates the inner and outer shields based on the combo number
    public void UpdateComboMeter()
    {
        if (comboNumber == 0 && lifeCounter.Lives == 0 && !reverted)
        {

            
            comboMeter.fillAmount = 0;
            if (!reverted)   
            {
                reverted = true;
                animations.PlayBreakComboAnimation();
            }
            if (hasShield)
                shieldDown.SetActive(true);
            hasShield = false;
            comboMeter.enabled = true;

        }
        else if (comboNumber <= chargeNum && comboMeter.fillAmount < comboNumber/chargeNum )
        {
            comboMeter.fillAmount += 0.02f;
        }

    }
}
