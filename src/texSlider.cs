/*
 * Scrolls the main texture each physics step by adding the U and V speeds to its offset; a zero or
 * negative speed leaves that axis still.
 */
using UnityEngine;

public class texSlider : MonoBehaviour
{
	[SerializeField]
	private float
		_scrollSpeedU = 0.01f;

	[SerializeField]
	private float
		_scrollSpeedV = 0.01f;

	// Use this for initialization
	void Start()
	{
		if (GetComponent<Renderer>().material == null)
		{
			Debug.Log("object material doesn't exist!");
		}
	}
	
	// Update is called once per frame
	void FixedUpdate()
	{
		// Renderer.material gives this renderer its own material instance, so shared copies don't
		// scroll.
		Vector2 offset = GetComponent<Renderer>().material.mainTextureOffset;

		if (_scrollSpeedU > 0)
		{
			offset.x += _scrollSpeedU;
		}

		if (_scrollSpeedV > 0)
		{
			offset.y += _scrollSpeedV;
		}

		GetComponent<Renderer>().material.SetTextureOffset("_MainTex", offset);
	}
}
