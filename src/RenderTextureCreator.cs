/*
 * Renders this camera into a new 256x256 texture with a 24-bit depth buffer and destroys the whole
 * GameObject after the first frame, so Texture holds one snapshot.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class RenderTextureCreator : MonoBehaviour
{
	private RenderTexture texture;

	public RenderTexture Texture { get { return texture; } }

	void Awake()
	{
		texture = new RenderTexture(256, 256, 24);
		texture.enableRandomWrite = false;
		texture.filterMode = FilterMode.Bilinear;
		texture.antiAliasing = 1;
		GetComponent<Camera>().targetTexture = texture;
	}

	void OnPostRender()
	{
		Destroy(gameObject);
	}
}
