/*
 * Points a plant at the world centre, spins it to a random angle about that axis, snaps it to the
 * ground hit along that line, and keeps it facing the centre every frame.
 */
using System;
using UnityEngine;

public class PlantPlacer : MonoBehaviour {

	// Use this for initialization
	void Start () {
		transform.LookAt(Vector3.zero);
		transform.RotateAround(transform.position, transform.forward, UnityEngine.Random.Range(0, 360f));

		RaycastHit site;
		if (Physics.Raycast(transform.position, transform.forward, out site, Mathf.Infinity, LayerMask.GetMask("Ground")))
		{
			transform.position = site.point;
			Debug.Log("HIT THE GROUND");
		}
	}
	
	// Update is called once per frame
	void Update () {
		transform.LookAt(Vector3.zero);
	}
}
