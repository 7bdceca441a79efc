/*
 * Runs a modal text dialog with a fixed set of buttons. Awake looks up the widgets, hides the
 * buttons, wires each one to OnBtnClick and fills in default labels. A caller then picks a layout
 * with one of the content methods, which shows the needed buttons and stores callbacks in the
 * command fields. OnBtnClick plays a sound, runs the callback stored for the clicked button and
 * then closes the dialog, so each dialog handles one click. The ESC key goes through the same path
 * unless SetContentFull has turned it off. Awake raises a loading count that is lowered one frame
 * after Start.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using UnityEngine;


public sealed class Global_TextDialog_UIView : MainUIBase
{

	/// <summary>
	/// Values 0 to 10 index m_gameObjectGroup and match the name order in Awake. ESC_Called only
	/// tags the ESC path in OnBtnClick and has no widget; None and MAX are not used as indexes
	/// here.
	/// </summary>
	enum eDialogTextGroup
	{
		None = -1,

		Txt_Tilte,
		Txt_Content,

		Btn_Back,
		Btn_Confirm,
		Btn_Cancel,
		Btn_OK,

		Btn_Diamond,
		Btn_Coin,
		Two_Btn_Diamond,
		Btn_Diamond_Left,
		Btn_Diamond_Right,

		ESC_Called,

		MAX
	}

	/// <summary>
	/// Widgets in eDialogTextGroup order, filled once in Awake; the other methods index it by the
	/// enum.
	/// </summary>
	GameObject[] m_gameObjectGroup = null;

	/// <summary>
	/// Run by both Back and Confirm clicks; set only by the single-command SetContentSimple.
	/// </summary>
	private System.Action m_Command_Close = null;
	/// <summary>
	/// Run by a Confirm click after m_Command_Close.
	/// </summary>
	private System.Action m_MiddleCommand = null;

	/// <summary>
	/// Run by an OK click; set by SetContentFull.
	/// </summary>
	private System.Action m_LeftBtnCommand = null;
	/// <summary>
	/// Run by a Cancel click. SetContentFull sets it, and so do SetContentDiamond and
	/// SetContentCoin with their cancel callback.
	/// </summary>
	private System.Action m_RightBtnCommand = null;

	private System.Action m_DiamondBtnCommand = null;
	private System.Action m_CoinBtnCommand = null;

	private System.Action m_LeftDiamondBtnCommand = null;
	private System.Action m_RightDiamondBtnCommand = null;

	/// <summary>
	/// Run when ESC reaches OnBtnClick.
	/// </summary>
	private System.Action m_ESC_CallFunction = null;

	/// <summary>
	/// Holds the callbacks for the cloned buttons made by SetContentManyBtn; each clone carries its
	/// index into this list.
	/// </summary>
	List<ManyBtnInfo> m_ManyBtnInfoList = null;

	/// <summary>
	/// Cleared only by SetContentFull and never set back, so ESC stays off for the rest of that
	/// dialog.
	/// </summary>
	private bool isEscWork = true;



	public override void OnCreateUISend(params object[] iObject)
	{
	}

	public override void OnUpdateUI(Type iDestroyUIClassType, params object[] iObject)
	{
	}

	/// <summary>
	/// Routes ESC through OnBtnClick, so ESC also plays the click sound and closes the dialog.
	/// </summary>
	public override void OnEscKeyCalled()
	{
		if (isEscWork == true)
		{
			OnBtnClick(true, Global_TextDialog_UIView.eDialogTextGroup.ESC_Called);
		}
	}

	public override void OnUIMessage(params object[] iObject)
	{
		// iObject must hold at least one element castable to eDialogUIMessage; only the destroy
		// message is acted on.
		eDialogUIMessage eMessage = (eDialogUIMessage)iObject[0];

		switch (eMessage)
		{
			case eDialogUIMessage.DesrtoyUIView:
				{
					this.DesrtoyUIView_MySelf();
				}
				break;

			default:
				break;
		}
	}

	public override void OnDirectlyCloseThisUI()
	{
		Destroy(this.gameObject);
	}

	private void Awake()
	{
		// Paired with LoadingCount_Sub in DelayCloseLoading, so the dialog counts as loading until
		// one frame after Start.
		Singleton<LoadingViewModule>.Ins.LoadingCount_Add();

		// Names are in the same order as enum values 0 to 10, so each name's slot is its enum
		// index. Reordering either one breaks every lookup.
		m_gameObjectGroup = GetGOs(this.transform,
			new string[] 
			{
				"Tilte",
				"Text_content",
				"Btn_back",
				"Btn_confirm",
				"Btn_cancel",
				"Btn_ok",
				"Btn_diamond",
				"Btn_coin",
				"Two_Btn_diamond",
				"Btn_diamond_Left",
				"Btn_diamond_Right",
			});


		// Only these seven buttons are hidden here. Btn_Diamond_Left and Btn_Diamond_Right keep
		// the state they have in the object, and each layout method shows the buttons it needs.
		m_gameObjectGroup[(int)eDialogTextGroup.Btn_Back].SetActive(false);
		m_gameObjectGroup[(int)eDialogTextGroup.Btn_Confirm].SetActive(false);
		m_gameObjectGroup[(int)eDialogTextGroup.Btn_Cancel].SetActive(false);
		m_gameObjectGroup[(int)eDialogTextGroup.Btn_OK].SetActive(false);
		m_gameObjectGroup[(int)eDialogTextGroup.Btn_Diamond].SetActive(false);
		m_gameObjectGroup[(int)eDialogTextGroup.Btn_Coin].SetActive(false);
		m_gameObjectGroup[(int)eDialogTextGroup.Two_Btn_Diamond].SetActive(false);


		// Commands start empty, so clicking a button whose callback was never set only plays a
		// sound and closes the dialog.
		this.m_Command_Close = null;
		this.m_MiddleCommand = null;
		this.m_LeftBtnCommand = null;
		this.m_RightBtnCommand = null;
		this.m_LeftDiamondBtnCommand = null;
		this.m_RightDiamondBtnCommand = null;

		// Each button passes its own enum value to the shared OnBtnClick, which uses it to pick
		// the stored callback.
		m_gameObjectGroup[(int)eDialogTextGroup.Btn_Back]
			.AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj<eDialogTextGroup>(eDialogTextGroup.Btn_Back, this.OnBtnClick);

		m_gameObjectGroup[(int)eDialogTextGroup.Btn_Confirm]
			.AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj<eDialogTextGroup>(eDialogTextGroup.Btn_Confirm, this.OnBtnClick);

		m_gameObjectGroup[(int)eDialogTextGroup.Btn_Cancel]
			.AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj<eDialogTextGroup>(eDialogTextGroup.Btn_Cancel, this.OnBtnClick);

		m_gameObjectGroup[(int)eDialogTextGroup.Btn_OK]
			.AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj<eDialogTextGroup>(eDialogTextGroup.Btn_OK, this.OnBtnClick);
		m_gameObjectGroup[ (int)eDialogTextGroup.Btn_OK ].GetComponent<BtnClickEvent>().InputID = "01_11";

		m_gameObjectGroup[(int)eDialogTextGroup.Btn_Diamond]
			.AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj<eDialogTextGroup>(eDialogTextGroup.Btn_Diamond, this.OnBtnClick);
		m_gameObjectGroup[ (int)eDialogTextGroup.Btn_Diamond ].GetComponent<BtnClickEvent>().InputID = "15_16";

		m_gameObjectGroup[(int)eDialogTextGroup.Btn_Coin]
			.AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj<eDialogTextGroup>(eDialogTextGroup.Btn_Coin, this.OnBtnClick);
		m_gameObjectGroup[ (int)eDialogTextGroup.Btn_Coin ].GetComponent<BtnClickEvent>().InputID = "15_15";

		m_gameObjectGroup[(int)eDialogTextGroup.Btn_Diamond_Left]
			.AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj<eDialogTextGroup>(eDialogTextGroup.Btn_Diamond_Left, this.OnBtnClick);
		m_gameObjectGroup[(int)eDialogTextGroup.Btn_Diamond_Right]
			.AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj<eDialogTextGroup>(eDialogTextGroup.Btn_Diamond_Right, this.OnBtnClick);


		// Default labels; the layout methods replace them only when given a non-empty text.
		GetGO(m_gameObjectGroup[(int)eDialogTextGroup.Btn_OK].transform, "Text")
			.SetText(GetGameText(eGameText.UIPhrase.Global.Confirm_text)); // 按鈕名稱提前給
		GetGO(m_gameObjectGroup[(int)eDialogTextGroup.Btn_Cancel].transform, "Text")
			.SetText(GetGameText(eGameText.UIPhrase.Global.Cancel_text)); // 按鈕名稱提前給
		GetGO(m_gameObjectGroup[(int)eDialogTextGroup.Btn_Confirm].transform, "ConfrimBtn_Text")
			.SetText(GetGameText(eGameText.UIPhrase.Global.Confirm_text)); // 按鈕名稱提前給
		GetGO(m_gameObjectGroup[(int)eDialogTextGroup.Btn_Diamond].transform, "ConfrimBtn_Text")
			.SetText(GetGameText(eGameText.UIPhrase.Global.buy)); // 按鈕名稱提前給
		GetGO(m_gameObjectGroup[(int)eDialogTextGroup.Btn_Coin].transform, "ConfrimBtn_Text")
			.SetText(GetGameText(eGameText.UIPhrase.Global.buy)); // 按鈕名稱提前給
	}

	private void Start()
	{
		this.UIInitEnd();

		StartCoroutine(DelayCloseLoading());
	}

	/// <summary>
	/// Waits one frame after Start before lowering the loading count raised in Awake.
	/// </summary>
	IEnumerator DelayCloseLoading()
	{
		yield return null;
		Singleton<LoadingViewModule>.Ins.LoadingCount_Sub();
	}

	/// <summary>
	/// Passes an empty button text, so the Confirm label set in Awake stays.
	/// </summary>
	public void SetContentSimple(bool iShowBackBtn, string iTextTitle, string iTextContent,
		System.Action iCommand)
	{
		SetContentSimple(iShowBackBtn, iTextTitle, iTextContent, string.Empty, iCommand);
	}

	public void SetContentSimple(bool iShowBackBtn, string iTextTitle, string iTextContent, string iBtnText,
		System.Action iCommand)
	{
		SetContent(iShowBackBtn, iTextTitle, iTextContent);

		m_gameObjectGroup[(int)eDialogTextGroup.Btn_Confirm].SetActive(true);
		m_gameObjectGroup[(int)eDialogTextGroup.Btn_Confirm].GetComponent<BtnClickEvent>().InputID = "01_25";

		// The same callback serves Back, Confirm and ESC, since those three run these two fields.
		m_Command_Close = iCommand;
		m_ESC_CallFunction = iCommand;

		if (iBtnText != string.Empty)
		{
			GetGO(m_gameObjectGroup[(int)eDialogTextGroup.Btn_Confirm].transform, "ConfrimBtn_Text")
				.SetText(iBtnText);
		}
	}

	public void SetContentSimple(bool iShowBackBtn, string iTextTitle, string iTextContent, string iBtnText,
		System.Action iCommand, System.Action iOkCommand)
	{
		SetContent(iShowBackBtn, iTextTitle, iTextContent);

		m_gameObjectGroup[(int)eDialogTextGroup.Btn_Confirm].SetActive(true);
		m_gameObjectGroup[(int)eDialogTextGroup.Btn_Confirm].GetComponent<BtnClickEvent>().InputID = "01_25";

		// Here Confirm runs iOkCommand and ESC runs iCommand. m_Command_Close is left as it was,
		// so Back and Confirm also run it only if an earlier call set it.
		m_MiddleCommand = iOkCommand;
		m_ESC_CallFunction = iCommand;

		if (iBtnText != string.Empty)
		{
			GetGO(m_gameObjectGroup[(int)eDialogTextGroup.Btn_Confirm].transform, "ConfrimBtn_Text")
				.SetText(iBtnText);
		}
	}

	public void SetContentFull(bool iShowBackBtn, string iTextTitle, string iTextContent,
		System.Action iLeftBtnCommand, System.Action iRightBtnCommand)
	{
		SetContentFull(iShowBackBtn, iTextTitle, iTextContent, 
			string.Empty, string.Empty, // 灰、綠 都用預設
			iLeftBtnCommand, iRightBtnCommand);
	}


	public void SetContentFull(bool iShowBackBtn, string iTextTitle, string iTextContent,
		string iLeftBtnText, string iRightBtnText, System.Action iLeftBtnCommand, System.Action iRightBtnCommand)
	{
		// With ESC off, OnEscKeyCalled ignores the key, so the dialog closes only through one of
		// its buttons or from outside.
		this.isEscWork = false; // 代表要主動觀察 結果 , 不要用 該View 所有 設定的 結果 for treasure
		m_ESC_CallFunction = iLeftBtnCommand;

		SetContent(iShowBackBtn, iTextTitle, iTextContent);

		m_gameObjectGroup[(int)eDialogTextGroup.Btn_Cancel].SetActive(true);
		// Text overrides apply only when non-empty; an empty string keeps the label set in Awake.
		if (iLeftBtnText != string.Empty)
		{
			GetGO( m_gameObjectGroup[ (int)eDialogTextGroup.Btn_Cancel ].transform, "Text" )
				.SetText( iLeftBtnText );
		}
		m_LeftBtnCommand = iLeftBtnCommand;


		m_gameObjectGroup[(int)eDialogTextGroup.Btn_OK].SetActive(true);
		if (iRightBtnText != string.Empty)
		{
			GetGO( m_gameObjectGroup[ (int)eDialogTextGroup.Btn_OK ].transform, "Text" )
				.SetText( iRightBtnText );
		}
		m_RightBtnCommand = iRightBtnCommand;
	}

	public void SetOneOrTwoDiamondContentFull(bool iShowBackBtn, bool iShowTwoBtn, string iTextTitle, string iTextContent,
		string iLeftBtnText, string iRightBtnText,
		string iNumLeftBtnText, string iNumRightBtnText,
		System.Action iLeftBtnCommand, System.Action iRightBtnCommand, int iCanBuyTimes, int iBuyMaxTimes)
	{
		SetContent(iShowBackBtn, iTextTitle, iTextContent);

		if (iShowTwoBtn == true)
		{
			m_gameObjectGroup[(int)eDialogTextGroup.Btn_Diamond_Left].SetActive(true);
			m_gameObjectGroup[(int)eDialogTextGroup.Btn_Diamond_Right].SetActive(true);

			// A -1 in either count means no limit, and Two_Btn_Diamond is shown. Otherwise it
			// shows only while iCanBuyTimes is above 0, and the left button only when iBuyMaxTimes
			// is 10 or more. For example, counts 3 and 5 show Two_Btn_Diamond and the right button
			// but hide the left one.
			if ((iCanBuyTimes == -1) || (iBuyMaxTimes == -1)) // 代表沒限制
			{
				m_gameObjectGroup[(int)eDialogTextGroup.Two_Btn_Diamond].SetActive(true);
			}
			else
			{
				m_gameObjectGroup[(int)eDialogTextGroup.Two_Btn_Diamond].SetActive((iCanBuyTimes <= 0) ? false : true);
				m_gameObjectGroup[(int)eDialogTextGroup.Btn_Diamond_Left].SetActive((iBuyMaxTimes >= 10) ? true : false);
			}


		}
		else // 不顯示十連結
		{
			// The left button is hidden in every one-button case; only the Two_Btn_Diamond rule
			// still applies.
			m_gameObjectGroup[(int)eDialogTextGroup.Btn_Diamond_Left].SetActive(false); // 強制關閉
			m_gameObjectGroup[(int)eDialogTextGroup.Btn_Diamond_Right].SetActive(true);


			if ((iCanBuyTimes == -1) || (iBuyMaxTimes == -1)) // 代表沒限制
			{
				m_gameObjectGroup[(int)eDialogTextGroup.Two_Btn_Diamond].SetActive(true);
			}
			else
			{
				m_gameObjectGroup[(int)eDialogTextGroup.Two_Btn_Diamond].SetActive((iCanBuyTimes <= 0) ? false : true);
			}
		}


		// An empty string keeps the existing label or number text on that button.
		if (iLeftBtnText != string.Empty)
		{
			GetGO(m_gameObjectGroup[(int)eDialogTextGroup.Btn_Diamond_Left].transform, "ConfrimBtn_Text")
				.SetText(iLeftBtnText);
		}

		if (iNumLeftBtnText != string.Empty)
		{
			GetGO(m_gameObjectGroup[(int)eDialogTextGroup.Btn_Diamond_Left].transform, "Text_Number")
				.SetText(iNumLeftBtnText);
		}

		m_LeftDiamondBtnCommand = iLeftBtnCommand;

		if (iRightBtnText != string.Empty)
		{
			GetGO(m_gameObjectGroup[(int)eDialogTextGroup.Btn_Diamond_Right].transform, "ConfrimBtn_Text")
				.SetText(iRightBtnText);
		}

		if (iNumRightBtnText != string.Empty)
		{
			GetGO(m_gameObjectGroup[(int)eDialogTextGroup.Btn_Diamond_Right].transform, "Text_Number")
				.SetText(iNumRightBtnText);
		}

		m_RightDiamondBtnCommand = iRightBtnCommand;
	}


	/// <summary>
	/// Replaces the fixed buttons with one clone per entry. The list is kept by reference, so its
	/// entries must stay in place until a button is clicked.
	/// </summary>
	public void SetContentManyBtn(bool iShowBackBtn, string iTextTitle, string iTextContent, List<ManyBtnInfo> iManyBtnInfoList)
	{
		m_ManyBtnInfoList = iManyBtnInfoList;

		SetContent(iShowBackBtn, iTextTitle, iTextContent);

		// These lookups go by name rather than through m_gameObjectGroup; Btn_group and
		// ManyBtn_group are not in that array.
		GetGO("Btn_back").SetActive(false);
		GetGO("Btn_group").SetActive(false);
		GetGO("Btn_confirm").SetActive(false);
		GetGO("Btn_diamond").SetActive(false);
		GetGO("Btn_coin").SetActive(false);
		GetGO("ManyBtn_group").SetActive(true);


		// Index i is bound even though entries of other colors get no button, so each clone's
		// index still points at its own list entry.
		for (int i = 0; i < iManyBtnInfoList.Count; i++)
		{
			if (iManyBtnInfoList[i].btnColorType == ManyBtnInfo.ManyBtnInfoColorType.Gray)
			{
				GameObject l_GameObject = GameObject.Instantiate(GetGO("ManyBtn_cancel").gameObject);
				l_GameObject.GetorAddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj<int>(i, OnManyBtnClick); // 把資料拿去做後面動作
				l_GameObject.transform.Find("Text").gameObject.SetText(iManyBtnInfoList[i].btnName); // 按鈕名稱提前給
				l_GameObject.SetActive(true);
				l_GameObject.AddChild(GetGO("ManyBtn_group"), false);
			}
			else if (iManyBtnInfoList[i].btnColorType == ManyBtnInfo.ManyBtnInfoColorType.Green)
			{
				GameObject l_GameObject = GameObject.Instantiate(GetGO("ManyBtn_ok").gameObject);
				l_GameObject.GetorAddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj<int>(i, OnManyBtnClick); // 把資料拿去做後面動作
				l_GameObject.transform.Find("Text").gameObject.SetText(iManyBtnInfoList[i].btnName); // 按鈕名稱提前給
				l_GameObject.SetActive(true);
				l_GameObject.AddChild(GetGO("ManyBtn_group"), false);
			}
			else
			{
				Debug.LogError("還沒寫!!!");
			}
		}
	}
  
	/// <summary>
	/// Plays the back sound and requests closing before running the chosen entry's ClickCallBack.
	/// </summary>
	private void OnManyBtnClick(bool iBtnStatus, int iManyBtnInfoListIndex)
	{
		Singleton<SoundModule>.Ins.PlaySE("02_ClickBack");
		this.DesrtoyUIView_MySelf();
		m_ManyBtnInfoList[iManyBtnInfoListIndex].ClickCallBack();
	}
  
	/// <summary>
	/// Hides Back and shows the price button together with Cancel. The cancel callback serves both
	/// a Cancel click and ESC, and iDiamond is shown as the price text.
	/// </summary>
	public void SetContentDiamond(string iTextTitle, string iTextContent, int iDiamond, System.Action iClickOKCallBack, System.Action iRightCanaalCallBack)
	{
		m_ESC_CallFunction = iRightCanaalCallBack;
		SetContent(false, iTextTitle, iTextContent);

		m_gameObjectGroup[ (int)eDialogTextGroup.Btn_Diamond].SetActive(true);
		m_gameObjectGroup[ (int)eDialogTextGroup.Btn_Cancel].SetActive(true);

		m_DiamondBtnCommand = iClickOKCallBack;
		m_RightBtnCommand = iRightCanaalCallBack;

		GetGO(m_gameObjectGroup[ (int)eDialogTextGroup.Btn_Diamond ].transform, "Text_Number")
			.SetText(iDiamond.ToString());
	}
  
	/// <summary>
	/// Same layout as SetContentDiamond, using the coin button instead.
	/// </summary>
	public void SetContentCoin(string iTextTitle, string iTextContent, int iCoin, System.Action iClickOKCallBack, System.Action iRightCanaalCallBack)
	{
		m_ESC_CallFunction = iRightCanaalCallBack;
		SetContent( false, iTextTitle, iTextContent);

		m_gameObjectGroup[ (int)eDialogTextGroup.Btn_Coin ].SetActive(true);
		m_gameObjectGroup[ (int)eDialogTextGroup.Btn_Cancel ].SetActive(true);

		m_CoinBtnCommand = iClickOKCallBack;
		m_RightBtnCommand = iRightCanaalCallBack;

		GetGO(m_gameObjectGroup[ (int)eDialogTextGroup.Btn_Coin ].transform, "Text_Number")
			.SetText(iCoin.ToString());
	}

	private void SetContent(bool iShowBackBtn, string iTextTitle, string iTextContent)
	{
		m_gameObjectGroup[(int)eDialogTextGroup.Btn_Back].SetActive(iShowBackBtn);

		m_gameObjectGroup[(int)eDialogTextGroup.Txt_Tilte].SetText( iTextTitle );
		m_gameObjectGroup[(int)eDialogTextGroup.Txt_Content].SetText( iTextContent );
	}

	/// <summary>
	/// Refreshes the content text and the diamond button's price without rebuilding the layout.
	/// </summary>
	public void ResetContentDiamond(string iTextContent, int iDiamond)
	{
		ResetContent(iTextContent);

		GetGO(m_gameObjectGroup[ (int)eDialogTextGroup.Btn_Diamond ].transform, "Text_Number")
			.SetText(iDiamond.ToString());
	}

	public void ResetContentCoin(string iTextContent, int iCoin)
	{
		ResetContent(iTextContent);

		GetGO(m_gameObjectGroup[ (int)eDialogTextGroup.Btn_Coin ].transform, "Text_Number")
			.SetText(iCoin.ToString());
	}

	/// <summary>
	/// Changes only the content text; the title, visible buttons and callbacks stay as set before.
	/// </summary>
	public void ResetContent(string iTextContent)
	{
		m_gameObjectGroup[( int )eDialogTextGroup.Txt_Content].SetText( iTextContent );
	}

	/// <summary>
	/// iBtnStatus is not read; only the enum picks the callback.
	/// </summary>
	private void OnBtnClick(bool iBtnStatus, eDialogTextGroup iEnumOnClick)
	{
		if (iEnumOnClick == eDialogTextGroup.Btn_Back)
		{
			Singleton<SoundModule>.Ins.PlaySE("02_ClickBack");
		}
		else
		{
			Singleton<SoundModule>.Ins.PlaySE("01_ClickInto");
		}
		// Cancel runs m_RightBtnCommand and OK runs m_LeftBtnCommand; a null callback is skipped.
		switch (iEnumOnClick)
		{
			case eDialogTextGroup.Btn_Back:
				{
					if(m_Command_Close != null)
					{
						m_Command_Close();
					}
				}
				break;

			case eDialogTextGroup.Btn_Confirm:
				{
					if(m_Command_Close != null)
					{
						m_Command_Close();
					}

					if(m_MiddleCommand != null)
					{
						m_MiddleCommand();
					}
				}
				break;

			case eDialogTextGroup.Btn_Cancel:
				{
					if(m_RightBtnCommand != null)
					{
						m_RightBtnCommand();
					}
				}
				break;

			case eDialogTextGroup.Btn_OK:
				{
					if(m_LeftBtnCommand != null)
					{
						m_LeftBtnCommand();
					}
				}
				break;

			case eDialogTextGroup.Btn_Diamond:
				{
					if(m_DiamondBtnCommand != null)
					{
						m_DiamondBtnCommand();
					}
				}
				break;

			case eDialogTextGroup.Btn_Coin:
				{
					if(m_CoinBtnCommand != null)
					{
						m_CoinBtnCommand();
					}
				}
				break;

			case eDialogTextGroup.Btn_Diamond_Left:
				{
					if(m_LeftDiamondBtnCommand != null)
					{
						m_LeftDiamondBtnCommand();
					}
				}
				break;

			case eDialogTextGroup.Btn_Diamond_Right:
				{
					if(m_RightDiamondBtnCommand != null)
					{
						m_RightDiamondBtnCommand();
					}
				}
				break;

			case eDialogTextGroup.ESC_Called:
				{
					if (m_ESC_CallFunction != null)
					{
						m_ESC_CallFunction();
					}
				}
				break;


			default:
				break;
		}

		// Reached after every case, including default and ESC, so any click closes the dialog
		// after its callback.
		this.DesrtoyUIView_MySelf();
	}

	/// <summary>
	/// Closes the dialog without running any stored callback.
	/// </summary>
	public void CloseUI()
	{
		this.DesrtoyUIView_MySelf();
	}
}
