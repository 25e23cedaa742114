/*
 * Drives a swimming creature on the same stand/move cycle as the other creature controllers.
 * BeginStand and BeginMove schedule each other with Invoke, coroutines fire random Action triggers
 * during the matching phase, and FixedUpdate keeps the body's up axis pointing away from the world
 * centre. While moving, it probes ahead with a raycast toward the centre and only advances, by
 * placing the body directly on the sphere of radius swimDepth, when the ground it finds lies at or
 * below that radius. Particle effects start and stop with the phase changes when they are
 * assigned. The Animator must be assigned in the inspector, since Start does not look it up.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SwimmingCreature : MonoBehaviour
{
	public Transform mesh;
	public Animator anim;

	public int MovingActions, StandingActions;

	public Vector2 StandingTime, MovingTime;

	Rigidbody rBody;
	CreatureData data;
    bool moving;
	float movementSpeed;

	float turnAmt, amtTurned;
	public float turnSpeed;

	public ParticleSystem SwimTrail, splash;

	bool wasInWater;
	public float swimDepth;
	public float forceAmt = 10f;
	// Use this for initialization
	void Start()
	{
		data = GetComponent<CreatureData>();
		rBody = GetComponent<Rigidbody>();
		rBody.useGravity = false;
		rBody.constraints = RigidbodyConstraints.FreezeRotation;

		BeginStand();

		StartCoroutine(StandRoutine());
		StartCoroutine(WalkRoutine());
	}


	IEnumerator StandRoutine()
    {
		while (true)
        {
			while (moving)
            {
				yield return new WaitForEndOfFrame();
            }
			yield return new WaitForSeconds(UnityEngine.Random.Range(StandingTime.x, StandingTime.y) * 2f);
			if (StandingActions > 0)
			{
				anim.SetTrigger("Action" + (UnityEngine.Random.Range(0, StandingActions) + 1));
			}
			yield return new WaitForSeconds(1);
		}
    }
	IEnumerator WalkRoutine()
	{
		while(true)
        {
			while(!moving)
            {
				yield return new WaitForEndOfFrame();
            }
			yield return new WaitForSeconds(UnityEngine.Random.Range(MovingTime.x, MovingTime.y) * 2f);
			if (MovingActions > 0)
			{
				anim.SetTrigger("Action" + (UnityEngine.Random.Range(0, MovingActions) + 1));
			}
			yield return new WaitForSeconds(1);
		}
	}


	private void FixedUpdate()
	{

		Quaternion targetRotation = rBody.rotation;
		targetRotation = Quaternion.FromToRotation(transform.up, transform.position.normalized) * targetRotation;
		rBody.MoveRotation(targetRotation);

		if (moving)
		{
			Move();
		}
	}


	void Move()
	{
		RaycastHit site;
		// The probe point is two speed units ahead of the body and half a unit above it; the ray
		// goes back toward the world centre to find the ground beneath it.
		Vector3 raycastLoc = transform.position + transform.forward*movementSpeed*2 + transform.up * 0.5f;
		Physics.Raycast(raycastLoc, raycastLoc.normalized * -1, out site, Mathf.Infinity, LayerMask.GetMask("Ground"));
		raycastLoc = site.point;
		// Ground farther from the centre than swimDepth means land ahead, so the creature does not
		// advance this step and the turn budget resets, which keeps it turning.
		if (raycastLoc.magnitude > swimDepth)
		{
			
			amtTurned = 0;
		}	
		else if(rBody.velocity.magnitude < movementSpeed)
		{
			// Steps forward by movementSpeed per second, then rescales the result to radius
			// swimDepth so the body stays on the water sphere.
			rBody.MovePosition(Vector3.Normalize(transform.position + transform.forward * movementSpeed * Time.deltaTime) * swimDepth);

		}

		if (amtTurned < turnAmt)
		{
			amtTurned += Time.deltaTime * turnSpeed;
			Quaternion rot = rBody.rotation;
			rot *= Quaternion.Euler(Vector3.up * Time.deltaTime * turnSpeed);
			rBody.MoveRotation(rot);
		}
	}
	void BeginMove()
    {
		Debug.Log("BeginMove" + moving);

		anim.SetBool("Walking", true);
		moving = true;
		movementSpeed = UnityEngine.Random.Range(data.MoveSpeed.x, data.MoveSpeed.y);
		Invoke("BeginStand", UnityEngine.Random.Range(MovingTime.x, MovingTime.y));
		turnAmt = UnityEngine.Random.Range(0.0f, 180f);
		amtTurned = 0;
		if (SwimTrail != null)
		{
			SwimTrail.Play();
		}
		if (splash != null)
		{
			splash.Play();
		}
	}

	void BeginStand()
	{
		if (SwimTrail != null)
		{
			SwimTrail.Stop();
		}
		if (splash != null)
		{
			splash.Play();
		}
		Debug.Log("Begin Stand " +moving);
		moving = false;
		anim.SetBool("Walking", false);
		Invoke("BeginMove", UnityEngine.Random.Range(StandingTime.x, StandingTime.y));
	}

	// Update is called once per frame
	void Update()
	{

	}

	/// <summary>
	/// Draws the probe point and its ground hit in the editor.
	/// </summary>
	private void OnDrawGizmos()
	{
		RaycastHit site;
		Vector3 raycastLoc = transform.position + transform.forward * movementSpeed * Time.deltaTime + transform.up*0.5f;

		Gizmos.DrawWireSphere(raycastLoc, 0.1f);
		Physics.Raycast(raycastLoc, raycastLoc.normalized * -1, out site, Mathf.Infinity, LayerMask.GetMask("Ground"));
		raycastLoc = site.point;
		Gizmos.DrawWireSphere(raycastLoc, 0.1f);
	}

	private void OnMouseDown()
    {
		if (MovingActions > 0)
		{
			anim.SetTrigger("Action" + (UnityEngine.Random.Range(0, MovingActions) + 1));
		}
	}
}
