/*
 * Removes itself as soon as it wakes, leaving the GameObject unchanged.
 */
using UnityEngine;

public class MainCameraSetAspect : MonoBehaviour
{
	void Awake()
	{
		Destroy(this);
	}
}
