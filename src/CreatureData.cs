/*
 * Holds a creature's tunable values and descriptive text, and hands itself to the shared display
 * when clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreatureData : MonoBehaviour
{
	public Vector2 MoveSpeed;
	public Vector2 Size;
	public string CreatureName;
	public string CreatorName;
	public string Description;
	public float minDistance = 0.5f, maxDistance = 1, heightOff = 0.4f;

	private void OnMouseUp()
	{
		DataDisplay.instance.SetData(this);
	}

}
