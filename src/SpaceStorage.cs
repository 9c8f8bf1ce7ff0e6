/*
 * Holds the sprite pools that SpaceController draws planet and nebula images from.
 */
using UnityEngine;

public class SpaceStorage : MonoBehaviour
{

    public Sprite[] planetSprites;
    public Sprite[] nebulaSprites;

}
