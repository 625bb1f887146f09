/*
 * When TintColor changes, writes it to the _TintColor of each child renderer's material, keeping
 * that material's alpha, and to the first child Light.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Colorizer : MonoBehaviour
{
	public Color TintColor;

	private Color oldColor;

	public bool UseInstanceWhenNotEditorMode = true;

	private void Start()
	{
	}

	private void Update()
	{
		if (this.oldColor != this.TintColor)
		{
			this.ChangeColor(base.gameObject, this.TintColor);
		}
		this.oldColor = this.TintColor;
	}

	private void ChangeColor(GameObject effect, Color color)
	{
		Renderer[] renderers = effect.GetComponentsInChildren<Renderer>();
		Material material = null;
		for (int i = 0; i < renderers.Length; i++)
		{
			Renderer renderer = renderers[i];
			// In play mode with the flag set, material gives each renderer its own copy; otherwise
			// sharedMaterial edits the asset everyone uses.
			if (this.UseInstanceWhenNotEditorMode && Application.isPlaying)
			{
				material = renderer.material;
			}
			else
			{
				material = renderer.sharedMaterial;
			}
			if (material != null && material.HasProperty("_TintColor"))
			{
				color.a = material.GetColor("_TintColor").a;
				material.SetColor("_TintColor", color);
			}
		}
		Light light = effect.GetComponentInChildren<Light>();
		if (light != null)
		{
			light.color = color;
		}
	}
}
