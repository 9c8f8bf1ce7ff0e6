/*
 * Base for shop row components; holds the ShopOption that ShopController assigns right after
 * spawning the row.
 */
using UnityEngine;

public class ShopObjectController : MonoBehaviour
{
    public ShopOption baseObject;
}
