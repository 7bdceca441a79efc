/*
 * Presents a role filter panel of toggle groups for element, attack type, hero or partner, job and
 * active skill type, where each group's All toggle excludes its specific toggles. OnCreateUISend
 * stores the role list, the result callback and the sort settings, then resets every group to All.
 * On confirm, OnCompleteLogic turns the lit toggles into condition lists and passes them, with the
 * stored list and sort settings, to RoleMainModule.GetRoleMainSort. It hands the result to the
 * callback and closes the panel. Awake must build the button arrays first, because every later
 * method indexes them by enum value.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using RoleSortList = System.Collections.Generic.List<RoleMain>;

public class RoleSequence_UIView_CBT2 : MainUIBase
{
	/// <summary>
	/// Receives the filtered list on confirm. It stays null until OnCreateUISend sets it, and both
	/// call sites check for null before invoking it.
	/// </summary>
	private System.Action<List<RoleMain>> m_callback;

	/// <summary>
	/// Holds the close, reset and confirm buttons, indexed by the eBaseBtnType values 0 to 2.
	/// </summary>
	private GameObject[] mUIBaseBtnGobj = null;
	// UI按鈕陣列
	private GameObject[] mUI_EleTypeBtn = null;
	private GameObject[] mUI_AtkTypeBtn = null;
	private GameObject[] mUI_HeroTypeBtn = null;
	private GameObject[] mUI_JobTypeBtn = null;
    private GameObject[] mUI_ActiveSkillTypeBtn = null;

    //排列條件
    private eSequenceCondition m_SequenceCondition;
    //排列順序
    private eSequenceOrder m_SequenceOrder;
	// 以排序過的角色清單
	List<RoleMain> m_sortRoleMainList = new List<RoleMain>();
	// 職業清單
	List<eJobData> m_conditon_Job    = new List<eJobData>();
	// 性別清單
	List<eSexType> m_condition_sex   = new List<eSexType>();
	// 屬性清單
	List<eAttributes> m_condition_ele    = new List<eAttributes>();
	// 攻擊類型
	List<eAttributeType> m_condition_atk = new List<eAttributeType>();
	// 主角夥伴
	List<eRoleSort> m_condition_hero    = new List<eRoleSort>();
    // 技能類型
    List<eActiveSkillType> m_activeskill_use = new List<eActiveSkillType>();
    /// <summary>排序用過濾按鈕類型</summary>
    private enum eBaseBtnType
    {
		/// <summary>
		/// EnumToStringArray drops None and MAX by name, so the lookup gets close_btn, Remove_btn
		/// and ok_btn in value order.
		/// </summary>
		None       = -1, // 無
		close_btn  = 0,  // 關閉按鈕
		Remove_btn = 1,  // 清除選取按鈕
        ok_btn     = 2,  // 篩選按鈕
		MAX        = 3   // 最大值
    }

	#region 按鈕類型
	/// <summary>屬性按鈕類型</summary>
    private enum eEleType
    {
        /// <summary>
        /// Values 0 to 7 double as indices into mUI_EleTypeBtn, and Max (8) is the loop bound.
        /// None_Btn is kept by EnumToStringArray because only names exactly equal to none or max
        /// are dropped.
        /// </summary>
        None       = -1, // 無
        Fire_Btn   = 0,  // 火屬性按鈕
		Water_Btn  = 1,  // 水屬性按鈕
		Earth_Btn  = 2,  // 土屬性按鈕
		Wind_Btn   = 3,  // 風屬性按鈕
		Dark_Btn   = 4,  // 黑屬性按鈕
		Light_Btn  = 5,  // 光屬性按鈕
		None_Btn   = 6,  // 無屬性按鈕
		All_Btn    = 7,  // 全部按鈕
        Max        = 8   // 最大值
    }

    /// <summary>攻擊類型按鈕類型</summary>
    private enum eBaseAtkType
    {
		None      = -1,
		Magic_Btn = 0,	// 魔法按鈕
		Phy_Btn   = 1,	// 物理按鈕
		All_Btn   = 2,	// 全按鈕
		Max       = 3
	}

	/// <summary>怪物類型按鈕類型</summary>
    private enum eBaseHeroType
    {
		None        = -1,
		Hero_Btn    = 0,	// 主角按鈕
		Partner_Btn = 1,	// 夥伴按鈕
		All_Btn     = 2,	// 全按鈕
		Max         = 3
	}

	/// <summary>職業類型按鈕類型</summary>
    private enum eBaseJobType 
    {
		None        = -1,
		Solider_Btn = 0,	// 戰士
		Rogue_Btn   = 1,	// 盜賊
		Archer_Btn  = 2,	// 弓箭
		Cleric_Btn  = 3,	// 牧師
		Mage_Btn    = 4,	// 法師
		All_Btn     = 5,	// 全按鈕
		Max         = 6
	}

    /// <summary>技能類型按鈕類型</summary>
    private enum eBaseActiveSkillType
    {
        None = -1,
        /// <summary>
        /// The three specific values map to eActiveSkillType.Interup, StartCombo and EndCombo in
        /// OnCompleteLogic.
        /// </summary>
        Interup_Btn = 0,	// 干擾型
		StartCombo_Btn = 1,
		EndCombo_Btn = 2,
		All_Btn     = 3,	// 全按鈕
		Max         = 4
    }
	#endregion 按鈕類型

    /// <summary>
    /// Returns the enum's member names minus any named none or max, in the order Enum.GetNames
    /// gives, which is sorted by value. For eBaseAtkType that is Magic_Btn, Phy_Btn, All_Btn.
    /// Position i therefore matches enum value i, and the loops in Awake and OnCompleteLogic index
    /// the button arrays on that assumption.
    /// </summary>
    public string[] EnumToStringArray<T>()
    {
        var tempList = new List<string>();

        foreach (var item in System.Enum.GetNames(typeof(T)))
        {
            // Lowercasing lets None, NONE or MAX all be filtered out, while names such as None_Btn
            // do not match and are kept.
            if (item != null && item.ToString().ToLower() != "none" && item.ToString().ToLower() != "max")
                tempList.Add(item.ToString());
        }

        return tempList.ToArray();
    }

	void Awake()
	{
        // The close, reset and confirm buttons are looked up under their eBaseBtnType names, so
        // mUIBaseBtnGobj[(int)eBaseBtnType.ok_btn] is the confirm button.
        mUIBaseBtnGobj = GetGOs(this.gameObject.transform, EnumToStringArray<eBaseBtnType>());

        #region 屬性按鈕
        // Each filter group is a container with a Title child whose label is set from game text,
        // plus one child per button name.
        GameObject EleType = GetGO(transform, "EleType");
        // 屬性按鈕 標題
        GameObject eleTitle = GetGO(EleType.transform, "Title");
        GetGO(eleTitle.transform, "Text").GetComponent<Text>().text = GetGameText(eGameText.UIPhrase.Global.Filter_Ele);
        // 屬性按鈕陣列
        mUI_EleTypeBtn = GetGOs(EleType.transform, EnumToStringArray<eEleType>());
        #endregion 屬性按鈕
        #region 攻擊類型按鈕
        // 攻擊類型按鈕
        GameObject AtkType = GetGO(transform, "AtkType");
        // 攻擊類型按鈕 標題
        GameObject AtkTypeTitle = GetGO(AtkType.transform, "Title");
        GetGO(AtkTypeTitle.transform, "Text").GetComponent<Text>().text = GetGameText(eGameText.UIPhrase.Global.Filter_Attrubute);
        // 攻擊類型按鈕陣列
        mUI_AtkTypeBtn = GetGOs(AtkType.transform, EnumToStringArray<eBaseAtkType>());
        #endregion 攻擊類型按鈕
        #region 怪物按鈕
        // 怪物按鈕
        GameObject HeroType = GetGO(transform, "HeroType");
        // 怪物按鈕 標題
        GameObject HeroTypeTitle = GetGO(HeroType.transform, "Title");
        GetGO(HeroTypeTitle.transform, "Text").GetComponent<Text>().text = GetGameText(eGameText.UIPhrase.Global.Filter_Hero);
        // 怪物按鈕陣列
        mUI_HeroTypeBtn = GetGOs(HeroType.transform, EnumToStringArray<eBaseHeroType>());
        #endregion 怪物按鈕
        #region 職業按鈕
        // 職業按鈕
        GameObject JobType = GetGO(transform, "JobType");
        // 職業按鈕 標題
        GameObject JobTypeTitle = GetGO(JobType.transform, "Title");
        // The job group's title label is named Job_Text, unlike the Text used by the other groups,
        // and it gets the Filter_AtkType phrase.
        GetGO(JobTypeTitle.transform, "Job_Text").GetComponent<Text>().text = GetGameText(eGameText.UIPhrase.Global.Filter_AtkType);
        // 職業按鈕陣列
        mUI_JobTypeBtn = GetGOs(JobType.transform, EnumToStringArray<eBaseJobType>());
        #endregion 職業按鈕
        #region 發動技能按鈕

        // The active skill group's container is named SkillType, not ActiveSkillType.
        GameObject ActiveSkillType = GetGO(transform, "SkillType");
        // 發動技能按鈕 標題
        GameObject ActiveSkillTypeTitle = GetGO(ActiveSkillType.transform, "Title");
        GetGO(ActiveSkillTypeTitle.transform, "Text").GetComponent<Text>().text = GetGameText(eGameText.UIPhrase.Global.Filter_UseSkillType);
        // 發動技能按鈕陣列
        mUI_ActiveSkillTypeBtn = GetGOs(ActiveSkillType.transform, EnumToStringArray<eBaseActiveSkillType>());
        #endregion 發動技能按鈕

        #region 屬性按鈕 設置
        // All eight element toggles, All_Btn included, get a click handler, and the index i
        // registered here comes back as iNum.
        for (int i = 0; i < (int)eEleType.Max; ++i)
		{
			mUI_EleTypeBtn[i].AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj(i, (bool iStatus,int iNum)=> 
			{
                Singleton<SoundModule>.Ins.PlaySE("01_ClickInto", string.Empty);

                // For an int-backed enum GetHashCode yields its value, so this tests whether the
                // clicked toggle is All_Btn (7). Turning All on clears the seven specific toggles,
                // and turning it off changes nothing else. Clicking any specific toggle, on or
                // off, switches All off. Switching off the last specific toggle therefore leaves
                // the group empty, and OnCompleteLogic then returns an empty list.
                if (eEleType.All_Btn.GetHashCode() == iNum)
                {
					// 如果是menu_toggle 被開派
                    if (mUI_EleTypeBtn[iNum].GetComponent<Toggle>().isOn == true)
					{
						SetDefEleBtn();
					}
				}
				else
				{
					// 取消all_btn開啟狀態
					mUI_EleTypeBtn[(int)eEleType.All_Btn].GetComponent<Toggle>().isOn = false;
				}
			});
		}
		#endregion 屬性按鈕 設置
		#region 攻擊類型按鈕 設置 
		for (int i = 0; i < (int)eBaseAtkType.Max; ++i)
		{
            // Follows the same All-versus-specific rule as the element group, with All_Btn at 2.
            mUI_AtkTypeBtn[i].AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj(i, (System.Boolean iStatus, int iNum) => {

                Singleton<SoundModule>.Ins.PlaySE("01_ClickInto",string.Empty);

                if (eBaseAtkType.All_Btn.GetHashCode() == iNum)
				{
					// 如果是menu_toggle 被開派
                    if (mUI_AtkTypeBtn[iNum].GetComponent<Toggle>().isOn == true)
					{
						SetDefAtkTypeBtn();
					}
				}
				else
				{
					// 取消all_btn開啟狀態
					mUI_AtkTypeBtn[(int)eBaseAtkType.All_Btn].GetComponent<Toggle>().isOn = false;
				}
			});

			// 文字內容
            Text tempText = GetGO(mUI_AtkTypeBtn[i].transform.parent.transform, "Text").GetComponent<Text>();
			string tempStr = string.Empty;
			// The label is read from a Text child of the button's parent: index 0 gets the magic
			// phrase, 1 the physical phrase, and 2 the shared All phrase.
			if(i == 0)
			{
				tempStr = GetGameText(eGameText.UIPhrase.Global.attributeType_Matk);
			}
			else if(i == 1)
			{
				tempStr = GetGameText(eGameText.UIPhrase.Global.attributeType_Patk);
			}
			else
			{
				tempStr = GetGameText(eGameText.UIPhrase.Global.filter_all);
			}
			tempText.text = tempStr;
		}
		#endregion 攻擊類型按鈕 設置
		#region 怪物按鈕 設置
		for (int i = 0; i < (int)eBaseHeroType.Max; ++i)
		{
			// Follows the same exclusive All rule, with All_Btn at 2.
			mUI_HeroTypeBtn[i].AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj(i, (System.Boolean iStatus, int iNum) => 
			{
                Singleton<SoundModule>.Ins.PlaySE("01_ClickInto", string.Empty);

                if (eBaseHeroType.All_Btn.GetHashCode() == iNum)
				{
					// 如果是menu_toggle 被開派
                    if (mUI_HeroTypeBtn[iNum].GetComponent<Toggle>().isOn == true)
					{
						SetDefHeroTypeBtn();
					}
				}
				else
				{
					// 取消all_btn開啟狀態
					mUI_HeroTypeBtn[(int)eBaseHeroType.All_Btn].GetComponent<Toggle>().isOn = false;
				}
			});
 
			// 文字內容
            Text tempText = GetGO(mUI_HeroTypeBtn[i].transform.parent.transform, "Text").GetComponent<Text>();
			string tempStr = string.Empty;
			// Index 0 gets the hero phrase, 1 the non-hero phrase and 2 the All phrase.
			if(i == 0)
			{
				tempStr = GetGameText(eGameText.UIPhrase.Global.Filter_Hero_Hero);
			}
			else if(i == 1)
			{
				tempStr = GetGameText(eGameText.UIPhrase.Global.Filter_Hero_NotHero);
			}
			else
			{
				tempStr = GetGameText(eGameText.UIPhrase.Global.filter_all);
			}
			tempText.text = tempStr;
		}
		#endregion 怪物按鈕 設置
		#region 職業按鈕 設置
		//　攻擊方式
		for (int i = 0; i < (int)eBaseJobType.Max; ++i)
		{

			// Follows the same exclusive All rule, with All_Btn at 5.
			mUI_JobTypeBtn[i].AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj(i, (System.Boolean iStatus, int iNum) => 
			{
                Singleton<SoundModule>.Ins.PlaySE("01_ClickInto", string.Empty);

                if (eBaseJobType.All_Btn.GetHashCode() == iNum)
				{
					// 如果是menu_toggle 被開派
                    if (mUI_JobTypeBtn[iNum].GetComponent<Toggle>().isOn == true)
					{
						SetDefJobTypeBtn();
					}
				}
				else
				{
					// 取消all_btn開啟狀態
					mUI_JobTypeBtn[(int)eBaseJobType.All_Btn].GetComponent<Toggle>().isOn = false;
				}
            });


            // 文字內容
            Text tempText = GetGO(mUI_JobTypeBtn[i].transform.parent.transform, "Text").GetComponent<Text>();
			string tempStr = string.Empty;
			// Job labels come from the Filter_AtkType phrases, not class names: Solider maps to
			// Tank, Rogue to Melee, Archer to Target, Cleric to Sup and Mage to Range. Index 5
			// falls through to All.
			if(i == (int)eBaseJobType.Solider_Btn)
			{
				tempStr = GetGameText(eGameText.UIPhrase.Global.Filter_AtkType_Tank);
			}
			else if(i == (int)eBaseJobType.Cleric_Btn)
			{
				tempStr = GetGameText(eGameText.UIPhrase.Global.Filter_AtkType_Sup);
			}
			else if(i == (int)eBaseJobType.Rogue_Btn)
			{
				tempStr = GetGameText(eGameText.UIPhrase.Global.Filter_AtkType_Melee);
			}
			else if(i == (int)eBaseJobType.Archer_Btn)
			{
				tempStr = GetGameText(eGameText.UIPhrase.Global.Filter_AtkType_Target);
			}
			else if(i == (int)eBaseJobType.Mage_Btn)
			{
				tempStr = GetGameText(eGameText.UIPhrase.Global.Filter_AtkType_Range);
			}
			else
			{
				tempStr = GetGameText(eGameText.UIPhrase.Global.filter_all);
			}
			tempText.text = tempStr;
		}
		#endregion 職業按鈕 設置
		#region 發動技能按鈕 設置
		// 發動技能
		for (int i = 0; i < (int)eBaseActiveSkillType.Max; ++i)
		{

			// Follows the same exclusive All rule, with All_Btn at 3.
			mUI_ActiveSkillTypeBtn[i].AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj(i, (System.Boolean iStatus, int iNum) => 
			{
                Singleton<SoundModule>.Ins.PlaySE("01_ClickInto", string.Empty);

                if (eBaseActiveSkillType.All_Btn.GetHashCode() == iNum)
				{
					// 如果是menu_toggle 被開派
                    if (mUI_ActiveSkillTypeBtn[iNum].GetComponent<Toggle>().isOn == true)
					{
						SetDefActiveSkillTypeBtn();
					}
				}
				else
				{
					// 取消all_btn開啟狀態
					mUI_ActiveSkillTypeBtn[(int)eBaseActiveSkillType.All_Btn].GetComponent<Toggle>().isOn = false;
				}
            });

            // 文字內容
            Text tempText = GetGO(mUI_ActiveSkillTypeBtn[i].transform.parent.transform, "Text").GetComponent<Text>();
			string tempStr = string.Empty;
			if(i == (int)eBaseActiveSkillType.Interup_Btn)
			{
				tempStr = GetGameText(eGameText.UIPhrase.Global.Filter_UST_Interup);
			}
			else if(i == (int)eBaseActiveSkillType.StartCombo_Btn)
			{
				tempStr = GetGameText(eGameText.UIPhrase.Global.Filter_UST_StartCombo);
			}
			else if(i == (int)eBaseActiveSkillType.EndCombo_Btn)
			{
				tempStr = GetGameText(eGameText.UIPhrase.Global.Filter_UST_EndCombo);
			}
			else
			{
				tempStr = GetGameText(eGameText.UIPhrase.Global.filter_all);
			}
			tempText.text = tempStr;
		}
		#endregion 發動技能按鈕 設置
		#region 公用按鈕設置
        // close按鈕
        mUIBaseBtnGobj[(int)eBaseBtnType.close_btn].AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj(0, (bool bclose, int iclose)=> {

			OnEscKeyCalled();
		});

		// remove按鈕
        mUIBaseBtnGobj[(int)eBaseBtnType.Remove_btn].AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj(0, (bool bRemove, int iRemove)=> 
		{		
            Singleton<SoundModule>.Ins.PlaySE("01_ClickInto", string.Empty);

            // Returns every group to All without applying anything, and the panel stays open.
            OnReset();
		});
        ExtendFunction.SetText(GetGO(mUIBaseBtnGobj[(int)eBaseBtnType.Remove_btn].transform, "Text"), GetGameText(eGameText.UIPhrase.Global.reset));

		// ok按鈕
        mUIBaseBtnGobj[(int)eBaseBtnType.ok_btn].AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj(0, (bool bComplete, int iComplete) => 
		{
            Singleton<SoundModule>.Ins.PlaySE("01_ClickInto", string.Empty);

            // Applies the filters, sends the result to the callback and closes the panel.
            OnCompleteLogic();
		});
        ExtendFunction.SetText(GetGO(mUIBaseBtnGobj[(int)eBaseBtnType.ok_btn].transform, "Text"), GetGameText(eGameText.UIPhrase.Global.Confirm_text));

		// 標題
        ExtendFunction.SetText(GetGO("Title_Text"), GetGameText(eGameText.UIPhrase.CharacterGrowth.sift));
		#endregion 公用按鈕設置
	}

	/// <summary>
	/// Puts the element group in its default state, with All_Btn on and indices 0 to 6 off. It is
	/// called when All is switched on and from OnReset.
	/// </summary>
	private void SetDefEleBtn()
	{
		for (int i = 0; i < (int)eEleType.Max; ++i)
		{
			if(i == (int)eEleType.All_Btn)
			{
				mUI_EleTypeBtn[i].GetComponent<Toggle>().isOn = true;
			}
			else
			{
				mUI_EleTypeBtn[i].GetComponent<Toggle>().isOn = false;
			}
		}
	}

	/// <summary>
	/// Sets the attack type default: All_Btn (2) on, magic and physical off.
	/// </summary>
	private void SetDefAtkTypeBtn()
	{
		for (int i = 0; i < (int)eBaseAtkType.Max; ++i)
		{
			if(i == (int)eBaseAtkType.All_Btn)
			{
				mUI_AtkTypeBtn[i].GetComponent<Toggle>().isOn = true;
			}
			else
			{
				mUI_AtkTypeBtn[i].GetComponent<Toggle>().isOn = false;
			}
		}
	}

	private void SetDefHeroTypeBtn()
	{
		for (int i = 0; i < (int)eBaseHeroType.Max; ++i)
		{
			if(i == (int)eBaseHeroType.All_Btn)
			{
				mUI_HeroTypeBtn[i].GetComponent<Toggle>().isOn = true;
			}
			else
			{
				mUI_HeroTypeBtn[i].GetComponent<Toggle>().isOn = false;
			}
		}
	}

	private void SetDefJobTypeBtn()
	{
		for (int i = 0; i < (int)eBaseJobType.Max; ++i)
		{
			if(i == (int)eBaseJobType.All_Btn)
			{
				mUI_JobTypeBtn[i].GetComponent<Toggle>().isOn = true;
			}
			else
			{
				mUI_JobTypeBtn[i].GetComponent<Toggle>().isOn = false;
			}
		}
    }

    private void SetDefActiveSkillTypeBtn()
    {
        for (int i = 0; i < (int)eBaseActiveSkillType.Max; ++i)
        {
            if (i == (int)eBaseActiveSkillType.All_Btn)
            {
                mUI_ActiveSkillTypeBtn[i].GetComponent<Toggle>().isOn = true;
            }
            else
            {
                mUI_ActiveSkillTypeBtn[i].GetComponent<Toggle>().isOn = false;
            }
        }
    }

	/// <summary>
	/// Calls UIInitEnd from MainUIBase, which runs after Awake has wired every button.
	/// </summary>
	void Start()
	{
		UIInitEnd();
	}

	/// <summary>
	/// Builds one condition list per group from the lit toggles. For example, Fire and Water on
	/// gives m_condition_ele = {Fire, Water}, and All on adds all seven elements, None included.
	/// </summary>
	private void OnCompleteLogic()
	{
		// menu Value
		for (int i = 0; i < (int)eEleType.Max; ++i)
		{
			if(mUI_EleTypeBtn[i].GetComponent<Toggle>().isOn == true)
			{
				if(i == (int)eEleType.Fire_Btn)				m_condition_ele.Add(eAttributes.Fire);
				else if(i == (int)eEleType.Water_Btn)	m_condition_ele.Add(eAttributes.Water);
				else if(i == (int)eEleType.Earth_Btn)	m_condition_ele.Add(eAttributes.Earth);
				else if(i == (int)eEleType.Wind_Btn)	m_condition_ele.Add(eAttributes.Wind);
				else if(i == (int)eEleType.Dark_Btn)	m_condition_ele.Add(eAttributes.Dark);
				else if(i == (int)eEleType.Light_Btn)	m_condition_ele.Add(eAttributes.Light);
				else if(i == (int)eEleType.None_Btn)	m_condition_ele.Add(eAttributes.None);
				else if(i == (int)eEleType.All_Btn)
				{
					m_condition_ele.Add(eAttributes.Fire);
					m_condition_ele.Add(eAttributes.Water);
					m_condition_ele.Add(eAttributes.Earth);
					m_condition_ele.Add(eAttributes.Wind);
					m_condition_ele.Add(eAttributes.Dark);
					m_condition_ele.Add(eAttributes.Light);
					m_condition_ele.Add(eAttributes.None);
				}
				else Debug.LogError("不知名的屬性~!!");
			}
		}
		// Atk　
		for (int i = 0; i < (int)eBaseAtkType.Max; ++i)
		{
			if(mUI_AtkTypeBtn[i].GetComponent<Toggle>().isOn == true)
			{
				if(i == (int)eBaseAtkType.Magic_Btn)			m_condition_atk.Add(eAttributeType.Matk);
				else if(i == (int)eBaseAtkType.Phy_Btn)		m_condition_atk.Add(eAttributeType.Patk);
				else if(i == (int)eBaseAtkType.All_Btn)			
				{
					m_condition_atk.Add(eAttributeType.Matk);
					m_condition_atk.Add(eAttributeType.Patk);
				}
				else Debug.LogError("不知名的攻擊類型~!!");
			}
		}
		// Hero
		for (int i = 0; i < (int)eBaseHeroType.Max; ++i)
		{
			if(mUI_HeroTypeBtn[i].GetComponent<Toggle>().isOn == true)
			{
				// Hero_Btn selects the Knight_12 and Hero sorts, and Partner_Btn the Monstar_B and
				// Monstar_A sorts. All adds all four.
				if(i == (int)eBaseHeroType.Hero_Btn)			
				{
					m_condition_hero.Add(eRoleSort.Knight_12);
					m_condition_hero.Add(eRoleSort.Hero);
				}
				else if(i == (int)eBaseHeroType.Partner_Btn)		
				{
					m_condition_hero.Add(eRoleSort.Monstar_B);
					m_condition_hero.Add(eRoleSort.Monstar_A);
				}
				else if(i == (int)eBaseHeroType.All_Btn)
				{
					m_condition_hero.Add(eRoleSort.Knight_12);
					m_condition_hero.Add(eRoleSort.Hero);
					m_condition_hero.Add(eRoleSort.Monstar_B);
					m_condition_hero.Add(eRoleSort.Monstar_A);
				}
				else Debug.LogError("尚未處理的怪物類型~!!");
			}
		}
		// Job
		for (int i = 0; i < (int)eBaseJobType.Max; ++i)
		{
			if(mUI_JobTypeBtn[i].GetComponent<Toggle>().isOn == true)
			{
				// The literal indices match eBaseJobType: 0 Solider, 1 Rogue, 2 Archer, 3 Cleric,
				// 4 Mage, 5 All. Branch order does not matter, because exactly one test holds for
				// each index.
				if(i == 2)				m_conditon_Job.Add(eJobData.archer);
				else if(i == 3)			m_conditon_Job.Add(eJobData.cleric); 
				else if(i == 4)			m_conditon_Job.Add(eJobData.mage);
				else if(i == 1)			m_conditon_Job.Add(eJobData.rogue);
				else if(i == 0)			m_conditon_Job.Add(eJobData.solidier);
				else if(i == 5)
				{
					m_conditon_Job.Add(eJobData.archer);
					m_conditon_Job.Add(eJobData.cleric);
					m_conditon_Job.Add(eJobData.mage);
					m_conditon_Job.Add(eJobData.rogue);
					m_conditon_Job.Add(eJobData.solidier);
                }
				else Debug.LogError("尚未處理到的類型");
			}
		}
        // Active SKill Use
        for (int i = 0; i < (int)eBaseActiveSkillType.Max; ++i)
        {
            if (mUI_ActiveSkillTypeBtn[i].GetComponent<Toggle>().isOn == true)
            {
                if (i == (int)eBaseActiveSkillType.Interup_Btn) m_activeskill_use.Add(eActiveSkillType.Interup);
                else if (i == (int)eBaseActiveSkillType.StartCombo_Btn) m_activeskill_use.Add(eActiveSkillType.StartCombo);
                else if (i == (int)eBaseActiveSkillType.EndCombo_Btn) m_activeskill_use.Add(eActiveSkillType.EndCombo);
                else if (i == (int)eBaseActiveSkillType.All_Btn)
                {
                    m_activeskill_use.Add(eActiveSkillType.Interup);
                    m_activeskill_use.Add(eActiveSkillType.StartCombo);
                    m_activeskill_use.Add(eActiveSkillType.EndCombo);
                }
                else Debug.LogError("尚未處理到的類型");
            }
        }

        // Any group with nothing lit sends an empty list to the callback, and GetRoleMainSort is
        // not called. m_condition_sex is not part of this check; nothing here fills it, so it is
        // passed on as an empty list.
        if (m_condition_atk.Count == 0 || 
		    m_condition_hero.Count == 0 || 
			m_conditon_Job.Count == 0 || 
			m_condition_ele.Count == 0 ||
			m_activeskill_use.Count ==0)
		{
			if(m_callback != null) m_callback(new RoleSortList());	
		}
		else
		{
			RoleSortList tempRoleSortList = new RoleSortList();
			// The module's result is copied into a new list before it goes to the callback.
			tempRoleSortList.AddRange(
				Singleton<RoleMainModule>.Ins.GetRoleMainSort(
					m_sortRoleMainList,
					m_condition_sex,
					m_condition_atk,
					m_condition_hero,
					m_conditon_Job,
					m_condition_ele,
                    m_activeskill_use,
                    m_SequenceCondition,
					m_SequenceOrder
				)
			);

			if(m_callback != null) m_callback(tempRoleSortList);
		}

		// Runs on both paths, so the panel closes with the back sound after every confirm.
		OnEscKeyCalled();
		
	}

	/// <summary>
	/// Returns every group to All. It is called by the reset button and at the end of
	/// OnCreateUISend.
	/// </summary>
	private void OnReset()
    {
        SetDefEleBtn();
		SetDefAtkTypeBtn();
		SetDefHeroTypeBtn();
		SetDefJobTypeBtn();
        SetDefActiveSkillTypeBtn();
    }

    #region MainUIBase 多載

    /// <summary>
    /// Expects exactly this argument order: role list, callback, eSequenceCondition,
    /// eSequenceOrder. A shorter array throws IndexOutOfRangeException, and a wrong element type
    /// throws InvalidCastException. The list and sort settings are only stored here and forwarded
    /// to GetRoleMainSort on confirm.
    /// </summary>
    public override void OnCreateUISend(params object[] iObject)
    {
		m_sortRoleMainList = (List<RoleMain>)iObject[0];
		m_callback = (System.Action<List<RoleMain>>)iObject[1];
        m_SequenceCondition = (eSequenceCondition)iObject[2];
        m_SequenceOrder = (eSequenceOrder)iObject[3];
        // Resets the toggles so each opening starts with every group on All.
        OnReset();
    }

    /// <summary>
    /// 當menu_close的button或是esc按鈕被執行時做的事
    /// </summary>
    public override void OnEscKeyCalled()
	{
        Singleton<SoundModule>.Ins.PlaySE("02_ClickBack",string.Empty);

        DesrtoyUIView_MySelf();
    }
    /// <summary>
    /// Destroys the panel's GameObject directly, without the back sound or DesrtoyUIView_MySelf.
    /// </summary>
    public override void OnDirectlyCloseThisUI()
    {
        GameObject.Destroy(this.gameObject);
    }
    /// <summary>
    /// Left empty, so this panel ignores messages and update notifications.
    /// </summary>
    public override void OnUIMessage(params object[] iObject)
    {
        
    }

    public override void OnUpdateUI(Type iDestroyUIClassType, params object[] iObject)
    {
        
    }
    #endregion MainUIBase 多載
}
