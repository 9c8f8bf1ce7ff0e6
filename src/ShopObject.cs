/*
 * Defines the shop option assets that ShopController lays out: a shared display name plus a type
 * tag. Each subclass sets the tag in its own Awake, and the tag is hidden in the inspector, so
 * every asset reports its own kind. ShopConsumable holds a single description, cost and icon.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopOption : ScriptableObject
{
    public string optionName;
    [HideInInspector]public types optionType;
    public enum types {
        HEADER, UPGRADE, RECORD, CONSUMABLE
    }
}

public class ShopHeader : ShopOption {

    private void Awake()
    {
        optionType = types.HEADER;   
    }
}
public class ShopUpgrade : ShopOption
{
    public string playPrefRef;
    public Sprite upgradeIcon;
    /// <summary>
    /// The three lists run in parallel and are indexed by level. Index 0 is the starting level, and
    /// upgradeCosts[i] is the price of going from level i to level i + 1.
    /// </summary>
    public List<string> upgradeNames = new List<string>();
    public List<float> upgradeValues = new List<float>();
    public List<int> upgradeCosts = new List<int>();
    
    private void Awake()
    {
        optionType = types.UPGRADE;   
    }
}
public class ShopConsumable : ShopOption
{
    public string playPrefRef;
    public string consumableDescription;
    public int consumableCost;
    public Sprite consumableIcon;

    private void Awake()
    {
        optionType = types.CONSUMABLE;   
    }
}
