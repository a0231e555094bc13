// Stand-in for the 2D sprite/GUI asset's SpriteRoot, SimpleSprite and AutoSpriteBase: a sprite's size, colour, visibility and truncation.
using UnityEngine;

public class SpriteRoot : MonoBehaviour
{
	public float width, height;
	public float truncateLeft = 1f, truncateRight = 1f, truncateTop = 1f, truncateBottom = 1f;
	[SerializeField] private Color color = Color.white;
	[SerializeField] private bool hidden;

	public Color Color { get { return color; } set { color = value; } }

	/// <summary>
	/// Only stores the size in this stub; the asset also rebuilds the sprite's mesh to match it.
	/// </summary>
	public void SetSize(float width, float height)
	{
		this.width = width;
		this.height = height;
	}

	public void Hide(bool hide)
	{
		hidden = hide;
		Renderer r = GetComponent<Renderer>();
		if (r != null) r.enabled = !hide;
	}
	public bool IsHidden() { return hidden; }

	public void TruncateLeft(float pct) { truncateLeft = Mathf.Clamp01(pct); }
	public void TruncateRight(float pct) { truncateRight = Mathf.Clamp01(pct); }
	public void TruncateTop(float pct) { truncateTop = Mathf.Clamp01(pct); }
	public void TruncateBottom(float pct) { truncateBottom = Mathf.Clamp01(pct); }
}

public class SimpleSprite : SpriteRoot
{
	public void SetMaterial(Material mat)
	{
		Renderer r = GetComponent<Renderer>();
		if (r != null) r.sharedMaterial = mat;
	}
}

public class AutoSpriteBase : SpriteRoot { }
