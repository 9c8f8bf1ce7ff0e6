/*
 * Makes pulseObj pulse by adding a PingPong offset to its starting scale each frame, with separate
 * speed and range on each axis.
 */
using UnityEngine;

public class PulseEffect : MonoBehaviour {

    public GameObject pulseObj;
    public float pulseSpeedX;
    public float pulseSpeedY;
    public float growthSizeX;
    public float growthSizeY;

    private float scaleX;
    private float scaleY;
    private float originalScaleX;
    private float originalScaleY;

    // Use this for initialization
    void Start () {

        originalScaleX = pulseObj.transform.localScale.x;
        originalScaleY = pulseObj.transform.localScale.y;

    }
	
	// Update is called once per frame
	void Update () {
        PulseObject();
	}

    //make quick effect by changing after a certain amount of time
    public void PulseObject() {
        // PingPong climbs from 0 to growthSizeX and back down. With speed 2 and size 0.5, at 0.4 s
        // the input is 0.8, which gives an offset of 0.2.
        scaleX = originalScaleX + Mathf.PingPong(Time.time * pulseSpeedX, growthSizeX);
        scaleY = originalScaleY + Mathf.PingPong(Time.time * pulseSpeedY, growthSizeY);

        pulseObj.transform.localScale = new Vector3(scaleX, scaleY, 0f);
    }

    public void RevertObject() {
        // Update overwrites this on the next frame while the component is enabled.
        pulseObj.transform.localScale = new Vector3(originalScaleX, originalScaleY, 0f);
    }
}
