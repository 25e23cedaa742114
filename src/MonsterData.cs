/*
 * Declares a component whose start and per-frame hooks are empty, so it has no behaviour.
 */
using UnityEngine;

public class MonsterData : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
