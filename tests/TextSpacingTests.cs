using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TextSpacingTests
{
	/// <summary>
	/// "HOWDY\nPAL" at font size 40 with spacing 10: 4 units between letters, each line moved back
	/// by the share of its added width that the alignment puts on the left; the line break stays.
	/// </summary>
	[Theory]
	[InlineData(TextAnchor.UpperLeft, 0f, 0f)]
	[InlineData(TextAnchor.MiddleCenter, 8f, 4f)]
	[InlineData(TextAnchor.LowerRight, 16f, 8f)]
	public void LettersSpreadBySpacingAndShiftForTheAlignment(TextAnchor alignment, float firstLineBack, float secondLineBack)
	{
		GameObject label = new GameObject("Label");
		Text text = label.AddComponent<Text>();
		text.text = "HOWDY\nPAL";
		text.fontSize = 40;
		text.alignment = alignment;
		TextSpacing spacing = label.AddComponent<TextSpacing>();
		spacing.spacing = 10;
		VertexHelper vh = new VertexHelper();
		vh.AddUIVertexTriangleStream(Enumerable.Range(0, 6 * text.text.Length).Select(v => new UIVertex { position = new Vector3(v / 6 * 20, 0f) }).ToList());

		spacing.ModifyMesh(vh);

		List<UIVertex> verts = new List<UIVertex>();
		vh.GetUIVertexStream(verts);
		float[] moved = verts.Select((v, i) => v.position.x - i / 6 * 20).ToArray();
		float[] expected = new[] { 0f, 4f, 8f, 12f, 16f }.Select(x => x - firstLineBack).Concat(new[] { 0f })
			.Concat(new[] { 0f, 4f, 8f }.Select(x => x - secondLineBack)).SelectMany(x => Enumerable.Repeat(x, 6)).ToArray();
		Assert.Equal(expected, moved);
		Assert.Equal(text.preferredWidth + 4f * 8, spacing.preferredWidth);
	}
}
