/*
 * Drives one upgrade row in the shop. Start casts the assigned option to ShopUpgrade and reads the
 * value saved under playPrefRef. It recovers the current level by finding that value in
 * upgradeValues; if nothing matches, it falls back to level 0 and saves that level's value.
 * Upgrade spends saved "Credits" to go up one level and saves the new value. UpdateUI then shows
 * the level and the next cost.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeController : ShopObjectController
{
    [SerializeField] public Text headerText;
    [SerializeField] public Image iconUI;
    [SerializeField] public Text stateText;
    [SerializeField] public Text costText;
    private float currentModifier;
    private int currentLevel;
    private ShopUpgrade upgrade;
    private bool converted;
    private bool reset = true;
    private void Start()
    {
        //Convert base value to upgrade
        if (baseObject is ShopUpgrade)
        {
            upgrade = (baseObject as ShopUpgrade);
            converted = true;
        }

        if (baseObject != null && upgrade != null)
        {
            //Find Current Upgrade Value
            currentModifier = PlayerPrefs.GetFloat(upgrade.playPrefRef);

            //Find Current Upgrade Name 
            for (int i = 0; i < upgrade.upgradeValues.Count; i++)
            {

                // The level is found by exact float match of the saved value, not by a stored
                // index. If values repeat, the last matching index wins. A missing key reads as 0,
                // which matches only if some level's value is 0.
                if (currentModifier == upgrade.upgradeValues[i])
                {
                    reset = false;
                    currentLevel = i;
                }
            }
            //Invalid Value, Set to Base Upgrade Value
            if (reset)
            {
                // currentLevel is still its default of 0 here, so the saved value and the
                // displayed level agree on the base level.
                currentModifier = upgrade.upgradeValues[0];
                PlayerPrefs.SetFloat(upgrade.playPrefRef, currentModifier);
            }

            if (headerText != null && baseObject.optionName != null)
            {
            
                headerText.text = baseObject.optionName;
            }
            if (iconUI != null && upgrade.upgradeIcon != null)
            {
            
                iconUI.sprite = upgrade.upgradeIcon;
            }

            UpdateUI();
        }
    }
    /// <summary>
    /// Buys one level only when a higher level exists and the credits cover
    /// upgradeCosts[currentLevel]. Example: values [1, 1.5, 2], costs [10, 20], 15 credits at level
    /// 0. This pays 10, moves to level 1 and saves 1.5. A second call needs 20 and does nothing.
    /// </summary>
    public void Upgrade()
    {
        //Check If Upgrade Is Possible
        if (converted && currentLevel < upgrade.upgradeValues.Count - 1 && PlayerPrefs.GetInt("Credits") >= upgrade.upgradeCosts[currentLevel])
        {   
            //Pay and Upgrade
            PlayerPrefs.SetInt("Credits", PlayerPrefs.GetInt("Credits") - upgrade.upgradeCosts[currentLevel]);
            // The guard above already ensures there is a level left, so this branch always
            // increments; the else branch only clamps.
            if (currentLevel < upgrade.upgradeValues.Count - 1)
            {
                currentLevel++;

            }
            else
            {
                currentLevel = upgrade.upgradeValues.Count - 1;
            }
            currentModifier = upgrade.upgradeValues[currentLevel];
            PlayerPrefs.SetFloat(upgrade.playPrefRef, currentModifier);
            //Update UI
            UpdateUI();
        }
    }
    private void UpdateUI()
    {
        if(stateText != null && upgrade.upgradeNames[currentLevel] != null)
        {

            // Level 0 is the base, so the maximum shown is Count - 1. Example: three values give
            // "name 0/2" up to "name 2/2".
            stateText.text = upgrade.upgradeNames[currentLevel] + " " + (currentLevel ) + "/" + (upgrade.upgradeValues.Count - 1);
        }
        if (costText != null)
        {
            // At the top level there is no next cost, so the label shows "Max" instead of indexing
            // past the last cost.
            if (currentLevel < upgrade.upgradeValues.Count - 1)
            {
                costText.text = upgrade.upgradeCosts[currentLevel] + "";
            }
            else
            {
                costText.text = "Max";
            }
        }
    }
}
