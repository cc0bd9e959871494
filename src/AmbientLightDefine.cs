/*
 * Inspector-set ambient light color and intensity, exposed read-only; the weather switcher copies
 * the color into RenderSettings.
 */
using UnityEngine;

public class AmbientLightDefine : MonoBehaviour
{
	[SerializeField]
	private Color
		_lightColor = Color.white;

	[SerializeField]
	private float
		_intensity = 1.0f;

	public Color LightColor { get { return _lightColor; } }
	public float Intensity { get { return _intensity; } }
}
