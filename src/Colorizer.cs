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
		// Renderers and lights are touched only when the tint changes, not every frame.
		if (this.oldColor != this.TintColor)
		{
			this.ChangeColor(base.gameObject, this.TintColor);
		}
		this.oldColor = this.TintColor;
	}

	private void ChangeColor(GameObject effect, Color color)
	{
		Renderer[] componentsInChildren = effect.GetComponentsInChildren<Renderer>();
		Material material = null;
		Renderer[] array = componentsInChildren;
		for (int i = 0; i < array.Length; i++)
		{
			Renderer renderer = array[i];
			if (this.UseInstanceWhenNotEditorMode && Application.isPlaying)
			{
				// .material creates a per-renderer copy. .sharedMaterial edits the asset, which
				// changes every user and persists in the editor.
				material = renderer.material;
			}
			else
			{
				material = renderer.sharedMaterial;
			}
			if (!(material == null) && material.HasProperty("_TintColor"))
			{
				// Keeps the material's own alpha; only the RGB follows TintColor.
				color.a = material.GetColor("_TintColor").a;
				material.SetColor("_TintColor", color);
			}
		}
		Light componentInChildren = effect.GetComponentInChildren<Light>();
		if (componentInChildren != null)
		{
			componentInChildren.color = color;
		}
	}
}
