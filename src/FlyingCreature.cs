/*
 * Drives a flying creature that stays at a fixed radius from the world centre and alternates
 * between standing and moving phases. Start turns off gravity, freezes physics rotation and starts
 * the cycle. BeginStand and BeginMove schedule each other with Invoke after random delays,
 * switching the shared moving flag and the animator's Walking bool. Two coroutines watch that flag
 * and fire random Action triggers during the matching phase. FixedUpdate pins position and
 * orientation every physics step and calls Move only while moving.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlyingCreature : MonoBehaviour {

	Rigidbody rBody;
	Animator anim;
	CreatureData data;
	/// <summary>
	/// Number of Action triggers available in each phase; index k in 0..n-1 sets trigger
	/// Action(k+1), and zero turns actions off.
	/// </summary>
	public int movingActions, stillActions;

	bool moving;
	public Vector2 MovingTime, StandingTime;

	float movementSpeed;

	float turnAmt, amtTurned;
	public float turnSpeed;
	public float forceAmt = 10f;
	public float flightAltitude = 20f;

	bool wasInWater;

	// Use this for initialization
	void Start()
	{
		rBody = GetComponent<Rigidbody>();
		anim = GetComponentInChildren<Animator>();
		data = GetComponent<CreatureData>();


		rBody.useGravity = false;
		rBody.constraints = RigidbodyConstraints.FreezeRotation;

		StartCoroutine(StandRoutine());
		StartCoroutine(WalkRoutine());

		BeginStand();
	}

	// Update is called once per frame
	void Update()
	{
	}


	IEnumerator StandRoutine()
	{
		while (true)
		{
			while (moving)
			{
				yield return new WaitForEndOfFrame();
			}
			// The wait is doubled, so with StandingTime (1, 3) the idle action comes 2 to 6
			// seconds after the stand begins.
			yield return new WaitForSeconds(UnityEngine.Random.Range(StandingTime.x, StandingTime.y) * 2f);
			if (stillActions > 0)
			{
				anim.SetTrigger("Action" + (UnityEngine.Random.Range(0, stillActions) + 1));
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
			if (movingActions > 0)
			{
				anim.SetTrigger("Action" + (UnityEngine.Random.Range(0, movingActions) + 1));
			}
			yield return new WaitForSeconds(1);
		}
	}


	private void FixedUpdate()
	{

		// Projects the body onto a sphere of radius flightAltitude every step; for example, a
		// position of (0, 25, 0) becomes (0, 20, 0).
		rBody.MovePosition(transform.position.normalized * flightAltitude);

		Quaternion targetRotation = rBody.rotation;
		// Tilts the body so its up axis matches the outward radial direction.
		targetRotation = Quaternion.FromToRotation(transform.up, transform.position.normalized) * targetRotation;
		rBody.MoveRotation(targetRotation);

		if (moving)
		{
			Move();
		}
	}


	void Move()
	{

		rBody.AddForce(transform.forward * rBody.mass * forceAmt);

		// Caps speed at the value rolled in BeginMove.
		if (rBody.velocity.magnitude > movementSpeed)
		{
			rBody.velocity = rBody.velocity.normalized * movementSpeed;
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
	}

	void BeginStand()
	{
		Debug.Log("Begin Stand " + moving);
		moving = false;
		anim.SetBool("Walking", false);
		Invoke("BeginMove", UnityEngine.Random.Range(StandingTime.x, StandingTime.y));
	}

	private void OnMouseDown()
	{
		if (movingActions > 0)
		{
			anim.SetTrigger("Action" + (UnityEngine.Random.Range(0, movingActions) + 1));
		}
	}

}
