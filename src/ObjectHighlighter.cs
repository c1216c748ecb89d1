using UnityEngine;

// Highlight object from which the script is in question when mouse hovers above it

public class ObjectHighlighter : MonoBehaviour
{
	public Color colorCalm = new Color(0.8f, 0.8f, 0.8f);
	public Color colorToChange = new Color(1f, 0.8f, 0.8f);

	/// <summary>
	/// Mouse events need a collider on this object.
	/// </summary>
	void OnMouseOver()
	{
		// Accessing material gives this renderer its own material copy.
		renderer.material.color = colorToChange;
	}

	void OnMouseExit()
	{
		renderer.material.color = colorCalm;
	}
}
