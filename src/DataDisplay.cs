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
			Vector3 temp = Camera.main.WorldToViewportPoint(curData.transform.position);
			if (temp.x < 0 || temp.x > 1 || temp.y < 0 || temp.y > 1 || temp.z < 0)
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
