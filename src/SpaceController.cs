/*
 * Re-rolls the background decoration. For each planet and nebula image, it picks a random sprite
 * from SpaceStorage's pools and moves the image to a random horizontal position, keeping its
 * height and depth.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpaceController : MonoBehaviour
{
    public Image[] planets;
    public Image[] nebulas;
    public SpaceStorage spaceStorage;



    public void ChangePosition()
    {
        Debug.Log("Is this being called?");
        for (int i = 0; i < planets.Length; i++)
        {
            Debug.Log("How many times does planets run?");
            // The integer overload of Random.Range excludes the upper bound, so the index stays
            // within the sprite array.
            planets[i].sprite = spaceStorage.planetSprites[Random.Range(0, spaceStorage.planetSprites.Length)];

            // Both bounds are ints, so x is a whole number from -25 to 24. Only x changes, and y
            // and z are copied from the current position.
            planets[i].transform.position = new Vector3(Random.Range(-25, 25), planets[i].transform.position.y, planets[i].transform.position.z);
        }
        for (int i = 0; i < nebulas.Length; i++)
        {
            Debug.Log("How many times does nebulas run?");
            nebulas[i].sprite = spaceStorage.nebulaSprites[Random.Range(0, spaceStorage.nebulaSprites.Length)];

            nebulas[i].transform.position = new Vector3(Random.Range(-25, 25), nebulas[i].transform.position.y, nebulas[i].transform.position.z);
        }

        Debug.Log("Does this finish?");
    }
}
