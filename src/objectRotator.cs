using UnityEngine;

public class objectRotator : MonoBehaviour
{
	[SerializeField]
	private float
		_rotateSpeed = 0.01f;

	// Update is called once per frame
	void FixedUpdate()
	{
		// Runs once per fixed step, so _rotateSpeed is degrees per fixed step.
		transform.Rotate(new Vector3(0f, _rotateSpeed, 0f));
	}
}
