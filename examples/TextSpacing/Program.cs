using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the renderer's part for TextSpacing: lays a two-line Text out as quads of six vertices, one
/// a character (the line break too), lets TextSpacing modify them, and prints each letter's left
/// edge before and after, then the preferred widths.
/// </summary>
public static class Program
{
	public static void Main()
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		GameObject label = new GameObject("Label");
		Text text = label.AddComponent<Text>();
		text.text = "HOWDY\nPARTNER";
		text.fontSize = 40;
		text.alignment = TextAnchor.MiddleCenter;
		TextSpacing spacing = label.AddComponent<TextSpacing>();
		spacing.spacing = 10;

		VertexHelper vh = new VertexHelper();
		float width = text.fontSize / 2f;
		float top = 0f;
		foreach (string line in text.text.Split('\n'))
		{
			// Centred: the line's middle sits at x 0. The line break is an empty quad at the end.
			float left = -line.Length * width / 2f;
			List<UIVertex> quads = new List<UIVertex>();
			for (int i = 0; i <= line.Length; i++)
			{
				float x = left + i * width;
				float right = i < line.Length ? x + width : x;
				foreach (Vector3 corner in new[] { new Vector3(x, top), new Vector3(right, top), new Vector3(right, top - text.fontSize),
					new Vector3(right, top - text.fontSize), new Vector3(x, top - text.fontSize), new Vector3(x, top) })
				{
					quads.Add(new UIVertex { position = corner });
				}
			}
			vh.AddUIVertexTriangleStream(quads);
			top -= text.fontSize;
		}
		List<UIVertex> before = new List<UIVertex>();
		vh.GetUIVertexStream(before);

		spacing.ModifyMesh(vh);

		List<UIVertex> after = new List<UIVertex>();
		vh.GetUIVertexStream(after);
		Console.WriteLine("Text \"" + text.text.Replace("\n", "\\n") + "\", font size " + text.fontSize + ", " + text.alignment + ", spacing " + spacing.spacing);
		int quad = 0;
		foreach (string line in text.text.Split('\n'))
		{
			List<string> letters = new List<string>();
			foreach (char letter in line)
			{
				letters.Add(letter + " " + before[quad * 6].position.x + " -> " + after[quad * 6].position.x);
				quad++;
			}
			quad++;
			Console.WriteLine("  " + string.Join(", ", letters));
		}
		Console.WriteLine("preferredWidth: Text " + text.preferredWidth + ", with TextSpacing " + spacing.preferredWidth);
	}
}
