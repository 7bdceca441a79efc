/*
 * Drives a reward "congratulations" panel. Awake finds child objects by name into an array indexed
 * by a private enum and raises a loading counter, and Start hides the tip and egg buttons, wires
 * buttons to one click handler and lowers the counter a frame later. A caller then picks a layout
 * through one of three setters: an icon grid with flashing text, an icon grid with a cost and
 * buy-again button, or a plain text message. Each setter stores callbacks in shared fields and
 * turns on the particle object. OnBtnClick reads those fields, so the setters depend on Awake
 * having filled the arrays first.
 */
using System.Collections.Generic;
using UnityEngine;
using com.teldatia.game.protobuf;

public class Global_CongratulationGet_UIView : MainUIBase
{
    //■ 中鏡頭恭喜獲得_UI管理用[加速編寫]

    private enum eCongratulationViewGroup
    {
        /// <summary>
        /// Values from Obj_IconView up to ShowParticle double as indexes into m_gameObjectGroup, so
        /// their order must match the names passed to GetGOs in Awake: 0 is "ten", 4 is "black", 8
        /// is "FinalResult__Particle_all". Reordering either list silently swaps objects.
        /// </summary>
        None = -1,
        Obj_IconView = 0,
        Obj_TenIcon,
        Obj_Text,
        Obj_TextPacket,
        Btn_BG,
        Btn_EggReceive,
        Btn_EggAgain,
        Txt_Tips,
        ShowParticle,
        /// <summary>
        /// ESC_Called has no name in Awake; it serves only as a click identifier for OnBtnClick.
        /// </summary>
        ESC_Called,
        MAX,
    }

    /// <summary>
    /// Filled once in Awake and read through casts such as (int)eCongratulationViewGroup.Btn_BG.
    /// </summary>
    UnityEngine.GameObject[] m_gameObjectGroup;
    /// <summary>
    /// Five title images under the icon view; SetData shows at most one, chosen by the
    /// congratulation type.
    /// </summary>
    GameObject[] mTitleGroup;

    #region 命令設定
    /// <summary>
    /// Run before the panel is destroyed by a background click or ESC. Every setter assigns it, so
    /// the last setter called decides what closing does.
    /// </summary>
    System.Action m_commandConfirm;
    /// <summary>
    /// Assigned only in SetDataByCost; a null value means the receive button just closes the panel.
    /// </summary>
    System.Action m_commandEggReceive;
    /// <summary>
    /// Held as an object-typed action so a generic callback from SetDataByCost fits a non-generic
    /// field; OnBtnClick hands m_customObj back to it.
    /// </summary>
    System.Action<object> m_commandEggAgain;
    object m_customObj;
    public override void OnCreateUISend(params object[] iObject)
    {
    }

    public override void OnUpdateUI(System.Type iDestroyUIClassType, params object[] iObject)
    {
    }

    public override void OnEscKeyCalled()
    {
        // ESC goes through the same path as a background click: click sound, confirm callback,
        // then destroy.
        OnBtnClick(true, eCongratulationViewGroup.ESC_Called);
    }

    public override void OnUIMessage(params object[] iObject)
    {
        switch ((eDialogUIMessage)iObject[0])
        {
            // Only the destroy message is handled; any other message is ignored, and
            // iObject[0] must be an eDialogUIMessage or the cast throws.
            case eDialogUIMessage.DesrtoyUIView:
                {
                    DesrtoyUIView_MySelf();
                    break;
                }
        }
    }

    public override void OnDirectlyCloseThisUI()
    {
        // Destroys the panel without running any stored callback.
        Object.Destroy(gameObject);
    }
    #endregion

    void Awake()
    {
        // Paired with LoadingCount_Sub in DelayCloseLoading, which Start launches.
        Singleton<LoadingViewModule>.Ins.LoadingCount_Add();
        // Order of these names defines the enum indexes above.
        m_gameObjectGroup = GetGOs(transform,
                                   "ten",
                       "Club_Reward",
                          "Club_Skin",
               "message_content_Text",
                           "black",
                        "Btn_confirm",
                            "Btn_again",
                             "Text_Tips", "FinalResult__Particle_all");

        // Title images are looked up under the "ten" object, and their order is the index that
        // SetData picks by type.
        mTitleGroup = base.GetGOs(m_gameObjectGroup[(int)eCongratulationViewGroup.Obj_IconView].transform,
                                  "Img_Text01",
                                  "Img_Text02",
                                  "Img_Text03",
                                  "Img_Text04",
                                  "Img_Text05");
    }

