/*
 * Fills three UI text fields with a creature's uppercased name and creator plus its description,
 * then blanks them once that creature leaves the main camera's view. SetData sets the creature,
 * Update checks it each frame, and Awake exposes the component through the static instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class DataDisplay : MonoBehaviour
{
	public static DataDisplay instance;
	public Text species;
	public Text creator;
	public Text info;

	public CreatureData curData;

	public  void SetData(CreatureData data)
	{
		curData = data;
		species.text = data.CreatureName.ToUpper ();
		creator.text = data.CreatorName.ToUpper ();
		info.text = data.Description;
	}

	void Awake ()
	{
		instance = this;
	}

	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (curData != null)
		{
			Vector3 viewportPoint = Camera.main.WorldToViewportPoint(curData.transform.position);
			// Viewport x and y outside 0 to 1 mean off-screen, and negative z means behind the
			// camera.
			if (viewportPoint.x < 0 || viewportPoint.x > 1 || viewportPoint.y < 0 || viewportPoint.y > 1 || viewportPoint.z < 0)
			{
				curData = null;
			}
		}
		if (curData == null)
		{
			species.text = string.Empty;
			creator.text = string.Empty;
			info.text = string.Empty;
		}
	}
}
