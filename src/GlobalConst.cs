/*
 * Publishes the inspector-set water and sky values as static fields when Awake runs.
 */
using UnityEngine;

public class GlobalConst : MonoBehaviour {

	public static float WATERALT;
	public static float SKYALT;
	public float water;
	public float sky;

	void Awake()
	{
		WATERALT = water;
		SKYALT = sky;
	}

	void OnDrawGizmos()
	{
		Gizmos.color = Color.blue;
		// Both values are drawn in the editor as sphere radii around the world origin.
		Gizmos.DrawWireSphere (Vector3.zero, water);
		Gizmos.color = Color.white;
		Gizmos.DrawWireSphere (Vector3.zero, sky);
	}
}
