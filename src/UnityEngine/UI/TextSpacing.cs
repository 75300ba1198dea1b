/*
 * Widens the gaps between the characters of the Text on the same object by moving each glyph's
 * vertices right while the UI mesh is built, and it reports the wider preferred width to layout.
 * ModifyMesh reads the vertex triangle stream. ModifyVertices splits the rendered text into lines
 * and shifts each character by its index within its line, pulling the line back by an alignment
 * share so centred and right-aligned text keeps its anchor.
 */
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
	[AddComponentMenu("UI/Effects/Text Spacing", 14)]
	[RequireComponent(typeof(Text))]
	public class TextSpacing : BaseMeshEffect, ILayoutElement {

		#region Fields

		/// <summary>
		/// Gap in hundredths of the font size: spacing 10 at fontSize 20 adds 2 units between
		/// neighbouring characters.
		/// </summary>
		[SerializeField]
		private float m_spacing=0;

		#endregion

		protected TextSpacing() { }

		#region Properties

		public float spacing {
			get { return m_spacing;  }
			// Equal values return early; otherwise the mesh is regenerated and layout is queried
			// again, which picks up the new preferredWidth.
			set {
				if (m_spacing == value) {
					return;
				}
				m_spacing = value;
				if (graphic != null) {
					graphic.SetVerticesDirty();
				}
				LayoutRebuilder.MarkLayoutForRebuild(transform as RectTransform);
			}
		}

		private Text text {
			get { return gameObject.GetComponent<Text>(); }
		}

		#endregion

		#region ILayoutElement

		public float minWidth {
			get { return text.minWidth; }
		}

		/// <summary>
		/// Adds one gap for each adjacent pair of characters over the whole string: "ABCD" with
		/// spacing 10 at size 20 adds 2 × 3 = 6.
		/// </summary>
		public float preferredWidth {
			get {
				return text.preferredWidth +
				       (spacing * text.fontSize / 100f) * (text.text.Length - 1);
			}
		}

		public float flexibleWidth {
			get { return text.flexibleWidth; }
		}

		public float minHeight {
			get { return text.minHeight; }
		}

		public float preferredHeight {
			get { return text.preferredHeight; }
		}

		public float flexibleHeight {
			get { return text.flexibleHeight; }
		}

		public int layoutPriority {
			get { return text.layoutPriority; }
		}

		public void CalculateLayoutInputHorizontal () { }
		public void CalculateLayoutInputVertical () { }

		#endregion

		#region base

		public override void ModifyMesh(Mesh mesh) {
			if (!IsActive()) {
				return;
			}
			List<UIVertex> verts = new List<UIVertex>();
			using (VertexHelper vertexHelper = new VertexHelper(mesh)) {
				vertexHelper.GetUIVertexStream(verts);
			}
			ModifyVertices(verts);

			using (VertexHelper vertexHelper = new VertexHelper()) {
				vertexHelper.AddUIVertexTriangleStream(verts);
				vertexHelper.FillMesh(mesh);
			}
		}

		public override void ModifyMesh(VertexHelper vh) {
			if (!IsActive()) {
				return;
			}
			List<UIVertex> verts = new List<UIVertex>();
			vh.GetUIVertexStream(verts);
			ModifyVertices(verts);
			vh.Clear();
			vh.AddUIVertexTriangleStream(verts);
		}

		/// <summary>
		/// Get an array of lines in the text
		/// </summary>
		/// <returns></returns>
		private string[] GetLines() {
			// Each line runs from its start index to one before the next line's start, which
			// leaves out the character between lines; the last line takes the rest of the text.
			IList<UILineInfo> lines = text.cachedTextGenerator.lines;
			string[] results = new string[lines.Count];
			for (int t = 0; t < lines.Count; t++) {
				if (t + 1 < lines.Count)
					results[t] = text.text.Substring(lines[t].startCharIdx, Mathf.Max(0, lines[t + 1].startCharIdx - lines[t].startCharIdx - 1));
				else
					results[t] = text.text.Substring(lines[t].startCharIdx);
			}

			return results;
		}

		public void ModifyVertices(List<UIVertex> verts) {
			if (!IsActive()) {
				return;
			}
			// create new lines for character postions
			string[] lines = GetLines();

			Vector3 ExpandVector;

			float letterSpacing = (spacing * text.fontSize / 100f);


			float alignOffset = 0f;
			int counter = 0;
			// 0 keeps left-aligned text in place, while 0.5 and 1 move centred and right-aligned
			// text back by half or all of the added width.
			switch (text.alignment) {
				case TextAnchor.UpperLeft:
				case TextAnchor.MiddleLeft:
				case TextAnchor.LowerLeft:
					alignOffset = 0;
					break;
				case TextAnchor.UpperCenter:
				case TextAnchor.MiddleCenter:
				case TextAnchor.LowerCenter:
					alignOffset = 0.5f;
					break;
				case TextAnchor.UpperRight:
				case TextAnchor.MiddleRight:
				case TextAnchor.LowerRight:
					alignOffset = 1;
					break;
			}

			// move each character to new calcuated position
			foreach (string line in lines) {
				// With "ABC", letterSpacing 2 and centre alignment, lineOffset is 2, so the three
				// shifts are -2, 0 and 2.
				float lineOffset = (line.Length - 1) * letterSpacing * alignOffset;
				for (int t = 0; t < line.Length; t++) {
					// get the six vertexes that repesent this character
					var idx0 = counter * 6 + 0;
					var idx1 = counter * 6 + 1;
					var idx2 = counter * 6 + 2;
					var idx3 = counter * 6 + 3;
					var idx4 = counter * 6 + 4;
					var idx5 = counter * 6 + 5;

					// Six vertices form one character quad in the triangle stream; the method
					// stops once the stream holds fewer characters than the lines.
					if (idx5 > verts.Count - 1) {
						return;
					}

					UIVertex vert0 = verts[idx0];
					UIVertex vert1 = verts[idx1];
					UIVertex vert2 = verts[idx2];
					UIVertex vert3 = verts[idx3];
					UIVertex vert4 = verts[idx4];
					UIVertex vert5 = verts[idx5];

					// calculate the offset
					ExpandVector = Vector3.right * (letterSpacing * t - lineOffset);

					// update the character vertex position
					vert0.position += ExpandVector;
					vert1.position += ExpandVector;
					vert2.position += ExpandVector;
					vert3.position += ExpandVector;
					vert4.position += ExpandVector;
					vert5.position += ExpandVector;

					// update the vertexes in the mesh
					verts[idx0] = vert0;
					verts[idx1] = vert1;
					verts[idx2] = vert2;
					verts[idx3] = vert3;
					verts[idx4] = vert4;
					verts[idx5] = vert5;

					counter++;
				}
				// Skips the six vertices of the character that GetLines left out between lines.
				counter++;
			}
		}
		#endregion
	}
}
