/*
 * Shows the goddess level, experience bar and mood, plus an icon for each goddess; tapping an icon
 * selects that goddess for the summon button. Awake caches the labels. Start adds a return button,
 * wires the buttons, takes the goddess in use as the first selection and creates the icons, then
 * asks the server for experience and finishes the UI setup only when that reply arrives. Every
 * action ends in ShowGoddessInfo, which redraws from the goddess module and refreshes each icon.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 女神主畫面：女神化身列表、女神等級經驗與心情，可提升經驗、提升心情，以及召喚或切換化身。
/// </summary>
public class Goddess_UIView : ClosableMainUIBase
{
    private GameObject m_root_GoddessList;
    private GameObject m_txt_Lv;
    private GameObject m_txt_Exp;
    private GameObject m_img_Exp;
    private GameObject m_txt_Mood;
    private GameObject m_btn_Summon;

    /// <summary>
    /// The goddess the summon button acts on; it starts as the one in use and changes on an icon
    /// tap.
    /// </summary>
    private Goddess m_selectGoddess;
    private List<GoddessDataIcon> m_icons = new List<GoddessDataIcon>();

    #region MainUIBase
    public override void OnUpdateUI(Type iDestroyUIClassTyps, params object[] iObject)
    {
        ShowGoddessInfo();
    }
    #endregion

    void Awake()
    {
        m_root_GoddessList = GetGO("Goddess_List");
        m_txt_Lv = GetGO("Text_Lv");
        m_txt_Exp = GetGO("Text_Exp");
        m_img_Exp = GetGO("Img_Exp");
        m_txt_Mood = GetGO("Text_Mood");
        m_btn_Summon = GetGO("Btn_Summon");
    }

    void Start()
    {
        GameObject tReturnBtn = CreateReturnButton_AndAutoAddParent();
        tReturnBtn.AddComponent<ReturnBtnScript>();
        tReturnBtn.GetComponent<ReturnBtnScript>().SetReturnBtnTitleName(eSystemIDData.Goddess);
        tReturnBtn.GetComponent<ReturnBtnScript>().AddReturnBtnCloseEvent(OnEscKeyCalled);

        GetGO("Btn_Exp").GetorAddComponent<BtnClickEvent>().OnBtnClickCall = () => OnClick_UpExp(eGoddessExpType.one);
        GetGO("Btn_AutoExp").GetorAddComponent<BtnClickEvent>().OnBtnClickCall = () => OnClick_UpExp(eGoddessExpType.auto);
        GetGO("Btn_Mood").GetorAddComponent<BtnClickEvent>().OnBtnClickCall = OnClick_UpMood;
        m_btn_Summon.GetorAddComponent<BtnClickEvent>().OnBtnClickCall = OnClick_Summon;

        m_selectGoddess = Singleton<GoddessModule>.Ins.GetGoddessInUse();
        CreateGoddessIcons();

        // UIInitEnd waits for the experience reply, so the view counts as ready only after the
        // fetched data is drawn.
        Singleton<GoddessNetWorkModule>.Ins.GetGoddessExp(() =>
        {
            Singleton<LoadingViewModule>.Ins.Loading(false);
            ShowGoddessInfo();
            UIInitEnd();
        });
    }

    private void CreateGoddessIcons()
    {
        foreach (Goddess _goddess in Singleton<GoddessModule>.Ins.GetAllGoddess())
        {
            // Each icon's callbacks use this copy, so a tap selects that icon's own goddess.
            Goddess _iconGoddess = _goddess;
            Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab(RPS_Const.GODDESSDATA_ICON_PATH, (GameObject iIconGO) =>
            {
                Utility.AddChild(iIconGO, m_root_GoddessList, false);
                GoddessDataIcon _icon = iIconGO.GetorAddComponent<GoddessDataIcon>();
                _icon.SetGoddessData(_iconGoddess);
                iIconGO.GetorAddComponent<BtnClickEvent>().OnBtnClickCall = () =>
                {
                    PlaySE("04_ClickToUse1");
                    m_selectGoddess = _iconGoddess;
                    ShowGoddessInfo();
                };
                // Icons join the list when their prefab is created, so ShowGoddessInfo refreshes
                // only the icons already in it.
                m_icons.Add(_icon);
            });
        }
    }

    private void ShowGoddessInfo()
    {
        GoddessModule _goddessModule = Singleton<GoddessModule>.Ins;
        ExtendFunction.SetText(m_txt_Lv, string.Format(GetGameText(eGameText.UIPhrase.Global.lv_text), _goddessModule.GoddessLV));

        // 等級已滿時 expRequire 為 -1，經驗條顯示全滿
        int _require = _goddessModule.expRequire;
        // Example: 30 of 120 experience shows 30/120 and fills the bar to 0.25; the float cast
        // keeps the fraction instead of an integer 0.
        if (_require > 0)
        {
            ExtendFunction.SetText(m_txt_Exp, string.Format(GetGameText(eGameText.UIPhrase.Global.fraction), _goddessModule.expCurrent, _require));
            SetImageFillment(m_img_Exp.GetComponent<Image>(), _goddessModule.expCurrent / (float)_require);
        }
        else
        {
            ExtendFunction.SetText(m_txt_Exp, string.Empty);
            SetImageFillment(m_img_Exp.GetComponent<Image>(), 1f);
        }

        GoddessMoodData _mood = _goddessModule.GetGoddessMood();
        // Without mood data the label is empty.
        ExtendFunction.SetText(m_txt_Mood, _mood == null ? string.Empty : _mood.buffPercent.ToString());

        foreach (GoddessDataIcon _icon in m_icons)
        {
            _icon.ReFlashItemData();
        }

        // 使用中的化身不用再切換
        m_btn_Summon.SetActive(m_selectGoddess != null && m_selectGoddess.goddessState != eGoddessState.useing);
    }

    private void OnClick_UpExp(eGoddessExpType iExpType)
    {
        PlaySE("04_ClickToUse1");
        // At max level the click only plays the sound, and no request is sent.
        if (Singleton<GoddessModule>.Ins.isGoddessLvMax)
        {
            return;
        }
        Singleton<GoddessNetWorkModule>.Ins.UpGoddessExp(iExpType, (List<int> iProcess) =>
        {
            ShowGoddessInfo();
        });
    }

    private void OnClick_UpMood()
    {
        PlaySE("04_ClickToUse1");
        // At max mood a hint is shown instead of sending a request.
        if (Singleton<GoddessModule>.Ins.isGetGoddessMoodMaximun())
        {
            HintViewMessge(eGameText.DialogSentence.message_goddess_mood_max);
            return;
        }
        Singleton<GoddessNetWorkModule>.Ins.UpGoddesMood(ShowGoddessInfo);
    }

    /// <summary>未召喚的化身先召喚，已召喚的切換為使用中</summary>
    private void OnClick_Summon()
    {
        if (m_selectGoddess == null)
        {
            return;
        }
        PlaySE("01_ClickInto");
        // A locked goddess gets a summon request, and every other state sends a change.
        eGoddessActionType _actionType = m_selectGoddess.goddessState == eGoddessState.locked ? eGoddessActionType.summon : eGoddessActionType.change;
        Singleton<GoddessNetWorkModule>.Ins.GoddessSummon(_actionType, m_selectGoddess, ShowGoddessInfo);
    }
}
