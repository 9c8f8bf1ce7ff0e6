/*
 * Drives the combo meter's Animator through three bool parameters, Init, Idle and Break, plus the
 * Breaking and Death triggers. Each Play method except the death one sets at most one bool true,
 * and PlayNoComboAnimation clears all three. ComboManager calls these methods when the combo fills
 * or breaks.
 */
using UnityEngine;

public class ComboMeterScript : MonoBehaviour
{

    private Animator anim;
    private GameObject comboMeter;

    void Awake()
    {
        anim = GameObject.Find("ComboAnim").GetComponent<Animator>();
        comboMeter = GameObject.Find("ComboAnim");
    }



    public void PlayNoComboAnimation()
    {
        anim.SetBool("Init", false);
        anim.SetBool("Idle", false);
        anim.SetBool("Break", false);
    }

    public void PlayInitComboAnimation()
    {
        anim.SetBool("Init", true);
        anim.SetBool("Idle", false);
        anim.SetBool("Break", false);
    }

    public void PlayIdleComboAnimation()
    {
        anim.SetBool("Init", false);
        anim.SetBool("Idle", true);
        anim.SetBool("Break", false);
    }

    public void PlayBreakComboAnimation()
    {
        anim.SetBool("Init", false);
        anim.SetBool("Idle", false);
        anim.SetBool("Break", true);
        anim.SetTrigger("Breaking");
    }

    public void PlayDeathComboAnimation()
    {
        // The object is reactivated before the trigger, so the death animation can play even if
        // the meter was hidden.
        comboMeter.SetActive(true);
        anim.SetTrigger("Death");
    }



}
