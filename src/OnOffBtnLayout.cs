/*
 * Wraps an on-state marker and a label object. The constructor hides the marker, OnState and
 * OffState toggle it, and SetLableTxt passes text to the label object.
 */
using UnityEngine;

public class OnOffBtnLayout
{
	GameObject m_onState;
	GameObject m_txtGobj;
	
	public OnOffBtnLayout(GameObject iOnState,GameObject iTxtGobj)
	{
		m_onState = iOnState;
		m_txtGobj = iTxtGobj;
		OffState();
	}
	
	/// <summary>
	/// 开启状态
	/// </summary>
	public void OnState()
	{
		m_onState.SetActive(true);
	}
	
	/// <summary>
	/// 关闭状态
	/// </summary>
	public void OffState()
	{
		m_onState.SetActive(false);
	}
	
	public void SetLableTxt(string iTxt)
	{
		m_txtGobj.SetText(iTxt);
	}
} 
