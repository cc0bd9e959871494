/*
 * Tracks whether any camera currently renders this object's renderer; it starts as not visible.
 */
using UnityEngine;

public class VisibleInCameraListener : MonoBehaviour
{
	private bool isVisible;
	public bool IsVisible { get { return isVisible; } }

	void OnBecameVisible()
	{
		isVisible = true;
	}

	void OnBecameInvisible()
	{
		isVisible = false;
	}
}
