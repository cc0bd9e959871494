/*
 * Every frame, in the editor as well, activates the one of three weather roots that matches the
 * selected enum value, deactivates the other two, and copies the active root's ambient color into
 * RenderSettings.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SwitchWeatherTest : MonoBehaviour
{
	private enum Weather : int
	{
		Fine = 0, // 快晴
		Cloudy, // 曇天
		Night, // 夜
	}

	[SerializeField]
	private Weather
		_weather = Weather.Fine;

	[SerializeField]
	private GameObject
		_fineObj;

	[SerializeField]
	private GameObject
		_cloudyObj;

	[SerializeField]
	private GameObject
		_nightObj;

	// Update is called once per frame
	void Update()
	{
		switch (_weather)
		{
			case Weather.Fine:
				_fineObj.SetActive(true);
				_cloudyObj.SetActive(false);
				_nightObj.SetActive(false);
				SetAmbientLightColor(_fineObj);
				break;
			case Weather.Cloudy:
				_fineObj.SetActive(false);
				_cloudyObj.SetActive(true);
				_nightObj.SetActive(false);
				SetAmbientLightColor(_cloudyObj);
				break;
			case Weather.Night:
				_fineObj.SetActive(false);
				_cloudyObj.SetActive(false);
				_nightObj.SetActive(true);
				SetAmbientLightColor(_nightObj);
				break;
		}
	}

	/// <summary>
	/// Uses the first AmbientLightDefine found on the root or its active children; with none found,
	/// the ambient light is left unchanged.
	/// </summary>
	private void SetAmbientLightColor(GameObject root)
	{
		AmbientLightDefine[] defs = root.GetComponentsInChildren<AmbientLightDefine>();
		if (defs.Length > 0)
		{
			RenderSettings.ambientLight = defs[0].LightColor;
		}
	}
}
