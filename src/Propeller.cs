/*
 * Spins this object about its local z axis at five full turns per second.
 */
using UnityEngine;

public class Propeller : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 rot = transform.localEulerAngles;
		rot.z += Time.deltaTime * 360 * 5;
		transform.localEulerAngles = rot;
	}
}
