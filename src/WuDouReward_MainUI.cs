/*
 * A main UI whose hooks are empty and whose only behaviour is closing: the Esc path goes through
 * the base class's destroy method, the direct path destroys the object at once, and OnClick_Close
 * plays the back sound first.
 */
using RPSUtility;
using UnityEngine;
using UnityEngine.UI;
using System;


public class WuDouReward_MainUI : MainUIBase
{
	public override void OnCreateUISend( params object[] iObject )
	{
	}
	public override void OnUpdateUI( System.Type iDestroyUIClassTyps, params object[] iObject  )
	{
	}
	public override void OnUIMessage( params object[] iObject )
	{
	}
	private void OnCloseSetting()
	{
	}
	public override void OnEscKeyCalled()
	{
		this.OnCloseSetting();
		base.DesrtoyUIView_MySelf();
	}
	public override void OnDirectlyCloseThisUI()
	{
		this.OnCloseSetting();
		UnityEngine.Object.Destroy( base.gameObject );
	}

	#region Unity
	private void Awake()
	{
	}
	private void Start()
	{
	}
	#endregion

	//=========================================================
	//OnClick void
	//=========================================================
	#region
	private void OnClick_Close()
	{
		PlaySE("02_ClickBack");
		this.OnEscKeyCalled();
	}
	#endregion
}
