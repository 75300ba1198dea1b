// Stand-in for Unity's UI (UnityEngine.UI and UnityEngine.EventSystems): graphics, text with a plain
// layout, buttons and toggles with the handler a scene wires to them, and the mesh-effect types
// that TextSpacing builds on. Nothing is drawn: the start program prints what is shown.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive()
		{
			return gameObject.activeInHierarchy;
		}
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.EventSystems;

	public class Graphic : UIBehaviour
	{
		public Color color = new Color(1f, 1f, 1f);

		/// <summary>
		/// No renderer here, so there is no mesh to rebuild.
		/// </summary>
		public virtual void SetVerticesDirty()
		{
		}
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	/// <summary>
	/// Letters are half the font size wide and a line is the font size high.
	/// </summary>
	public class Text : Graphic
	{
		public string text = string.Empty;
		public int fontSize = 14;
		public TextAnchor alignment = TextAnchor.UpperLeft;

		public TextGenerator cachedTextGenerator
		{
			get
			{
				List<UILineInfo> lines = new List<UILineInfo> { new UILineInfo() };
				for (int i = 0; i < text.Length; i++)
				{
					if (text[i] == '\n')
					{
						lines.Add(new UILineInfo { startCharIdx = i + 1 });
					}
				}
				return new TextGenerator { lines = lines };
			}
		}

		public float minWidth
		{
			get { return 0f; }
		}

		public float preferredWidth
		{
			get
			{
				int longest = 0;
				foreach (string line in text.Split('\n'))
				{
					longest = Math.Max(longest, line.Length);
				}
				return longest * fontSize / 2f;
			}
		}

		public float flexibleWidth
		{
			get { return -1f; }
		}

		public float minHeight
		{
			get { return 0f; }
		}

		public float preferredHeight
		{
			get { return text.Split('\n').Length * fontSize; }
		}

		public float flexibleHeight
		{
			get { return -1f; }
		}

		public int layoutPriority
		{
			get { return 0; }
		}
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		/// <summary>
		/// The handler the scene wires to the button; a click calls it.
		/// </summary>
		public Action onClick;
	}

	public class Toggle : Selectable
	{
		bool m_IsOn;

		/// <summary>
		/// The handler the scene wires to the toggle; every change of isOn calls it.
		/// </summary>
		public Action onValueChanged;

		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value)
				{
					return;
				}
				m_IsOn = value;
				onValueChanged?.Invoke();
			}
		}
	}

	public interface ILayoutElement
	{
		float minWidth { get; }
		float preferredWidth { get; }
		float flexibleWidth { get; }
		float minHeight { get; }
		float preferredHeight { get; }
		float flexibleHeight { get; }
		int layoutPriority { get; }
		void CalculateLayoutInputHorizontal();
		void CalculateLayoutInputVertical();
	}

	public static class LayoutRebuilder
	{
		/// <summary>
		/// No layout system here: nothing is laid out again.
		/// </summary>
		public static void MarkLayoutForRebuild(RectTransform rect)
		{
		}
	}

	public abstract class BaseMeshEffect : UIBehaviour
	{
		protected Graphic graphic
		{
			get { return GetComponent<Graphic>(); }
		}

		public virtual void ModifyMesh(Mesh mesh)
		{
		}

		public abstract void ModifyMesh(VertexHelper vh);
	}

	/// <summary>
	/// Holds a stream of vertices, three a triangle, as a Text's letters are laid out in it.
	/// </summary>
	public class VertexHelper : IDisposable
	{
		readonly List<UIVertex> stream = new List<UIVertex>();

		public VertexHelper()
		{
		}

		public VertexHelper(Mesh mesh)
		{
			stream.AddRange(mesh.stream);
		}

		public void GetUIVertexStream(List<UIVertex> stream)
		{
			stream.Clear();
			stream.AddRange(this.stream);
		}

		public void AddUIVertexTriangleStream(List<UIVertex> verts)
		{
			stream.AddRange(verts);
		}

		public void FillMesh(Mesh mesh)
		{
			mesh.stream = new List<UIVertex>(stream);
		}

		public void Clear()
		{
			stream.Clear();
		}

		public void Dispose()
		{
		}
	}
}