    void Start()
    {
        // Tips and egg buttons start hidden; the icon-complete callbacks in the setters decide
        // whether to show them.
        m_gameObjectGroup[(int)eCongratulationViewGroup.Txt_Tips].SetActive(false);
        m_gameObjectGroup[(int)eCongratulationViewGroup.Btn_EggReceive].SetActive(false);
        m_gameObjectGroup[(int)eCongratulationViewGroup.Btn_EggAgain].SetActive(false);

        BtnClickEvent iTemp_BtnClickEvent;

        // Both egg buttons share OnBtnClick and are told apart by the enum value passed with the
        // handler.
        iTemp_BtnClickEvent = m_gameObjectGroup[(int)eCongratulationViewGroup.Btn_EggReceive].AddComponent<BtnClickEvent>();
        iTemp_BtnClickEvent.SetBtnClick_CallWithCustomObj<eCongratulationViewGroup>
            (eCongratulationViewGroup.Btn_EggReceive, OnBtnClick);
        m_gameObjectGroup[(int)eCongratulationViewGroup.Btn_EggReceive].GetComponent<BtnClickEvent>().InputID = "05_07";
        // The receive button is labelled with the generic confirm phrase.
        ExtendFunction.SetText(GetGO(m_gameObjectGroup[(int)eCongratulationViewGroup.Btn_EggReceive].transform, "Text_one"), GetGameText(eGameText.UIPhrase.Global.Confirm_text));

        // The again button gets no label here; SetDataByCost fills its count and price text.
        iTemp_BtnClickEvent = m_gameObjectGroup[(int)eCongratulationViewGroup.Btn_EggAgain].AddComponent<BtnClickEvent>();
        iTemp_BtnClickEvent.SetBtnClick_CallWithCustomObj<eCongratulationViewGroup>(eCongratulationViewGroup.Btn_EggAgain, OnBtnClick);
        
        Singleton<SoundModule>.Ins.PlaySE("07_Celebration");
        UIInitEnd();
        StartCoroutine(DelayCloseLoading());
    }

    System.Collections.IEnumerator DelayCloseLoading()
    {
        // Resumes on the next frame, so the loading counter is lowered one frame after Start.
        yield return null;
        Singleton<LoadingViewModule>.Ins.LoadingCount_Sub();
    }

