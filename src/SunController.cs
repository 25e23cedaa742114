/*
 * Turns this object about its local up axis at rotationSpeed degrees per second.
 */
using UnityEngine;

public class SunController : MonoBehaviour {

	public float rotationSpeed;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		transform.Rotate(Vector3.up * rotationSpeed * Time.deltaTime);
	}
}
