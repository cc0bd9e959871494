/*
 * Scrolls a water material's waves every frame, in edit mode too, by writing _WaveOffset into the
 * renderer's shared material, so every object using that material changes.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RiverWater : MonoBehaviour
{
	[SerializeField]
	private float
		_waveScale = 0.03f;

	[SerializeField]
	private Vector4
		_waveSpeed;

	[SerializeField]
	private float
		_testSpeed;

	private Renderer
		cacheRenderer;

	private Renderer getRenderer()
	{
		if (cacheRenderer == null)
		{
			cacheRenderer = GetComponent<Renderer>();
		}

		return cacheRenderer;
	}

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		Renderer renderer = this.getRenderer();
		if (renderer == null)
		{
			return;
		}

		Material material = renderer.sharedMaterial;
		if (material == null)
		{
			return;
		}

		// wave uv move
		Vector4 waveScale = new Vector4(_waveScale, _waveScale, _waveScale * 0.4f, _waveScale * 0.45f);
		// Time is divided by 20 and each component is speed × scale × t, wrapped by IEEERemainder
		// into -0.5..0.5 so it stays small as time grows.
		double t = Time.timeSinceLevelLoad / 20.0;
		Vector4 waveOffset = new Vector4(
		    (float)System.Math.IEEERemainder(_waveSpeed.x * waveScale.x * t, 1.0),
		    (float)System.Math.IEEERemainder(_waveSpeed.y * waveScale.y * t, 1.0),
		    (float)System.Math.IEEERemainder(_waveSpeed.z * waveScale.z * t, 1.0),
		    (float)System.Math.IEEERemainder(_waveSpeed.w * waveScale.w * t, 1.0));
		// _testSpeed adds a constant shift to the y and z offsets.
		waveOffset.y += _testSpeed;
		waveOffset.z += _testSpeed;
		material.SetVector("_WaveOffset", waveOffset);
	}
}
