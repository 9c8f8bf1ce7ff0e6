/*
 * Three static helpers, each creating an instance of one shop option type through
 * ScriptableObject.CreateInstance, which runs that type's Awake and so sets its optionType.
 */
using UnityEngine;

public class MakeShopConsumable
{
    public static void Create()
    {
        var shopConsumable = ScriptableObject.CreateInstance<ShopConsumable>();
    }
}

public class MakeShopHeader
{
    public static void Create()
    {
        var shopHeader = ScriptableObject.CreateInstance<ShopHeader>();
    }
}

public class MakeShopUpgrade
{
    public static void Create()
    {
        var shopUpgrade = ScriptableObject.CreateInstance<ShopUpgrade>();
    }
}
