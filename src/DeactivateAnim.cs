/*
 * Deactivates the GameObject it is attached to when TurnOffAnim is called.
 */
using UnityEngine;

public class DeactivateAnim : MonoBehaviour
{
    public void TurnOffAnim()
    {
        gameObject.SetActive(false);
    }
}
