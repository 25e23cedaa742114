/*
 * Scatters plant patches over the sphere, in the editor or at runtime. Setting GO makes the next
 * Update spawn once and then clear the flag. SpawnPlants samples one ground point per patch and
 * instantiates the plant prefab there, parented under this object with a small random scale.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class PlantSpawner : MonoBehaviour
{
	public int patches = 3;
	public Vector2 plantsPerPatch;
	public GameObject plant;
	public float minAltitude, maxAltitude, patchOff = 1;
	public bool GO;
	List<Vector3> patchPoints = new List<Vector3>();
	// Use this for initialization
	void Start()
	{

	}

	void SpawnPlants()
	{
		patchPoints.Clear();
		for (int i = 0; i != patches; i++)
		{
			patchPoints.Add(GetRandomPointAboveWater());
			
		}

		foreach(Vector3 point in patchPoints)
		{
			// A zero point marks a sample that fell at or below minAltitude, so it is skipped.
			if (point == Vector3.zero)
			{
				continue;
			}
			GameObject newPlant = Instantiate(plant, point, Quaternion.identity);
			newPlant.transform.LookAt(Vector3.zero);
			newPlant.transform.RotateAround(newPlant.transform.position, newPlant.transform.position.normalized, UnityEngine.Random.Range(0, 360f));
			newPlant.transform.parent = transform;
			newPlant.transform.localScale *= UnityEngine.Random.Range(0.9f, 1.1f);
		}
	}

	Vector3 GetRandomPointAboveWater(int iteration = 0)
	{
		// Casts from a random point on a sphere of radius 20 straight back toward the centre; if
		// nothing is hit, the point stays zero and is rejected.
		Vector3 p = UnityEngine.Random.onUnitSphere * 20;
		Debug.Log("random sky point:" + p);
		RaycastHit site;
		Physics.Raycast(p, p.normalized * -1, out site);
		Vector3 point = site.point;
		Debug.Log(point.magnitude);
		if (point.magnitude > minAltitude)
		{
			return point;
		}
		return Vector3.zero;
	}
	// Update is called once per frame
	void Update()
	{
		if (GO)
		{
			SpawnPlants();
			GO = false;
		}

	}
}
