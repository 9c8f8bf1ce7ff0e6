using UnityEngine;

public class CharacterAnimations : MonoBehaviour
{
    public Animator anim;
    private bool toDie;
    private Vector3 flipCharacter;


    void Awake()
    {
        //grabs the animator component that is attached to the player character
        anim = GameObject.Find("Character").GetComponent<Animator>();

    }

    private void Start()
    {
        toDie = true;
        flipCharacter.Set(0f, 180f, 0f);

    }

    //public variable to ensure the death animation only happens once per death
    public bool ToDie
    {
        get
        { return toDie; }
        set
        { toDie = value; }
    }

    public void PlayLeftAnimation()
    {
        transform.localEulerAngles = Vector3.zero;
        anim.SetBool("Run", true);
        anim.SetBool("Idle", false);
    }

    public void PlayRightAnimation()
    {
        transform.localEulerAngles = flipCharacter;
        anim.SetBool("Run", true);
        anim.SetBool("Idle", false);
    }

    //plays the idle animation when the player is not swiping
    public void PlayIdleAnimation()
    {
        anim.SetBool("Run", false);
        anim.SetBool("Idle", true);
    }

    //plays the shield up animation
    public void PlayGetShieldAnimation()
    {
        anim.SetTrigger("GetShield");
    }

    //plays the bass drop animation
    public void PlayBassDropAnimation()
    {
        anim.SetTrigger("BassDrop");

    }

    public void PlayDeathAnimation()
    {
        anim.SetTrigger("Death");
        toDie = false;

    }

    public bool AnimationCompletion(string animationString)
    {
        if (anim.GetCurrentAnimatorStateInfo(0).IsName(animationString) == true )
        {
            
            return false;

        } else
        {
            return true;
        }


    }




}