    /// <summary>
    /// 自身物件，設定資料
    /// ★★★ 有蛋的注意！有蛋的Btn_again是蛋之外流，不是外部給呼叫事件進來 ★★★
    /// </summary>
    /// <param name="iGetObjClass">每個恭喜獲得，他們的資料都一樣只是表格參考不同，材料，卡片，裝備都可以丟進來</param>
    /// <param name="iShowString">恭喜獲得後，面板上要閃的字</param>
    /// <param name="iSetAllIcon_EndCallback">所有Icon設定完成後的事件</param>
    /// <param name="iClickScreen_or_ClickOkBtn_To_CloseWindows_CallBack">點擊畫面時會關閉面板，要做的事件</param>
    public void SetData(GetObjClass iGetObjClass,
        string iShowString,
        System.Action iSetAllIcon_EndCallback,
       System.Action iClickScreen_or_ClickOkBtn_To_CloseWindows_CallBack,
       System.Collections.Generic.List<bool> iItemUpStautsList = null,
        GlobalUIModule.eCongratutualType iType = GlobalUIModule.eCongratutualType.CongratutualGet,
        bool iIsShowGacha = false, string iGachaTip = "")
    { 
       

        // Among the three setters, only this one attaches the background click handler.
        BtnClickEvent iTemp = m_gameObjectGroup[(int)eCongratulationViewGroup.Btn_BG].AddComponent<BtnClickEvent>();
        iTemp.SetBtnClick_CallWithCustomObj<eCongratulationViewGroup>(eCongratulationViewGroup.Btn_BG, OnBtnClick);
        m_gameObjectGroup[(int)eCongratulationViewGroup.Btn_BG].GetComponent<BtnClickEvent>().InputID = "1";

        //關閉所有Icon，讓控制器開啟需要的
        m_gameObjectGroup[(int)eCongratulationViewGroup.Obj_IconView].SetActive(true);
        m_gameObjectGroup[(int)eCongratulationViewGroup.Obj_TenIcon].SetActive(true);
        // Unlike SetDataByCost, this variant shows the text packet and writes iShowString into it.
        m_gameObjectGroup[(int)eCongratulationViewGroup.Obj_TextPacket].SetActive(true); //清除後有文字ＵＩ的用
        m_gameObjectGroup[(int)eCongratulationViewGroup.Obj_Text].SetActive(false);
        ExtendFunction.SetText(m_gameObjectGroup[(int)eCongratulationViewGroup.Obj_TextPacket], iShowString);

        for (int i = 0; i < mTitleGroup.Length; i++)
        {
            // All titles are cleared first so that an out-of-range type leaves none showing.
            mTitleGroup[i].SetActive(false);
        }
        // For an int-based enum, GetHashCode returns its numeric value. A type worth 2 shows
        // Img_Text03, while a value outside 0 to 4 shows no title.
        int iTemp_Index = iType.GetHashCode();
        if (iTemp_Index >= 0 && iTemp_Index < mTitleGroup.Length)
        {
            mTitleGroup[iTemp_Index].SetActive(true);
        }

        //+素材，卡片，裝備物件+控制設定
        {
            // A new icon sub-component is added to the icon view, fills it from iGetObjClass, and
            // runs the lambda once the icons are set.
            Dialog_CongratulationIcon_Sub iTemp_Obj
               = m_gameObjectGroup[(int)eCongratulationViewGroup.Obj_IconView].AddComponent<Dialog_CongratulationIcon_Sub>();
            iTemp_Obj.SetIcon(iGetObjClass, () =>
            {
                // With gacha on, the generic tip is replaced by Gacha_Tips carrying iGachaTip.
                // Otherwise the "click anywhere" tip is shown and Gacha_Tips hidden.
                if (iIsShowGacha)
                {
                    m_gameObjectGroup[(int)eCongratulationViewGroup.Txt_Tips].SetActive(false);
                    this.GetGO("Gacha_Tips").SetActive(iIsShowGacha);
                    // The activeSelf check follows SetActive(iIsShowGacha), which is true in this
                    // branch, so the text is written.
                    if (this.GetGO("Gacha_Tips").activeSelf) { ExtendFunction.SetText(this.GetGO("Gacha_Tips"), iGachaTip); }
                }
                else
                {
                    ExtendFunction.SetText(m_gameObjectGroup[(int)eCongratulationViewGroup.Txt_Tips], GetGameText(eGameText.UIPhrase.Global.click_Anywhere));
                    m_gameObjectGroup[(int)eCongratulationViewGroup.Txt_Tips].SetActive(true);
                    this.GetGO("Gacha_Tips").SetActive(false);
                }
                // This layout closes through the background, so both egg buttons stay hidden.
                m_gameObjectGroup[(int)eCongratulationViewGroup.Btn_EggReceive].SetActive(false);
                m_gameObjectGroup[(int)eCongratulationViewGroup.Btn_EggAgain].SetActive(false);
                if (iSetAllIcon_EndCallback != null)
                {
                    iSetAllIcon_EndCallback();
                }
            }, iItemUpStautsList);
        }
        // Only read on click, so storing it after SetIcon is fine even if the icon callback has
        // already run.
        m_commandConfirm = iClickScreen_or_ClickOkBtn_To_CloseWindows_CallBack;

        m_gameObjectGroup[(int)eCongratulationViewGroup.ShowParticle].SetActive(true);
    }

