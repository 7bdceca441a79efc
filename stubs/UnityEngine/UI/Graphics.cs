// Stand-in of the Unity engine: the UI graphics (Graphic, Text, Image, RawImage, mesh effects); they hold their values and draw nothing.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	[RequireComponent(typeof(CanvasRenderer))]
	public abstract class Graphic : UIBehaviour
	{
		Color m_Color = Color.white;
		bool m_RaycastTarget = true;
		Material m_Material;

		public virtual Color color { get { return m_Color; } set { m_Color = value; } }
		public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
		/// <summary>
		/// This gives null when no material is set, whereas Unity's Graphic falls back to its
		/// default material.
		/// </summary>
		public virtual Material material { get { return m_Material; } set { m_Material = value; } }
		public RectTransform rectTransform { get { return (RectTransform)transform; } }

		/// <summary>
		/// Nothing is marked for rebuild here, since the stub draws nothing.
		/// </summary>
		public virtual void SetAllDirty() { }
		/// <summary>
		/// The size is left unchanged in this stub, while Unity's Image sizes itself to its sprite.
		/// </summary>
		public virtual void SetNativeSize() { }
		protected virtual void OnPopulateMesh(VertexHelper vh) { }
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		string m_Text = "";
		Font m_Font;
		int m_FontSize = 14;
		bool m_ResizeTextForBestFit;
		int m_ResizeTextMaxSize = 40;

		public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
		public Font font { get { return m_Font; } set { m_Font = value; } }
		public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
		public bool resizeTextForBestFit { get { return m_ResizeTextForBestFit; } set { m_ResizeTextForBestFit = value; } }
		public int resizeTextMaxSize { get { return m_ResizeTextMaxSize; } set { m_ResizeTextMaxSize = value; } }

		internal float preferredWidth { get { return GUIStyle.Measure(m_Text, m_FontSize).x; } }
		internal float preferredHeight { get { return GUIStyle.Measure(m_Text, m_FontSize).y; } }
	}

	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }

		Sprite m_Sprite;
		Type m_Type;
		float m_FillAmount = 1f;

		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public Type type { get { return m_Type; } set { m_Type = value; } }
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
	}

	public class RawImage : MaskableGraphic
	{
		Texture m_Texture;
		public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
	}

	public abstract class BaseMeshEffect : UIBehaviour
	{
		public abstract void ModifyMesh(VertexHelper vh);
	}

	public class Shadow : BaseMeshEffect
	{
		Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);
		public Color effectColor { get { return m_EffectColor; } set { m_EffectColor = value; } }
		/// <summary>
		/// No shadow or outline vertices are added, unlike Unity's Shadow and Outline.
		/// </summary>
		public override void ModifyMesh(VertexHelper vh) { }
	}

	public class Outline : Shadow { }

	// the vertices of a graphic's mesh
	public class VertexHelper
	{
		readonly List<UIVertex> m_Vertices = new List<UIVertex>();
		readonly List<int> m_Indices = new List<int>();

		public int currentVertCount { get { return m_Vertices.Count; } }
		public void Clear() { m_Vertices.Clear(); m_Indices.Clear(); }
		public void AddVert(Vector3 position, Color32 color, Vector2 uv0) { m_Vertices.Add(new UIVertex { position = position, color = color, uv0 = uv0 }); }
		public void AddTriangle(int idx0, int idx1, int idx2) { m_Indices.Add(idx0); m_Indices.Add(idx1); m_Indices.Add(idx2); }
		public void PopulateUIVertex(ref UIVertex vertex, int i) { vertex = m_Vertices[i]; }
		public void SetUIVertex(UIVertex vertex, int i) { m_Vertices[i] = vertex; }
	}
}

namespace UnityEngine
{
	public struct UIVertex
	{
		public Vector3 position;
		public Color32 color;
		public Vector2 uv0;
	}
}
