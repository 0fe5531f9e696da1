using UnityEngine;

public class SkyBoxControl : MonoBehaviour
{
	public Material SkyBoxMaterial;

	// Use this for initialization
	private void Start()
	{
		// This replaces the skybox for the whole scene, not just this object.
		RenderSettings.skybox = SkyBoxMaterial;
	}
}
