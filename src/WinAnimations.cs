/*
 * Plays the win animation by firing the "win" trigger on two Animators. Awake finds those
 * Animators on the scene objects named "WinBottom" and "WinTop".
 */
using UnityEngine;

public class WinAnimations : MonoBehaviour
{
    private Animator animBottom;
    private Animator animTop;


    void Awake()
    {
        animBottom = GameObject.Find("WinBottom").GetComponent<Animator>();
        animTop = GameObject.Find("WinTop").GetComponent<Animator>();


    }

    public void ActivateWinAnim()
    {
        animBottom.SetTrigger("win");
        animTop.SetTrigger("win");
    }
}