    /// <summary>
    /// 自身物件，設定資料(夾帶花費，次數，再買一次的選項
    /// </summary>
    /// <param name="iGetObjClass">每個恭喜獲得，他們的資料都一樣只是表格參考不同，材料，卡片，裝備都可以丟進來</param>
    /// <param name="iTimes">購買次數</param>
    /// <param name="iItemIDForReDrawCostKind">重複購買的元件</param>
    /// <param name="iDiamond_or_Gold">花費價格</param>
    /// <param name="iCustomObj">外部自訂物件</param>
    /// <param name="iAgain">再花費時要執行的程式</param>
    /// <param name="iCommand">物件要關閉時的程式</param>
    public void SetDataByCost<T>(GetObjClass iGetObjClass, List<bool> iLzt_ItemHighlightFrame, int iTimes, int iItemIDForReDrawCostKind, int iDiamond_or_Gold, System.Action iCallback, T iCustomObj, System.Action<T> iAgain, System.Action iCommand,
        bool iIsShowGacha = false, string iGachaTip = "")
    {
        ////ＵＩ設定
        //板型設定
        {
            //關閉所有Icon，讓控制器開啟需要的
            m_gameObjectGroup[(int)eCongratulationViewGroup.Obj_IconView].SetActive(true);
            // The text packet stays hidden here; the cost and count appear on the again button
            // instead.
            m_gameObjectGroup[(int)eCongratulationViewGroup.Obj_TenIcon].SetActive(true);
            m_gameObjectGroup[(int)eCongratulationViewGroup.Obj_TextPacket].SetActive(false); //清除後有文字ＵＩ的用
            m_gameObjectGroup[(int)eCongratulationViewGroup.Obj_Text].SetActive(false);

            //+素材，卡片，裝備物件+控制設定
            Dialog_CongratulationIcon_Sub iTemp_Obj
               = m_gameObjectGroup[(int)eCongratulationViewGroup.Obj_IconView].AddComponent<Dialog_CongratulationIcon_Sub>();
            // Once the icons are set, the tip is swapped for the receive and again buttons, and
            // the again label is formatted with iTimes.
            iTemp_Obj.SetIcon(iGetObjClass, () =>
            {
                m_gameObjectGroup[(int)eCongratulationViewGroup.Txt_Tips].SetActive(false);
                m_gameObjectGroup[(int)eCongratulationViewGroup.Btn_EggReceive].SetActive(true);
                m_gameObjectGroup[(int)eCongratulationViewGroup.Btn_EggAgain].SetActive(true);
                GetGO(m_gameObjectGroup[(int)eCongratulationViewGroup.Btn_EggAgain].transform, "Text_again").GetComponent<UnityEngine.UI.Text>()
                    .text = string.Format(GetGameText(eGameText.UIPhrase.DrawCardUI.drawbuyagain), iTimes.ToString());
                // Looks up the cost item to show its icon on the again button. An asset ID of "-1"
                // counts as no icon, so the icon object is hidden and an error is logged.
                ItemData iTemp_ItemData = Singleton<ItemModule>.Ins.GetItem(iItemIDForReDrawCostKind).ItemDataSetting;
                GameObject iTemp_IconObj = GetGO(m_gameObjectGroup[(int)eCongratulationViewGroup.Btn_EggAgain].transform, "ItemCostIcon");
                if (iTemp_ItemData != null && iTemp_ItemData.uiAssetID != "-1")
                {
                    // The created prefab is attached under ItemCostIcon inside the creator's
                    // callback.
                    Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab(iTemp_ItemData.uiAssetID, (_obj) =>
                    {
                        Utility.AddChild(_obj, iTemp_IconObj, false);
                    }, false);
                    iTemp_IconObj.SetActive(true);
                }
                else
                {
                    Debug.LogError("ItemData=>沒有對應此ID的資料或uiAssetID = -1 : " + iItemIDForReDrawCostKind);
                    iTemp_IconObj.SetActive(false);
                }
                // iDiamond_or_Gold is shown as plain digits, with no currency formatting.
                ExtendFunction.SetText(GetGO(m_gameObjectGroup[(int)eCongratulationViewGroup.Btn_EggAgain].transform, "Text_number"), iDiamond_or_Gold.ToString());

                // Runs after all button content is set.
                if (iCallback != null) { iCallback(); }
            }, iLzt_ItemHighlightFrame);
        }

        //事件設定
        {
            // This variant stores the close callback for both the receive button and ESC, so
            // either way of closing runs it.
            m_commandEggReceive = iCommand;
            // This variant uses the same callback for both the receive button and ESC, so either
            // way of closing runs it.
            m_commandConfirm = iCommand;
            m_customObj = iCustomObj;
            // m_customObj is kept beside the converted action so each again click gets the same
            // object.
            m_commandEggAgain = Utility.ConvertActionToActionObj(iAgain);
            m_gameObjectGroup[(int)eCongratulationViewGroup.ShowParticle].SetActive(true);
        }

        // Unlike SetData, the gacha tip is applied right away rather than after the icons finish.
        if (iIsShowGacha)
        {
            this.GetGO("Gacha_Tips").SetActive(iIsShowGacha);
            if (this.GetGO("Gacha_Tips").activeSelf) { ExtendFunction.SetText(this.GetGO("Gacha_Tips"), iGachaTip); }
        }
        else
        {
            this.GetGO("Gacha_Tips").SetActive(false);
        }
    }

