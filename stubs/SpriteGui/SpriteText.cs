// Stand-in for the 2D sprite/GUI asset's SpriteText: a text label keeping its text and colour, measured as fixed-width characters from its upper-left corner.
using System;
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public string text = "";
	public float characterSize = 1f;
	[SerializeField] private Color color = Color.white;

	public string Text { get { return text; } set { text = value ?? ""; } }
	public Color Color { get { return color; } set { color = value; } }
	public void SetColor(Color c) { color = c; }
	public Camera RenderCamera { get; set; }

	// Each character is half a characterSize wide; each line one characterSize high.
	public Vector3 TopLeft { get { return Vector3.zero; } }
	public Vector3 BottomRight
	{
		get
		{
			string[] lines = (text ?? "").Split('\n');
			int longest = 0;
			foreach (string line in lines) longest = Math.Max(longest, line.Length);
			return text == "" ? Vector3.zero : new Vector3(longest * characterSize * 0.5f, -lines.Length * characterSize, 0f);
		}
	}

	public Vector3[] GetVertices()
	{
		Vector3 tl = TopLeft, br = BottomRight;
		return new[] { tl, new Vector3(br.x, tl.y, 0f), br, new Vector3(tl.x, br.y, 0f) };
	}
}
