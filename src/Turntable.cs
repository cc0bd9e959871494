using UnityEngine;

public class Turntable : MonoBehaviour
{
	Vector3 rot;

	// Use this for initialization
	void Start()
	{
		rot = transform.eulerAngles;
	}
	
	// Update is called once per frame
	void Update()
	{
		
		// Adds 0.1 degree each frame, so spin speed depends on frame rate.
		rot.y = rot.y + 0.1f;
		transform.eulerAngles = rot;
	}
}
