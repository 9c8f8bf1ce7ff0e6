using UnityEngine;
using UnityEngine.UI;

public class UserControls : MonoBehaviour
{
    public static UserControls instance;
    private const float INITIAL_SENSITIVITY = 4f;

    public float rotationSensitivity;
    public Slider sensSlider;
    private GameObject fullShield;
    private CharacterAnimations animations;
    private RecordSpin recordSpin;
    private Vector3 position;
    private Vector3 prevPosition;
    private int check;

    public static UserControls User;

    private void Awake()
    {
        instance = this;
        fullShield = GameObject.Find("FullShield");
        animations = GameObject.Find("Character").GetComponent<CharacterAnimations>();
        recordSpin = GameObject.Find("JuiceManager").GetComponent<RecordSpin>();
    }

    void Start()
    {
        position = Vector3.zero;
        prevPosition = Vector3.zero;
        rotationSensitivity = GlobalControl.Instance.CurrentSensitivity;
        check = 0;
        TurnControlsScriptOff();
    }

    // Update is called once per frame
    void Update()
    {
        RotateAroundCenter();
    }

    /*
     * The rotation of the shield around a central point
     * Rotates the shield by the swiped angle scaled by the sensitivity,
     * and plays the idle animation after a while without movement.
     */
    void RotateAroundCenter()
    {
        UpdatePositions(); //updates the vectors that hold the user's touch position
        if (position != prevPosition)
        {

            fullShield.transform.RotateAround(Vector3.zero, Vector3.forward, GetAngle() * rotationSensitivity);
            recordSpin.RotateBody();

        }
        else if (position == prevPosition)
        {
            check++;
            if (check > 15)
            {
                check = 0;
                animations.PlayIdleAnimation();
            }
        }
        prevPosition = position;
    }

    //updates the position variables every frame
    void UpdatePositions()
    {
        
            if (StateManager.instance.currentState != StateManager.GameState.GAME_PAUSE)
            {
                if (Input.GetMouseButton(0))
                    position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                else
                {
                    position = prevPosition = Vector3.zero;
                    return;
                }
                if (Input.GetMouseButtonDown(0))
                {
                    prevPosition = position;
                }

            }
        
    }

    /*
     * Calculates the angle between the two positions to find which way the user is swiping, and
     * by how much.
     */
    public float GetAngle()
    {
        float angle = Vector3.Angle(position, prevPosition);
        Vector3 cross;
        if (Vector3.Dot(position, prevPosition) > 0)
        {
            cross = Vector3.Cross(prevPosition, position);
        }
        else
        {
            cross = Vector3.Cross(position, prevPosition);

        }
        if (cross.z < 0)
        {
            animations.PlayLeftAnimation();
            angle *= -1;
            recordSpin.RotateOutlineLeft();
        }
        else if (cross.z > 0)
        {
            animations.PlayRightAnimation();
            recordSpin.RotateOutlineRight();
        }


        return angle;
    }



    /*
     * Updates the sensitivity of the game based on the slider chosen in the pause menu
     */
    public void UpdateSensitivity()
    {
        rotationSensitivity = sensSlider.value;
    }

    public void TurnControlsScriptOff()
    {
        this.enabled = false;
    }

    public void TurnControlsScriptOn()
    {
        this.enabled = true;
    }
}
