/*
 * Shows or hides one assigned GameObject by setting its active state.
 */
using UnityEngine;

public class ActivateAnim : MonoBehaviour {

    public GameObject anim;

    public void TurnOnAnim()
    {
        anim.SetActive(true);
    }

    public void TurnOffAnim()
    {
        anim.SetActive(false);
    }
}
