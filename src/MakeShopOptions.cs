/*
 * Three static helpers, each creating an instance of one shop option type through
 * ScriptableObject.CreateInstance, which runs that type's Awake and so sets its optionType.
 */
using UnityEngine;

public class MakeShopConsumable
{
    public static void Create()
    {
        ScriptableObject.CreateInstance<ShopConsumable>();
    }
}

public class MakeShopHeader
{
    public static void Create()
    {
        ScriptableObject.CreateInstance<ShopHeader>();
    }
}

public class MakeShopUpgrade
{
    public static void Create()
    {
        ScriptableObject.CreateInstance<ShopUpgrade>();
    }
}
