/*
 * Returns a detached spark particle system to its shield once it stops emitting, restoring the
 * position and local rotation it had at start.
 */
using UnityEngine;

public class SparkSystem : MonoBehaviour {

	Transform shieldParent;
	ParticleSystem sparkSystem;
	Quaternion systemRotation;

	//initialization
	void Start () {

		shieldParent = transform.parent;
		sparkSystem = gameObject.GetComponent<ParticleSystem>();
		transform.parent = shieldParent;
		systemRotation = transform.localRotation;
	}
	
	void Update () {

		//only return the spawn system back to it's shield once it finishes the spawn animation
		if (!sparkSystem.isEmitting && transform.parent == null) {

			// A null parent means the system was detached. Waiting on isEmitting lets the burst
			// finish before it is reattached.
			transform.position = shieldParent.position;
			transform.parent = shieldParent;
			transform.localRotation = systemRotation;
		}
	}
}