    /// <summary>
    /// 自身物件，設定資料(抽蛋專用,如果要完美使用抽蛋+flower的個人sp,使用上方函式)
    /// </summary>
    /// <param name="iTextContent">提示文字</param>
    /// <param name="iCallback">設定完成後的回呼</param>
    /// <param name="iCommand">關閉回呼</param>
    public void SetData(string iTextContent,
                             System.Action iCallback = null,
                             System.Action iCommand = null)
    {
        //板型設定
        {
            //關閉所有Icon，讓控制器開啟需要的
            m_gameObjectGroup[(int)eCongratulationViewGroup.Obj_IconView].SetActive(true);
            // The ten-icon grid is hidden and only the text block under the icon view is shown.
            m_gameObjectGroup[(int)eCongratulationViewGroup.Obj_TenIcon].SetActive(false);
            m_gameObjectGroup[(int)eCongratulationViewGroup.Obj_Text].SetActive(true);
            ExtendFunction.SetText(GetGO(m_gameObjectGroup[(int)eCongratulationViewGroup.Obj_Text].transform, "Text_Content"), iTextContent);
        }

        //事件設定
        {
            // Only the confirm callback is set; the egg fields keep whatever an earlier
            // SetDataByCost stored.
            m_commandConfirm = iCommand;
            m_gameObjectGroup[(int)eCongratulationViewGroup.ShowParticle].SetActive(true);
        }

        // iCallback runs synchronously at the end, since this layout has no icon loading to wait
        // for.
        if (iCallback != null)
        {
            iCallback();
            return;
        }
    }

    #region 其它功能
    private void OnBtnClick(bool iBtnStatus, eCongratulationViewGroup iEnumOnClick)
    {
        // The click sound plays for every identifier, ESC included.
        Singleton<SoundModule>.Ins.PlaySE("01_ClickInto");
        switch (iEnumOnClick)
        {
            case eCongratulationViewGroup.Btn_BG:
            case eCongratulationViewGroup.ESC_Called:
                {
                    if (m_commandConfirm != null) { m_commandConfirm(); }
                    // The callback runs before the destroy, so it can still read panel state.
                    DesrtoyUIView_MySelf();
                    break;
                }
            case eCongratulationViewGroup.Btn_EggReceive:
                {
                    if (m_commandEggReceive != null) { m_commandEggReceive(); }
                    DesrtoyUIView_MySelf();
                    break;
                }
            case eCongratulationViewGroup.Btn_EggAgain:
                {
                    // Again leaves the panel open, so each press runs the stored action again with
                    // the same custom object.
                    if (m_commandEggAgain != null) { m_commandEggAgain(m_customObj); }
                    break;
                }
            // Other enum values only play the click sound.
            default:
                {
                    break;
                }

        }
    }
    #endregion
}
