// Stand-in of the LoopScrollRect plug-in as the maker extended it (LoopVerticalScrollRect,
// LoopHorizontalScrollRect, ScrollObjectOnScreen): a scroll list that makes its cells by copying a
// template into content and hands each cell its data index through ItemDisplayAction. Without a
// renderer every cell from the first shown index to totalCount counts as on screen.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>A data index of the list and the cell that shows it, if one does now.</summary>
	public class ScrollObjectOnScreen
	{
		public readonly int dataIndex;
		public readonly Transform objectTransform;

		public ScrollObjectOnScreen(int iDataIndex, Transform iObjectTransform)
		{
			dataIndex = iDataIndex;
			objectTransform = iObjectTransform;
		}

		public bool IsExistOnScreen() { return objectTransform != null; }

		public T GetComponent<T>() { return objectTransform == null ? default(T) : objectTransform.GetComponent<T>(); }
	}

	[RequireComponent(typeof(RectTransform))]
	public abstract class LoopScrollRect : UIBehaviour
	{
		public RectTransform content;
		public int totalCount;
		/// <summary>Called with each cell and the data index it now shows.</summary>
		public Action<Transform, int> ItemDisplayAction;

		GameObject m_Template;
		int m_ItemStart;
		readonly List<Transform> m_Cells = new List<Transform>();

		protected void Init(GameObject iTemplate, Action<Transform, int> iItemDisplayAction)
		{
			m_Template = iTemplate;
			ItemDisplayAction = iItemDisplayAction;
			if (content == null)
			{
				Transform _content = FindContent(transform);
				if (_content == null)
				{
					_content = new GameObject("Content").transform;
					_content.SetParent(transform, false);
				}
				content = _content.gameObject.AddComponent<RectTransform>();
			}
		}

		static Transform FindContent(Transform iParent)
		{
			foreach (Transform _child in iParent)
			{
				if (_child.name == "Content")
					return _child;
				Transform _found = FindContent(_child);
				if (_found != null)
					return _found;
			}
			return null;
		}

		/// <summary>Shows the list again from data index iOffset, reusing the cells it has.</summary>
		public void RefillCells(int iOffset = 0)
		{
			m_ItemStart = Mathf.Clamp(iOffset, 0, Mathf.Max(totalCount, 0));
			int _count = Mathf.Max(totalCount - m_ItemStart, 0);
			while (m_Cells.Count > _count)
				ReturnCell(m_Cells.Count - 1);
			for (int i = 0; i < _count; i++)
			{
				if (i == m_Cells.Count)
				{
					if (!NewCell())
						return;
				}
				ProvideData(i);
			}
		}

		/// <summary>Shows the list again from the data index it shows first now.</summary>
		public void RefillCells_Current()
		{
			RefillCells(m_ItemStart);
		}

		/// <summary>Removes every cell and empties the list (totalCount 0).</summary>
		public void ClearCells()
		{
			m_ItemStart = 0;
			totalCount = 0;
			while (m_Cells.Count > 0)
				ReturnCell(m_Cells.Count - 1);
		}

		public ScrollObjectOnScreen GetDataIndexObject(int iDataIndex)
		{
			int _cell = iDataIndex - m_ItemStart;
			return new ScrollObjectOnScreen(iDataIndex, (_cell >= 0 && _cell < m_Cells.Count) ? m_Cells[_cell] : null);
		}

		public List<ScrollObjectOnScreen> GetScrollObjectsOnScreen()
		{
			List<ScrollObjectOnScreen> _list = new List<ScrollObjectOnScreen>();
			for (int i = 0; i < m_Cells.Count; i++)
				_list.Add(new ScrollObjectOnScreen(m_ItemStart + i, m_Cells[i]));
			return _list;
		}

		/// <summary>As the plug-in fills its view each frame: cells still missing up to totalCount are
		/// added at the end (after totalCount was raised without a refill).</summary>
		protected virtual void LateUpdate()
		{
			while (m_Cells.Count < totalCount - m_ItemStart && NewCell())
				ProvideData(m_Cells.Count - 1);
		}

		bool NewCell()
		{
			if (m_Template == null || content == null)
				return false;
			GameObject _cell = Instantiate(m_Template, content);
			_cell.SetActive(true);
			m_Cells.Add(_cell.transform);
			return true;
		}

		void ReturnCell(int iCell)
		{
			Transform _cell = m_Cells[iCell];
			m_Cells.RemoveAt(iCell);
			if (_cell != null)
			{
				_cell.SetParent(null, false);
				Destroy(_cell.gameObject);
			}
		}

		void ProvideData(int iCell)
		{
			if (ItemDisplayAction != null)
				ItemDisplayAction(m_Cells[iCell], m_ItemStart + iCell);
		}
	}

	public class LoopVerticalScrollRect : LoopScrollRect
	{
		public LoopVerticalScrollRect InitLoopScrollRect(GameObject iTemplate, Action<Transform, int> iItemDisplayAction)
		{
			Init(iTemplate, iItemDisplayAction);
			return this;
		}
	}

	public class LoopHorizontalScrollRect : LoopScrollRect
	{
		public LoopHorizontalScrollRect InitLoopScrollRect(GameObject iTemplate, Action<Transform, int> iItemDisplayAction)
		{
			Init(iTemplate, iItemDisplayAction);
			return this;
		}
	}
}
