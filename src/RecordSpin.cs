/*
 * Rotates record visuals around the z axis. The body swings back and forth through an angle, and
 * the outline spins left or right while callers keep invoking it.
 */
using UnityEngine;

public class RecordSpin : MonoBehaviour {
    public GameObject recordBody;
    public GameObject recordOutline;
    public float rotationSpeed;
    public float rotationSize;

	// Use this for initialization
	void Start () {
        recordBody.transform.rotation = Quaternion.identity;
	}

    //rotates the recordBody, the music notes via an orientation with the game progression, so we can keep track of progress in the game
    public void RotateBody() {
        // Sets an absolute angle between 0 and rotationSize degrees, so repeated calls never
        // accumulate.
        recordBody.transform.rotation = Quaternion.AngleAxis(Mathf.PingPong(Time.time * rotationSpeed, rotationSize), Vector3.forward);
    }
    //rotates the rings around the music notes left, fast
    public void RotateOutlineLeft() {
        // Scaled by deltaTime, so the outline turns 100 degrees per second at any frame rate.
        recordOutline.transform.Rotate(0, 0, -100 * Time.deltaTime);
    }
    //rotates the rings around the music notes right, fast
    public void RotateOutlineRight() {
        recordOutline.transform.Rotate(0, 0, 100 * Time.deltaTime);
    }
    private void ReturnOrientation() {
        recordBody.transform.rotation = Quaternion.identity;
    }
}
