// Stand-in of the Unity engine: UI layout, scrolling and canvas parts; they hold their values and lay out nothing.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class ScrollRect : UIBehaviour
	{
		RectTransform m_Content;
		bool m_Vertical = true;
		Vector2 m_NormalizedPosition = Vector2.zero;

		public RectTransform content { get { return m_Content; } set { m_Content = value; } }
		public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }
		/// <summary>
		/// Unity derives these from the content's offset in the viewport and moves the content when
		/// they are set; this stub only stores them.
		/// </summary>
		public float horizontalNormalizedPosition { get { return m_NormalizedPosition.x; } set { m_NormalizedPosition.x = value; } }
		public float verticalNormalizedPosition { get { return m_NormalizedPosition.y; } set { m_NormalizedPosition.y = value; } }
	}

	[RequireComponent(typeof(RectTransform))]
	public abstract class LayoutGroup : UIBehaviour { }

	[RequireComponent(typeof(RectTransform))]
	public class ContentSizeFitter : UIBehaviour
	{
		public enum FitMode { Unconstrained, MinSize, PreferredSize }

		FitMode m_HorizontalFit;
		public FitMode horizontalFit { get { return m_HorizontalFit; } set { m_HorizontalFit = value; } }
	}

	public static class LayoutUtility
	{
		/// <summary>
		/// Only a Text on the same object is asked, else the rect's size; Unity's LayoutUtility
		/// weighs every layout element on it, so a LayoutElement's preferredHeight is ignored here.
		/// </summary>
		public static float GetPreferredWidth(RectTransform rect)
		{
			Text _text = rect.GetComponent<Text>();
			return _text != null ? _text.preferredWidth : rect.rect.width;
		}

		public static float GetPreferredHeight(RectTransform rect)
		{
			Text _text = rect.GetComponent<Text>();
			return _text != null ? _text.preferredHeight : rect.rect.height;
		}
	}

	[RequireComponent(typeof(RectTransform))]
	public class LayoutElement : UIBehaviour
	{
		float m_PreferredHeight = -1f;
		public float preferredHeight { get { return m_PreferredHeight; } set { m_PreferredHeight = value; } }
	}
}

namespace UnityEngine
{
	[RequireComponent(typeof(RectTransform))]
	public sealed class Canvas : Behaviour
	{
		public Camera worldCamera { get; set; }
		public float planeDistance { get; set; } = 100f;
	}
}
