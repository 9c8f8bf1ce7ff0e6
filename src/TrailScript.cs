/*
 * Puts this object's TrailRenderer on the Foreground sorting layer at order 1 when it starts; the
 * object must carry a TrailRenderer.
 */
using UnityEngine;

public class TrailScript : MonoBehaviour
{

    private TrailRenderer trailRender;

    private void Start()
    {
        trailRender = gameObject.GetComponent<TrailRenderer>();
        trailRender.transform.position = gameObject.transform.position;
        trailRender.sortingLayerName = "Foreground";
        trailRender.sortingOrder = 1;

        // Object with no trail render
        if (gameObject.tag == "TestExtraLife")
        {

        }
    }
}
