/*
 * Drives a walking creature across the ground of the sphere on the shared stand/move cycle.
 * BeginStand and BeginMove schedule each other with Invoke, and two coroutines fire random Action
 * triggers during the matching phase. Each physics step, FixedUpdate pulls the body toward the
 * centre and turns its up axis to the outward radial. While moving, Move probes the ground ahead
 * and pushes forward with force until the body reaches the speed rolled in BeginMove. It stops and
 * turns around instead when the probed ground lies below the water altitude.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WalkingCreature : MonoBehaviour {
	public Transform mesh;
	public int MovingActions, StandingActions;
	public Vector2 StandingTime, MovingTime;

	public float forceAmt = 10f;

	Rigidbody rBody;
	CreatureData data;
	Animator anim;
	bool moving;
	float movementSpeed;

	float turnAmt, amtTurned;
	public float turnSpeed;


	bool wasInWater;
	// Use this for initialization
	void Start()
	{
		data = GetComponent<CreatureData>();
		rBody = GetComponent<Rigidbody>();
		anim = GetComponentInChildren<Animator>();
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
		while (true)
		{
			while (!moving)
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
		// A force of 9.8 toward the world centre replaces the disabled built-in gravity and holds
		// the body against the ground.
		rBody.AddForce(transform.position.normalized * -1 * 9.8f);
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
		float turnMult = 1;
		RaycastHit site;
		Vector3 raycastLoc = transform.position + transform.forward * movementSpeed * 2 + transform.up * 0.5f;
		Physics.Raycast(raycastLoc, raycastLoc.normalized * -1, out site, Mathf.Infinity, LayerMask.GetMask("Ground"));
		raycastLoc = site.point;
		// Ground nearer the centre than GlobalConst.WATERALT counts as water: the body's velocity
		// is zeroed and a full 180 turn budget is queued.
		if (raycastLoc.magnitude < GlobalConst.WATERALT)
		{
			amtTurned = 0;
			turnAmt = 180;
			// turnMult only speeds up how fast the budget is used, not the rotation itself; with
			// 5, the 180 budget runs out after 36 units of actual rotation. The reset repeats
			// every step while the probe stays over water.
			turnMult = 5;

			rBody.velocity = Vector3.zero;
		}
		else if (rBody.velocity.magnitude < movementSpeed)
		{
			rBody.AddForce(transform.forward * rBody.mass * forceAmt);

			
		}

		if (amtTurned < Mathf.Abs(turnAmt))
		{
			amtTurned += Time.deltaTime * turnSpeed* turnMult;
			Quaternion rot = rBody.rotation;
			rot *= Quaternion.Euler(Vector3.up * Time.deltaTime * turnSpeed * Mathf.Sign(turnAmt));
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
		// Rolls a size of 45 to 180 and multiplies it by the sign of a draw in -1..1; for example,
		// a roll of 120 and a draw of -0.3 give -120.
		turnAmt = UnityEngine.Random.Range(45f, 180f) * Mathf.Sign(UnityEngine.Random.Range(-1.0f, 1f));
		amtTurned = 0;
	}

	void BeginStand()
	{
		Debug.Log("Begin Stand " +moving);
		moving = false;
		anim.SetBool("Walking", false);
		Invoke("BeginMove", UnityEngine.Random.Range(StandingTime.x, StandingTime.y));
	}

	// Update is called once per frame
	void Update()
	{

	}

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
