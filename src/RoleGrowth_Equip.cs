/*
 * Runs the equipment tab of the role growth screen: a scrolling equipment list, six worn-equipment
 * slots with an info panel, and sub-windows for compare, improve, one-key improve, promote,
 * breakdown, batch breakdown, inherit and filtering. Awake caches scene objects by name into
 * arrays indexed by private enums and attaches the nested component classes; Start wires every
 * button through BtnClickEvent and builds the first list. Clicks on a scroll icon or a slot set
 * the shared state (m_nowReviewEquip, m_nowIdx_ReviewEquip, m_eState, m_eReviewOrAtBody and the
 * filter view's part), and that state decides which equipment each action targets. Actions go
 * through RoleGrowthNetWorkModule, and their callbacks refresh the slots, the list, the red dots
 * and the fighting power in a fixed order. Several nested views share static callbacks, so the
 * last component to register one is the one that gets called.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

/// <summary>
/// Nested view classes come first, then the panel's own fields and methods. The nested classes
/// reach private members such as OnReqImproveEquip, GetNowSelectedEquip and SetUILayerToBottom
/// through an m_equipSubUI reference, which C# allows because a nested type can reach its enclosing
/// type's private members.
/// </summary>
public class RoleGrowth_Equip : SubUIBase
{
    //-----------------------------------------------
    #region 自定義類別
    public class ViewOneKeyToImprveBest : SubUIBase
    {
        #region 變數
        /// <summary>
        /// Cached child objects indexed by eMain. The name array in Awake must list names in the
        /// same order as the enum, since Layout casts the enum straight to an index.
        /// </summary>
        GameObject[] m_layout_main;

        /// <summary>
        /// Number of levels the simulated improve gains over the current level. It is both the
        /// value shown and the level count sent by OnReqImproveEquip, and 0 means not even one
        /// level can be bought.
        /// </summary>
        int m_simulateImproveLv;

        /// <summary>
        /// Whether the window was opened for the worn equipment (AtBody) or for a list equipment
        /// (Review). It picks the equipment in ShowReviewWindow and is passed back with the improve
        /// request so the parent refreshes the right places.
        /// </summary>
        eState m_eEnterState;
        /// <summary>
        /// The equipment being previewed, fetched once when the window opens. Later refreshes reuse
        /// this same reference, so they see its level after each improve.
        /// </summary>
        Equip m_reviewEquip;
        /// <summary>
        /// Parent panel, set by SetEquipSubUI right after this component is added.
        /// </summary>
        RoleGrowth_Equip m_equipSubUI;
        #endregion
        #region enum
        /// <summary>
        /// Each value is an index into m_layout_main. Adding a value means adding its object name
        /// at the same position in the Awake array.
        /// </summary>
        enum eMain
        {
            Click_Close = 0,
            Click_OnOneKeyToImprove,
            Group_ImproveItem,
            Group_Arrow,

            UI_OffOneKeyState,

            Txt_Title_Window,
            Txt_RemainImproveDust,
            Txt_CarryAmount,
            Txt_Title_ReviewCost,
            Txt_OneKeyImprove,
            Txt_OneKeyCostCoin,
            Txt_Improve,
            Txt_NowEqLv,
            Txt_ImproveEqLv,
            Txt_AbilityName,
            Txt_AbilityValue,
            Txt_AbilityValue_Improve,
        }
        #endregion
        #region Layout接口
        /// <summary>
        /// Casts the enum to its array index. A value past the array length throws
        /// IndexOutOfRangeException.
        /// </summary>
        GameObject Layout(eMain ieMain) { return m_layout_main[(int)ieMain]; }

        
        /// <summary>
        /// Icon root under the Item1 group. Awake attaches a CacheItemIcon_SubUI here, and
        /// OnSettingLayout reads it back with GetComponent.
        /// </summary>
        GameObject Root_ImproveItemIcon() { return GetGO(Layout(eMain.Group_ImproveItem).transform, "root"); }
        #endregion
        #region private
        #region 初始、
        /// <summary>
        /// Fills the layout cache and wires the two buttons. The icon component must be added here,
        /// before any OnSettingLayout call, because that method only looks it up and never adds it.
        /// </summary>
        private void Awake()
        {
            m_layout_main = GetGOs(new string[] {    "close_btn",
                                                    "on_batchstrong_Btn",
                                                    "Item1",
                                                    "Arrow",

                                                    "off_batchstrong_img",

                                                    "Text_Window_Title",
                                                    "StrengthenItmeNum_Text",
                                                    "gat_Text",
                                                    "info_Text",
                                                    "batchstrongBtn_Text",
                                                    "strongNum_Text",
                                                    "Real_Title_Text",
                                                    "Real_LV_Text",
                                                    "Preview_LV_Text",
                                                    "Real_Name_Text",
                                                    "Real_Value_Text",
                                                    "Preview_Value_Text",
                                                 });

            Layout(eMain.Click_Close).AddComponent<BtnClickEvent>().OnBtnClickCall = OnClick_Close;
            Layout(eMain.Click_OnOneKeyToImprove).AddComponent<BtnClickEvent>().OnBtnClickCall = OnClick_OneKeyToImprove;
            Root_ImproveItemIcon().AddComponent<CacheItemIcon_SubUI>();
            
        }
        /// <summary>
        /// Sets the window's fixed captions once. Values that change per equipment are written by
        /// OnSettingLayout.
        /// </summary>
        private void Start()
        {
            ExtendFunction.SetText(Layout(eMain.Txt_Title_Window), eGameText.UIPhrase.CharacterGrowth.one_key_to_best);
            ExtendFunction.SetText(Layout(eMain.Txt_CarryAmount), eGameText.UIPhrase.CharacterGrowth.own_number);
            ExtendFunction.SetText(Layout(eMain.Txt_Title_ReviewCost), eGameText.UIPhrase.CharacterGrowth.imporve_need_item);
            ExtendFunction.SetText(Layout(eMain.Txt_OneKeyImprove), eGameText.UIPhrase.CharacterGrowth.one_key_improve);
            ExtendFunction.SetText(Layout(eMain.Txt_Improve), eGameText.UIPhrase.CharacterGrowth.strengthen);
        }


        #endregion

        #region 外部資訊
        /// <summary>
        /// Reads the singleton on each access instead of caching it.
        /// </summary>
        EquipModule EquipModule { get { return Singleton<EquipModule>.Ins; } }

        /// <summary>
        /// Uses the same fixed item ID as GetItem_ImproveDust in the parent. Its bag amount is
        /// shown as the remaining count, and the same item's icon shows the required count.
        /// </summary>
        Item GetImproveItem() { return Singleton<ItemModule>.Ins.GetItem(200200049); }
        /// <summary>
        /// True when the simulation found no gain, for example current level 10 and simulated level
        /// 10 gives 0.
        /// </summary>
        bool IsCantImproveAtLeastOneLv() { return m_simulateImproveLv == 0; }

        /// <summary>
        /// Stores the level difference: a reviewed equipment at level 10 and a simulated copy at
        /// level 14 give 4. It needs m_reviewEquip to be set first.
        /// </summary>
        void SetSimulateImproveLv(Equip iSimulateEq) { m_simulateImproveLv = iSimulateEq.equipLV - m_reviewEquip.equipLV; }
        #endregion
        #region 顯示裝備資訊/裝備屬性/破碎資訊
        /// <summary>
        /// Redraws the whole window. At max level it shows dashes for cost and the same values on
        /// both sides. Otherwise it asks EquipModule for the equipment that the bag's items can
        /// reach, together with the total cost. If that gains no level, it shows the off overlay
        /// and falls back to a one-level preview, so the window still tells what a single improve
        /// would need.
        /// </summary>
        public void OnSettingLayout()
        {
            Item _improveDust = GetImproveItem();
            ExtendFunction.SetText(Layout(eMain.Txt_NowEqLv), eGameText.UIPhrase.Global.plusOne_text, m_reviewEquip.equipLV);
            ExtendFunction.SetText(Layout(eMain.Txt_RemainImproveDust), _improveDust.amount.ToString());

            // The overlay's active state doubles as the branch flag below, because activeSelf
            // reflects SetActive at once.
            Layout(eMain.UI_OffOneKeyState).SetActive(m_reviewEquip.IsMaxLv());
            if (Layout(eMain.UI_OffOneKeyState).activeSelf)
            {
                ExtendFunction.SetText(Layout(eMain.Txt_OneKeyCostCoin), eGameText.UIPhrase.Global.dashdash);
                // Both columns get the current values here, since there is no next level to
                // preview.
                OnSettingMaxAbiltyValue();
            }
            else
            {
                ImproveCost _improveData;
                // The out parameter receives the summed cost of every simulated level. A later
                // branch may replace it with the one-level cost.
                Equip _simulateEq = EquipModule.GetImproveEqUseImproveDustAtBag(m_reviewEquip, out _improveData);
                SetSimulateImproveLv(_simulateEq);
                
                // The overlay is turned on a second time for a different reason: the equipment is
                // below max level but the bag cannot pay for even one level.
                Layout(eMain.UI_OffOneKeyState).SetActive(IsCantImproveAtLeastOneLv());
                if (Layout(eMain.UI_OffOneKeyState).activeSelf)
                {
                    // Fallback so the cost and the preview show one level, instead of a zero gain,
                    // when one-key cannot run.
                    _improveData = m_reviewEquip.GetEnhanceConsume();
                    _simulateEq = m_reviewEquip.GetEq_ImproveOne();
                }
                ExtendFunction.SetText(Layout(eMain.Txt_OneKeyCostCoin), _improveData.Cost_Coin.ToString());
                // The icon's number is set to the required count in the creation callback, not to
                // the owned count. The lambda captures _improveData, so it uses the value left
                // after the fallback above.
                Root_ImproveItemIcon().GetComponent<CacheItemIcon_SubUI>().SetItem(_improveDust, (iItemIcon) => { iItemIcon.SetNum(_improveData.Cost_Dust); });
                // Preview level: with a gain of 4 from level 10 this writes 14; in the fallback it
                // writes the one-level result.
                ExtendFunction.SetText(Layout(eMain.Txt_ImproveEqLv), eGameText.UIPhrase.Global.plusOne_text, _simulateEq.equipLV);
                OnSettingAbiltyPromoteValue(_simulateEq);
            }
        }
        /// <summary>
        /// Passes the same list twice, so the current and preview columns match and no change is
        /// shown.
        /// </summary>
        private void OnSettingMaxAbiltyValue()
        {
            List<PropertyType> _lzt_NowPropertyType = EquipModule.GetEquipPropValues(m_reviewEquip);
            OnSettingAbiltyLayout(_lzt_NowPropertyType, _lzt_NowPropertyType);
        }
        /// <summary>
        /// Current values on the left, simulated values on the right.
        /// </summary>
        private void OnSettingAbiltyPromoteValue(Equip iSimulateEq)
        {
            OnSettingAbiltyLayout(EquipModule.GetEquipPropValues(m_reviewEquip), EquipModule.GetEquipPropValues(iSimulateEq));
        }
        /// <summary>
        /// Builds three newline-separated columns: names, current values and preview values. Row i
        /// of the preview list is paired with row i of the current list, so both lists must have
        /// the same length and order.
        /// </summary>
        private void OnSettingAbiltyLayout(List<PropertyType> ilzt_NowProperty, List<PropertyType> ilzt_PromoteProperty)
        {
            System.Text.StringBuilder _strBder_Name = new System.Text.StringBuilder();
            System.Text.StringBuilder _strBder_NowAbility = new System.Text.StringBuilder();
            System.Text.StringBuilder _strBder_PromoteAbility = new System.Text.StringBuilder();
            // Localized format string applied with AppendFormat to percentage values, so it needs
            // a {0} placeholder.
            string _per = GetGameText(eGameText.UIPhrase.Global.percent);

            int _amout = ilzt_NowProperty.Count;
            for (byte i = 0; i < _amout; i++)
            {
                PropertyType _property = ilzt_NowProperty[i];
                // A newline goes before every row except the first, so no column ends with a blank
                // line.
                if (i != 0)
                {
                    _strBder_Name.Append("\n");
                    _strBder_NowAbility.Append("\n");
                    _strBder_PromoteAbility.Append("\n");
                }
                _strBder_Name.Append(_property.Name);
                if (_property.IsPercentage)
                {
                    _strBder_NowAbility.AppendFormat(_per, _property.Value);
                    _strBder_PromoteAbility.AppendFormat(_per, ilzt_PromoteProperty[i].Value);
                }
                else
                {
                    _strBder_NowAbility.Append(_property.Value);
                    _strBder_PromoteAbility.Append(ilzt_PromoteProperty[i].Value);
                }
            }
            ExtendFunction.SetText(Layout(eMain.Txt_AbilityName), _strBder_Name.ToString());
            ExtendFunction.SetText(Layout(eMain.Txt_AbilityValue), _strBder_NowAbility.ToString());
            ExtendFunction.SetText(Layout(eMain.Txt_AbilityValue_Improve), _strBder_PromoteAbility.ToString());

            // Highest child index in the arrow group; the loop below walks from it down to 0.
            int _iconListAmount = Layout(eMain.Group_Arrow).transform.childCount - 1;
            // One more child than there are properties stays visible. With 3 properties, children
            // 0 to 3 are active and any from 4 up are hidden.
            int _showPoint = _amout + 1;
            for (int i = _iconListAmount; i >= 0; i--)
            {
                Layout(eMain.Group_Arrow).transform.GetChild(i).gameObject.SetActive((i < _showPoint));
            }
        }
        #endregion
        #region OnClick事件
        /// <summary>
        /// Only hides the window. The simulated level and the reviewed equipment stay until the
        /// next ShowReviewWindow.
        /// </summary>
        private void OnClick_Close() { gameObject.SetActive(false); }
        /// <summary>
        /// Runs the parent's improve checks again at click time, since bag items or coins may have
        /// changed after the window opened. The request is sent only when the check passes;
        /// otherwise the check shows its own hint.
        /// </summary>
        private void OnClick_OneKeyToImprove()
        {
            PlaySE("12_EquipEnhance");
            m_equipSubUI.OnCheckIsShowHintMessge_forImproveEq(m_reviewEquip, OnReqImproveEquip);
        }

        
        #endregion
        #endregion
        #region public

        /// <summary>
        /// Sends the stored entry state, equipment and simulated level gain. The parent's success
        /// callback calls OnSettingLayout on this window if it is still active, so the preview
        /// redraws after each one-key improve.
        /// </summary>
        void OnReqImproveEquip()
        {
            m_equipSubUI.OnReqImproveEquip(m_eEnterState, m_reviewEquip, m_simulateImproveLv);
        }
        /// <summary>
        /// Takes an int because the parent casts its eState. The window opens only when the
        /// parent's improve check passes; when it fails, the check shows a hint or the coin shop
        /// and the window stays closed.
        /// </summary>
        public void ShowReviewWindow(int iEnterState)
        {
            m_eEnterState = (eState)iEnterState;
            m_reviewEquip = m_equipSubUI.GetNowSelectedEquip(m_eEnterState);
            m_equipSubUI.OnCheckIsShowHintMessge_forImproveEq(m_reviewEquip, () =>
            {
                // Moves the window in the hierarchy through the parent before activating it, then
                // draws its contents.
                m_equipSubUI.SetUILayerToBottom(gameObject);
                gameObject.SetActive(true);
                OnSettingLayout();
            });
        }
        public void SetEquipSubUI(RoleGrowth_Equip iEquiSubUI) { m_equipSubUI = iEquiSubUI; }
        public bool IsActive() { return gameObject.activeSelf; }
        #endregion
    }
    /// <summary>
    /// Batch breakdown picker. The user ticks qualities, each change asks EquipModule for the
    /// matching equipment, and Breakdown hands that list to the parent. The window keeps the list
    /// until the parent clears it, either through the cancel path or after the request.
    /// </summary>
    public class View_BreakdownFilter : SubUIBase
    {
        #region 變數
        GameObject[] m_layout_Main;
        /// <summary>
        /// This same set object is handed to m_equipFilter.Hash_PickQuality in Awake, so toggling a
        /// quality changes the filter without reassigning it. The filter is created with
        /// eEquipParts.Max, the value the filter view uses for all parts.
        /// </summary>
        HashSet<eQualityTypeData> m_hash_eQuality;
        /// <summary>
        /// Equipment that the current quality picks select. It is replaced on each toggle and
        /// cleared only by OnClearCacheBreakEq.
        /// </summary>
        List<Equip> m_lzt_Breakdown_Batch_Equips;

        /// <summary>
        /// Parent panel. It must be set before Start, because Start reads quality captions from it.
        /// </summary>
        RoleGrowth_Equip m_equipSubUI;

        //內部資訊
        EquipFilter m_equipFilter = new EquipFilter()
        {
            eEquipPart = eEquipParts.Max,
        };
        #endregion
        #region enum
        /// <summary>
        /// Each value is an index into m_layout_Main, in the same order as the name array in Awake.
        /// </summary>
        enum eMain
        {
            Click_Cancel = 0,
            Click_Breakdown,
            Click_Close,
            Group_Btn_EquipType,

            Group_Legend,
            Group_Epic,
            Group_Rare,
            Group_Great,
            Group_General,

            UI_OffState_Breakdown,

            Txt_Window_Title,
            Txt_UI_Quality,
            Txt_Btn_Cancel,
            Txt_Btn_Breakdown
        }
        #endregion
        #region Layout接口
        GameObject Layout(eMain ieMain) { return m_layout_Main[(int)ieMain]; }
        /// <summary>
        /// Each quality group holds its Toggle on a child named "Btn"; the click handler and the
        /// reset both look it up there.
        /// </summary>
        GameObject GetToggleGO(eMain ieMain) { return GetGO(Layout(ieMain).transform, "Btn"); }
        #endregion
        #region private
        #region 初始
        /// <summary>
        /// Creates the set and the list before linking the set into the filter. A later change to
        /// the filter's set would not reach m_hash_eQuality.
        /// </summary>
        private void Awake()
        {
            m_layout_Main = GetGOs(new string[] {   "Cancel_Btn",
                                                    "Breakdown_Btn",
                                                    "close_btn",
                                                    "Content",

                                                    "Legend",
                                                    "Epic",
                                                    "Rare",
                                                    "Great",
                                                    "General",

                                                    "off_Breakdown_Btn",
                                                    
                                                    "Text_Window_Title",
                                                    "Text_EquipType",
                                                    "Text_Cancel_Btn",
                                                    "Text_Breakdown_Btn",
                                                });

            m_hash_eQuality = new HashSet<eQualityTypeData>();
            m_lzt_Breakdown_Batch_Equips = new List<Equip>();

            m_equipFilter.Hash_PickQuality = m_hash_eQuality;

            Layout(eMain.Click_Close).AddComponent<BtnClickEvent>().OnBtnClickCall = OnClick_Close;
            Layout(eMain.Click_Breakdown).AddComponent<BtnClickEvent>().OnBtnClickCall = OnClick_Breakdown;
            Layout(eMain.Click_Cancel).AddComponent<BtnClickEvent>().OnBtnClickCall = OnClick_Cancel;
        }
        /// <summary>
        /// Sets captions and binds each quality group to one eQualityTypeData. The close button is
        /// hidden here, so Cancel is the visible way out.
        /// </summary>
        private void Start()
        {

            SetTextBy(eMain.Txt_Window_Title, eGameText.UIPhrase.CharacterGrowth.breakdown_batch);
            SetTextBy(eMain.Txt_UI_Quality, eGameText.UIPhrase.CharacterGrowth.tip_pick_breakdown_quality);
            SetTextBy(eMain.Txt_Btn_Cancel, eGameText.UIPhrase.Global.Cancel_text);
            SetTextBy(eMain.Txt_Btn_Breakdown, eGameText.UIPhrase.CharacterGrowth.equip_breakdown);

            SetQulityFilterBtn(eMain.Group_Legend, eQualityTypeData.Gold);
            SetQulityFilterBtn(eMain.Group_Epic, eQualityTypeData.Purple);
            SetQulityFilterBtn(eMain.Group_Rare, eQualityTypeData.Blue);
            SetQulityFilterBtn(eMain.Group_Great, eQualityTypeData.Green);
            SetQulityFilterBtn(eMain.Group_General, eQualityTypeData.White);

            Layout(eMain.Click_Close).SetActive(false);
        }
        private void SetTextBy(eMain ieMain, object ieStr) { ExtendFunction.SetText(Layout(ieMain), ieStr); }
        #endregion
        /// <summary>
        /// The caption comes from the parent's quality-to-text mapping. The click passes both the
        /// toggle state and the bound quality to OnClick_QualityFilterItem.
        /// </summary>
        private void SetQulityFilterBtn(eMain ieMain, eQualityTypeData ieQualityTypeData)
        {
            BtnClickEvent _eBtnCompent = GetBtnCompent_andSetToggleTxt(ieMain, m_equipSubUI.GetGameTextEnum(ieQualityTypeData));
            _eBtnCompent.SetBtnClick_CallWithCustomObj<eQualityTypeData>(ieQualityTypeData, OnClick_QualityFilterItem);
        }
        /// <summary>
        /// Writes the caption on the group's "Text" child and adds a new BtnClickEvent to the "Btn"
        /// child. Calling this twice for one group would add a second handler.
        /// </summary>
        private BtnClickEvent GetBtnCompent_andSetToggleTxt(eMain ieMain, object ieTxt)
        {
            ExtendFunction.SetText(GetGO(Layout(ieMain).transform, "Text"), ieTxt);
            return GetToggleGO(ieMain).AddComponent<BtnClickEvent>();
        }
        #region 按鈕狀態判斷
        /// <summary>
        /// An empty result disables breakdown; the off overlay and the hint both use this check.
        /// </summary>
        bool IsCanBreakdownBatch() { return m_lzt_Breakdown_Batch_Equips.Count > 0; }
        #endregion
        #region 重置
        /// <summary>
        /// Turns off every toggle under the Content group. Each child must have a "Btn" with a
        /// Toggle, or GetComponent returns null and the assignment throws.
        /// </summary>
        void OnResetToggleState()
        {
            Transform _group_Content_EquipType = Layout(eMain.Group_Btn_EquipType).transform;
            int _amout = _group_Content_EquipType.childCount;
            for (int i = 0; i < _amout; i++)
            {
                Toggle _toggle = GetGO(_group_Content_EquipType.GetChild(i), "Btn").GetComponent<Toggle>();
                _toggle.isOn = false;
            }
        }
        #endregion
        #region OnClick事件
        void OnClick_Close()
        {
            PlaySE("02_ClickBack");
            CloseWindowView();
        }
        void OnClick_Cancel() { OnClick_Close(); }
        /// <summary>
        /// With nothing selected it shows a hint and sends nothing; otherwise the parent shows its
        /// epic/legend confirmation and then the network request.
        /// </summary>
        void OnClick_Breakdown()
        {
            PlaySE("04_ClickToUse1");
            if (IsCanBreakdownBatch())
            {
                m_equipSubUI.OnRequest_BreakdownBatch(m_lzt_Breakdown_Batch_Equips);
            }
            else
            {
                HintViewMessge(eGameText.UIPhrase.CharacterGrowth.tip_cant_find_quality);
            }
        }
        /// <summary>
        /// Updates the picked-quality set and then asks EquipModule again with the shared filter,
        /// so the list always reflects every currently ticked quality, not just the last one
        /// clicked. Ticking Gold then Blue queries with both; unticking Gold queries with Blue
        /// alone.
        /// </summary>
        void OnClick_QualityFilterItem(bool iIsSelected, eQualityTypeData ieQuality)
        {
            if (iIsSelected)
            {
                if (!m_hash_eQuality.Contains(ieQuality))
                {
                    m_hash_eQuality.Add(ieQuality);
                }
            }
            else
            {
                // HashSet.Remove returns false and changes nothing when the quality is absent, so
                // untick events for unknown qualities are harmless.
                m_hash_eQuality.Remove(ieQuality);
            }

            m_lzt_Breakdown_Batch_Equips = EquipModule.Ins.GetEquips_forBreakdown(m_equipFilter);
            // The overlay stays on while no equipment matches, which matches the check in
            // OnClick_Breakdown.
            Layout(eMain.UI_OffState_Breakdown).SetActive(!IsCanBreakdownBatch());
        }


        #endregion
        #region OffState
        /// <summary>
        /// Forces the Breakdown button into its off look until a quality pick finds equipment.
        /// </summary>
        void OffState_BreakdownBtn() { Layout(eMain.UI_OffState_Breakdown).SetActive(true); }
        #endregion
        #endregion


        #region public
        /// <summary>
        /// Opens the window with the breakdown button off and every toggle off. The quality set is
        /// empty here only if CloseWindowView ran since the last use.
        /// </summary>
        public void OnSettingLayout()
        {
            m_equipSubUI.SetUILayerToBottom(gameObject);
            gameObject.SetActive(true);

            OffState_BreakdownBtn();
            OnResetToggleState();
        }
        public void SetEquipSubUI(RoleGrowth_Equip iEquipSubUI) { m_equipSubUI = iEquipSubUI; }
        /// <summary>
        /// Clears the quality set and hides the window. The selected equipment list is kept; the
        /// parent clears it through OnClearCacheBreakEq when the confirmation is cancelled.
        /// </summary>
        public void CloseWindowView()
        {
            m_hash_eQuality.Clear();
            gameObject.SetActive(false);
        }
        /// <summary>
        /// Passed by the parent as the cancel action of the epic/legend confirmation.
        /// </summary>
        public void OnClearCacheBreakEq() { m_lzt_Breakdown_Batch_Equips.Clear(); }

        

        #endregion
    }
    /// <summary>
    /// 篩選功能UI
    /// </summary>
    public class View_Filter : SubUIBase
    {
        #region 變數
        /// <summary>
        /// The five qualities offered. A new filter starts with all of them picked, and Reset
        /// restores all of them.
        /// </summary>
        eQualityTypeData[] m_ary_CanPickQuality = { eQualityTypeData.Gold, eQualityTypeData.Purple, eQualityTypeData.Blue, eQualityTypeData.Green, eQualityTypeData.White };

        GameObject[] m_layout_Main;
        /// <summary>
        /// Picked qualities, created on first use through Hash_eQuality. Other code should use that
        /// property, since the field is null until then.
        /// </summary>
        HashSet<eQualityTypeData> m_hash_eQuality;

        /// <summary>
        /// A single filter object that GetEquipFilter fills and returns on every call, so callers
        /// share it rather than getting a copy.
        /// </summary>
        EquipFilter m_equipFilter = new EquipFilter();

        /// <summary>
        /// Parent panel. It must be set before Start, since Start reads quality captions from it.
        /// </summary>
        RoleGrowth_Equip m_equipSubUI;
        #endregion
        #region public 變數
        /// <summary>
        /// Current part filter, which the parent also reads as the selected slot. eEquipParts.Max
        /// means all parts, and the parent writes it through SetNowReviewEquipPart.
        /// </summary>
        public eEquipParts eEqPart_NowReview { get; set; }
        #endregion
        #region enum
        /// <summary>
        /// Each value is an index into m_layout_Main, in the same order as the name array in Awake.
        /// </summary>
        enum eMain
        {
            Click_Close = 0,
            Click_Confirm,
            Click_Reset,
            Group_Btn_EquipType,
            Group_Btn_PartsType,

            Group_Legend,
            Group_Epic,
            Group_Rare,
            Group_Great,
            Group_General,

            Group_All,
            Group_Head,
            Group_Body,
            Group_Leg,
            Group_Necklace,
            Group_Weapon,
            Group_Foot,
            
            Txt_WindowTitle,
            Txt_Btn_Confirm,
            Txt_Btn_Reset,
            Txt_UI_Quality,
            Txt_UI_Part
        };
        #endregion
        #region Layout接口
        /// <summary>
        /// Casts the enum to its array index, so the names in Awake must follow the enum order.
        /// </summary>
        GameObject Layout(eMain ieMain) { return m_layout_Main[(int)ieMain]; }
        GameObject GetToggleGO(eMain ieMain) { return GetGO(Layout(ieMain).transform, "Btn"); }
        /// <summary>
        /// Creates the set on first access, already holding all five qualities, so the filter
        /// starts with no quality excluded.
        /// </summary>
        HashSet<eQualityTypeData> Hash_eQuality
        {
            get
            {
                if (m_hash_eQuality == null) { m_hash_eQuality = new HashSet<eQualityTypeData>(m_ary_CanPickQuality); }
                return m_hash_eQuality;
            }
        }
        #endregion
        #region private
        #region 初始
        /// <summary>
        /// Caches the layout and wires Close, Confirm and Reset. Quality and part toggles are wired
        /// in Start, once the parent reference exists.
        /// </summary>
        private void Awake()
        {
            m_layout_Main = GetGOs(new string[] {   "close_btn",
                                                    "Confirm_btn",
                                                    "Reset_btn",
                                                    "Content_EquipType",
                                                    "Content_PartsType",

                                                    "legend",
                                                    "epic",
                                                    "rare",
                                                    "great",
                                                    "general",

                                                    "All",
                                                    "Head",
                                                    "Body",
                                                    "Leg",
                                                    "Accessories",
                                                    "Weapon",
                                                    "Foot",

                                                    "Title_Text",
                                                    "Text_Confirm_btn",
                                                    "Text_Reset_btn",
                                                    "Text_EquipType",
                                                    "Text_PartsType",
                });

            Layout(eMain.Click_Close).AddComponent<BtnClickEvent>().OnBtnClickCall = OnClick_Close;
            Layout(eMain.Click_Confirm).AddComponent<BtnClickEvent>().OnBtnClickCall = OnClick_Confirm;
            Layout(eMain.Click_Reset).AddComponent<BtnClickEvent>().OnBtnClickCall = OnClick_Reset;
        }
        /// <summary>
        /// Binds each quality group and each part group to its value. The Foot group is bound to
        /// eEquipParts.Gauntlet and the All group to eEquipParts.Max.
        /// </summary>
        private void Start()
        {
            SetTextBy(eMain.Txt_WindowTitle, eGameText.UIPhrase.CharacterGrowth.sift);
            SetTextBy(eMain.Txt_Btn_Confirm, eGameText.UIPhrase.Global.Confirm_text);
            SetTextBy(eMain.Txt_Btn_Reset, eGameText.UIPhrase.Global.reset);
            SetTextBy(eMain.Txt_UI_Quality, eGameText.UIPhrase.CharacterGrowth.quality);
            SetTextBy(eMain.Txt_UI_Part, eGameText.UIPhrase.CharacterGrowth.part);

            SetQulityFilterBtn(eMain.Group_Legend, eQualityTypeData.Gold);
            SetQulityFilterBtn(eMain.Group_Epic, eQualityTypeData.Purple);
            SetQulityFilterBtn(eMain.Group_Rare, eQualityTypeData.Blue);
            SetQulityFilterBtn(eMain.Group_Great, eQualityTypeData.Green);
            SetQulityFilterBtn(eMain.Group_General, eQualityTypeData.White);

            SetPartFilterBtn(eMain.Group_All, eEquipParts.Max);
            SetPartFilterBtn(eMain.Group_Body, eEquipParts.Body);
            SetPartFilterBtn(eMain.Group_Head, eEquipParts.Head);
            SetPartFilterBtn(eMain.Group_Weapon, eEquipParts.Weapon);
            SetPartFilterBtn(eMain.Group_Necklace, eEquipParts.Necklace);
            SetPartFilterBtn(eMain.Group_Leg, eEquipParts.Legging);
            SetPartFilterBtn(eMain.Group_Foot, eEquipParts.Gauntlet);
        }
        private void SetTextBy(eMain ieMain, object ieStr) { ExtendFunction.SetText(Layout(ieMain), ieStr); }
        #endregion
        /// <summary>
        /// Quality captions come from the parent's text mapping; the click passes the bound quality
        /// to OnClick_QulityFilterItem.
        /// </summary>
        private void SetQulityFilterBtn(eMain ieMain, eQualityTypeData ieQualityTypeData)
        {
            BtnClickEvent _eBtnCompent = GetBtnCompent_andSetToggleTxt(ieMain, m_equipSubUI.GetGameTextEnum(ieQualityTypeData));
            _eBtnCompent.SetBtnClick_CallWithCustomObj<eQualityTypeData>(ieQualityTypeData, OnClick_QulityFilterItem);
        }
        /// <summary>
        /// Part captions come from this class's own GetGameTextEnum.
        /// </summary>
        private void SetPartFilterBtn(eMain ieMain, eEquipParts ieEquipParts)
        {
            BtnClickEvent _eBtnCompent = GetBtnCompent_andSetToggleTxt(ieMain, GetGameTextEnum(ieEquipParts));
            _eBtnCompent.SetBtnClick_CallWithCustomObj<eEquipParts>(ieEquipParts, OnClick_PartFilterItem);
        }
        /// <summary>
        /// Adds a new BtnClickEvent to the group's "Btn" child after setting its caption.
        /// </summary>
        private BtnClickEvent GetBtnCompent_andSetToggleTxt(eMain ieMain, object ieTxt)
        {
            ExtendFunction.SetText(GetGO(Layout(ieMain).transform, "Text"), ieTxt);
            return GetToggleGO(ieMain).AddComponent<BtnClickEvent>();
        }
        /// <summary>
        /// Maps a quality back to its toggle group. Any value other than the four listed falls to
        /// the General group.
        /// </summary>
        eMain QualityTo_eMain(eQualityTypeData ieQuality)
        {
            switch (ieQuality)
            {
                case eQualityTypeData.Gold: //金
                    return eMain.Group_Legend;
                case eQualityTypeData.Purple: //紫
                    return eMain.Group_Epic;
                case eQualityTypeData.Blue: //藍
                    return eMain.Group_Rare;
                case eQualityTypeData.Green: //綠
                    return eMain.Group_Great;
                default: //白
                    return eMain.Group_General;

            }
        }
        /// <summary>
        /// Part caption lookup. The default branch covers Max, shown as all equipment, and any part
        /// not listed.
        /// </summary>
        eGameText.UIPhrase.CharacterGrowth GetGameTextEnum(eEquipParts iePart)
        {
            switch (iePart)
            {
                default: //Max = 0
                    return eGameText.UIPhrase.CharacterGrowth.equip_all;
                case eEquipParts.Body:
                    return eGameText.UIPhrase.CharacterGrowth.equip_body;
                case eEquipParts.Weapon:
                    return eGameText.UIPhrase.CharacterGrowth.equip_weapon;
                case eEquipParts.Gauntlet:
                    return eGameText.UIPhrase.CharacterGrowth.equip_gauntlet;
                case eEquipParts.Necklace:
                    return eGameText.UIPhrase.CharacterGrowth.equip_necklace;
                case eEquipParts.Legging:
                    return eGameText.UIPhrase.CharacterGrowth.equip_leg;
                case eEquipParts.Head:
                    return eGameText.UIPhrase.CharacterGrowth.equip_head;
            }
        }
        #region 重置
        /// <summary>
        /// Puts all five qualities back into the set; the add helper skips ones already present.
        /// </summary>
        void OnReset_eQualityType()
        {
            foreach (eQualityTypeData _quality in m_ary_CanPickQuality)
            {
                AddQualityToHash(_quality);
            }
        }
        #endregion
        #region HashSet操作
        /// <summary>
        /// Goes through the lazy property, so it also works before the set exists.
        /// </summary>
        void AddQualityToHash(eQualityTypeData ieQuality)
        {
            if (!Hash_eQuality.Contains(ieQuality))
            {
                Hash_eQuality.Add(ieQuality);
            }
        }

        #endregion
        #region OnClick事件
        /// <summary>
        /// Hides the window. Quality and part changes are already stored, so closing without
        /// Confirm leaves them in place for the next list rebuild.
        /// </summary>
        void OnClick_Close() { gameObject.SetActive(false); }
        /// <summary>
        /// Tells the parent to rebuild its list, which reads GetEquipFilter, and then closes.
        /// </summary>
        void OnClick_Confirm()
        {
            m_equipSubUI.OnUpdateFilter();
            OnClick_Close();
        }
        /// <summary>
        /// Returns to all parts and all qualities, turning the All toggle and every quality toggle
        /// on to match the stored values.
        /// </summary>
        void OnClick_Reset()
        {
            eEqPart_NowReview = eEquipParts.Max;
            GetToggleGO(eMain.Group_All).GetComponent<Toggle>().isOn = true;

            OnLoopQulityFilter((iToogle) => { iToogle.isOn = true; });
            OnReset_eQualityType();
        }
        /// <summary>
        /// Keeps at least one quality picked. When the user unticks the last one, for example Blue
        /// alone, Count is 1, so Blue stays in the set and its toggle is switched back on.
        /// </summary>
        void OnClick_QulityFilterItem(bool iIsSelected, eQualityTypeData ieQuality)
        {
            if (iIsSelected)
            {
                AddQualityToHash(ieQuality);
            }
            else 
            {
                if (Hash_eQuality.Count > 1)
                {
                    Hash_eQuality.Remove(ieQuality);
                }
                else
                {
                    GetToggleGO(QualityTo_eMain(ieQuality)).GetComponent<Toggle>().isOn = true;
                }
            }
        }
        /// <summary>
        /// The toggle state is ignored, so both on and off events store the clicked part.
        /// </summary>
        void OnClick_PartFilterItem(bool iIsSelected, eEquipParts ieEquipPart)
        {
            eEqPart_NowReview = ieEquipPart;
        }
        #endregion
        #region 迴圈
        /// <summary>
        /// Runs the action for each child of a group with the child's Toggle and its index. Every
        /// child needs a "Btn" object holding a Toggle.
        /// </summary>
        void OnLoopGroup(eMain ieMain, System.Action<Toggle, int> iOnLoopEvent)
        {
            Transform _group_Btn = Layout(ieMain).transform;
            int _btnGroupAmount = _group_Btn.childCount;
            for (int i = 0; i < _btnGroupAmount; i++)
            {
                Transform _groupChild = _group_Btn.GetChild(i);
                Toggle _tgl = GetGO(_groupChild, "Btn").GetComponent<Toggle>();
                iOnLoopEvent(_tgl, i);
            }
        }
        /// <summary>
        /// Walks the quality toggles and drops the index.
        /// </summary>
        void OnLoopQulityFilter(System.Action<Toggle> iLoopQualityEvent)
        {
            OnLoopGroup(eMain.Group_Btn_EquipType, (iToggle, iChildIdx) =>
            {
                iLoopQualityEvent(iToggle);
            });
        }
        /// <summary>
        /// Casts each child index to eEquipParts, so the part toggles must sit in enum order with
        /// index 0 as the All (Max) toggle.
        /// </summary>
        void OnLoopPartFilter(System.Action<Toggle, eEquipParts> iOnSelectedStateEquipPartsEvent)
        {
            OnLoopGroup(eMain.Group_Btn_PartsType, (iToggle, iChildIdx) =>
            {
                iOnSelectedStateEquipPartsEvent(iToggle, (eEquipParts)iChildIdx);
            });
        }
        #endregion
        #endregion
        #region public
        /// <summary>
        /// Opens the window and syncs the part toggles with the stored part: the All toggle is on
        /// when the part is Max, and otherwise only the toggle whose index equals the part is on.
        /// </summary>
        public void OnSettingLayout()
        {
            m_equipSubUI.SetUILayerToBottom(gameObject);
            gameObject.SetActive(true);
            OnLoopPartFilter((iToogle, ieEqPart) =>
            {
                if (ieEqPart == eEquipParts.Max)
                {
                    iToogle.isOn = IsReviewAllEqs();
                }
                else
                {
                    iToogle.isOn = eEqPart_NowReview == ieEqPart;
                }
            });
        }
        public void SetEquipSubUI(RoleGrowth_Equip iEquipSubUI) { m_equipSubUI = iEquipSubUI; }
        /// <summary>
        /// Max means no part filter is applied.
        /// </summary>
        public bool IsReviewAllEqs() { return eEqPart_NowReview == eEquipParts.Max; }
        /// <summary>
        /// Caption for the list header, based on the current part.
        /// </summary>
        public eGameText.UIPhrase.CharacterGrowth GetLableTxt() { return GetGameTextEnum(eEqPart_NowReview); }
        /// <summary>
        /// Copies the current part and quality set into the shared filter and returns that same
        /// object, so the caller sees later changes if it keeps it.
        /// </summary>
        public EquipFilter GetEquipFilter()
        {
            m_equipFilter.eEquipPart = eEqPart_NowReview;
            m_equipFilter.Hash_PickQuality = Hash_eQuality;
            return m_equipFilter;
        }
        #endregion
    }
    /// <summary>
    /// Controls the six worn-equipment slots and the info panel for the selected slot. Slot objects
    /// get an EquipNotch through OnUpdateEquipNotches, and the parent receives slot clicks through
    /// the action given to SetEquipNotchClickAndOffActive.
    /// </summary>
    public class LayoutController_EquipNotch : SubUIBase
    {
        /// <summary>
        /// Indices into m_layout_EquipBaseInfo, in the same order as the names in Awake.
        /// </summary>
        enum eEquipBaseInfo
        {
            ReviewEqIcon = 0,
            Scroll,
            PropertyElement,
            Tip_UndressAnyEquip,
            Click_Promote,
            Click_Improve,
            Click_Inherit,
            Click_Equip,
            Click_Change,
            Click_OffActive,
        }

        #region 缓存變數
        /// <summary>
        /// Slot objects in Head, Body, Legging, Necklace, Weapon, Gauntlet order, indexed by part
        /// value minus one.
        /// </summary>
        GameObject[] m_layout_EquipNotch;
        GameObject[] m_layout_EquipBaseInfo;

        EquipModule m_eqModule;
        EqIcon m_reviewIcon;
        /// <summary>
        /// Fills the info panel's scroll with one PropertyElement per property of the worn
        /// equipment.
        /// </summary>
        LayoutElmtCtrler<PropertyType> m_scrollLayout;

        GameObject m_reviewInfoGo;

        /// <summary>
        /// Role whose worn equipment fills the slots.
        /// </summary>
        RoleMain m_reviewRole;
        /// <summary>
        /// Parent handler for slot clicks and for the close button.
        /// </summary>
        System.Action<bool, eEquipParts> m_clickAction;
        /// <summary>
        /// Last clicked part. The close button sends it with false so the parent hides the info for
        /// that slot.
        /// </summary>
        eEquipParts m_eParts_Current = eEquipParts.None;
        #endregion


        /// <summary>
        /// Subtracts one because the array starts at the part with value 1. Passing Max (0) would
        /// index -1 and throw, so GetEquipNotch handles Max before calling this.
        /// </summary>
        GameObject Layout(eEquipParts ieEquipParts) { return m_layout_EquipNotch[(int)ieEquipParts - 1]; }
        /// <summary>
        /// Casts the info enum to its array index.
        /// </summary>
        GameObject Layout(eEquipBaseInfo ieEquipPageBclz) { return m_layout_EquipBaseInfo[(int)ieEquipPageBclz]; }

        /// <summary>
        /// Finds slots at the root and info widgets under SmallBclass_Equip1. The Equip and Inherit
        /// buttons in the info panel start hidden.
        /// </summary>
        private void Awake()
        {
            m_layout_EquipNotch = GetGOs(   "Head_hole",
                                            "Body_hole",
                                            "Legging_hole",
                                            "Necklace_hole",
                                            "Weapon_hole",
                                            "Gauntlet_hole");

            m_reviewInfoGo = GetGO("SmallBclass_Equip1");
            m_layout_EquipBaseInfo = GetGOs(m_reviewInfoGo.transform,
                                            "Equip_Hero_Icon_Defaul",
                                            "Scroll View",
                                            "List_Text",
                                            "SmallB_Unload_Text",
                                            "SmallB_Up_Btn",
                                            "SmallB_Strengthen_Btn",
                                            "SmallB_inherit_Btn",
                                            "SmallB_Equipment_Btn",
                                            "SmallB_ChangeEquip_Btn",
                                            "Btn_Close");

            Layout(eEquipBaseInfo.PropertyElement).AddComponent<PropertyElement>();
            m_reviewIcon = Layout(eEquipBaseInfo.ReviewEqIcon).AddComponent<EqIcon>();

            ScrollRect _scrollRect = Layout(eEquipBaseInfo.Scroll).GetComponent<ScrollRect>();
            // The element template also receives a PropertyElement above, so each cloned row
            // already has one when OnLayoutEqPropertyUpdate looks it up.
            m_scrollLayout = new LayoutElmtCtrler<PropertyType>(_scrollRect, Layout(eEquipBaseInfo.PropertyElement), OnLayoutEqPropertyUpdate);
            m_eqModule = Singleton<EquipModule>.Ins;

            Layout(eEquipBaseInfo.Click_Equip).SetActive(false);
            Layout(eEquipBaseInfo.Click_Inherit).SetActive(false);
        }
        /// <summary>
        /// Row callback for the property scroll; stores the property on the row and draws it.
        /// </summary>
        void OnLayoutEqPropertyUpdate(GameObject iElementGo, PropertyType iDestiny)
        {
            PropertyElement _cachPropertyElement = iElementGo.GetComponent<PropertyElement>();
            _cachPropertyElement.SetProperty(iDestiny);
            _cachPropertyElement.OnSettingLayout();
        }
        /// <summary>
        /// Empty slot: hides the action buttons and shows the tip that nothing is worn.
        /// </summary>
        void OnHideBtn_ReviewInfo()
        {
            Layout(eEquipBaseInfo.Click_Promote).SetActive(false);
            Layout(eEquipBaseInfo.Click_Improve).SetActive(false);
            Layout(eEquipBaseInfo.Click_Change).SetActive(false);
            Layout(eEquipBaseInfo.Tip_UndressAnyEquip).SetActive(true);
        }
        /// <summary>
        /// Filled slot: shows Promote, Improve and Change and hides the empty tip.
        /// </summary>
        void OnDisplayBtn_ReviewInfo()
        {
            Layout(eEquipBaseInfo.Click_Promote).SetActive(true);
            Layout(eEquipBaseInfo.Click_Improve).SetActive(true);
            Layout(eEquipBaseInfo.Click_Change).SetActive(true);
            Layout(eEquipBaseInfo.Tip_UndressAnyEquip).SetActive(false);
        }
        /// <summary>
        /// not safe, watch enum EquipParts, Max = 0
        /// </summary>
        /// <param name="iExecuteAction"></param>
        void LoopEquipParts(System.Action<GameObject, eEquipParts> iExecuteAction)
        {
            // Visits part values 1 to 6 and skips 0 (Max), which has no slot object.
            for (byte i = 1; i <= 6; i++)
            {
                eEquipParts _eEquipPart = (eEquipParts)i;
                iExecuteAction(Layout(_eEquipPart), _eEquipPart);
            }
        }
        /// <summary>
        /// Rebuilds the property rows from the slot's worn equipment.
        /// </summary>
        void OnUpdateLayout_PropertyInfo(EquipNotch iEquipNotch)
        {
            m_scrollLayout.SetDateToElement(GetLzt_Property(iEquipNotch));
        }
        
        /// <summary>
        /// Recomputes the power of the role stored statically on RoleEquipIcon_OnSubUI and
        /// reinitializes the battle value info for it.
        /// </summary>
        void OnRoleFightPowerChangeEvent()
        {
            RoleEquipIcon_OnSubUI.Stc_ReviewRole.CheckRolePower(true);
            BattleValueFormula.Ins.InitRoleInfo(RoleEquipIcon_OnSubUI.Stc_ReviewRole, -1);
        }

        #region 裝備資訊取得
        /// <summary>
        /// Reads the worn equipment from the slot and passes it to the Equip overload.
        /// </summary>
        List<PropertyType> GetLzt_Property(EquipNotch iEquipNotch) { return GetLzt_Property(iEquipNotch.GetWearEquip()); }
        List<PropertyType> GetLzt_Property(Equip iEquipment) { return m_eqModule.GetEquipPropValues(iEquipment); }
        #endregion



        /// <summary>
        /// Also stores the role statically on RoleEquipIcon_OnSubUI, where EquipNotch's red-dot
        /// checks and the power update read it.
        /// </summary>
        public void SetReviewRole(RoleMain iReviewRole) 
        {
            m_reviewRole = iReviewRole;
            RoleEquipIcon_OnSubUI.SetReviewRole(iReviewRole);
        }
        /// <summary>
        /// When the info panel already shows this equipment, only its level and star marks are
        /// refreshed and the property list is left alone. Otherwise the icon, buttons and property
        /// rows are rebuilt, and an empty slot hides the buttons.
        /// </summary>
        public void OnSettingInfo(EquipNotch iEquipNotch) 
        {
            Equip _reviewEquip = iEquipNotch.GetWearEquip();
            if (m_reviewIcon.IsTheSameEquip(_reviewEquip))
            {
                m_reviewIcon.OnUpdateImprove();
                m_reviewIcon.OnUpdatePromote();
            }
            else
            {
                m_reviewIcon.SetEquipIcon(_reviewEquip);

                if (m_reviewIcon.IsExistEquip())
                {
                    OnDisplayBtn_ReviewInfo();
                }
                else 
                {
                    OnHideBtn_ReviewInfo();
                }
                OnUpdateLayout_PropertyInfo(iEquipNotch);
            }
        }

        //public
        public void OnUpdateEquipNotches() 
        {
            // Adds an EquipNotch to each slot on first use and reloads its worn equipment from the
            // role. GetEquipNotch depends on this having run once, since it only reads the
            // component.
            LoopEquipParts((iEquipPartGo, ieEquipParts) =>
            {
                EquipNotch _cachEquipNotch = ExtendFunction.GetorAddComponent<EquipNotch>(iEquipPartGo);
                _cachEquipNotch.SetEquipPart(ieEquipParts);
                _cachEquipNotch.SetEquipIcon(m_reviewRole.GetRoleEquip(ieEquipParts));
            });
        }
        /// <summary>
        /// Recomputes the red dot for each of the six slots.
        /// </summary>
        public void OnUpdateRedDot_AllEqNotch()
        {
            LoopEquipParts((iEquipPartGo, ieEquipParts) =>
            {
                OnUpdateRedDotBy(ieEquipParts);
            });
        }
        /// <summary>
        /// Red-dot refresh for one part. Max resolves to EquipNotch.EMPTY.
        /// </summary>
        public void OnUpdateRedDotBy(eEquipParts iTargetEqPart)
        {
            EquipNotch _targetEqNotch = GetEquipNotch(iTargetEqPart);
            _targetEqNotch.OnUpdateRedDot();
        }
        /// <summary>
        /// Full refresh after unloading equipment: rebuilds all slots, then power, then the info
        /// panel of any selected slot.
        /// </summary>
        public void OnUpdate_forEquip_UnloadAllEquips()
        {
            OnUpdateEquipNotches();
            OnRoleFightPowerChangeEvent();
            OnUpdateMajorInfoEqProperty();
        }
        /// <summary>
        /// Clears one slot and refreshes power. The info panel is redrawn only when that slot is
        /// the selected one.
        /// </summary>
        public void OnUpdateUnloadOneEquip(eEquipParts iUnloadEquipPart)
        {
            EquipNotch _eqNotch = GetEquipNotch(iUnloadEquipPart);
            _eqNotch.OnUnloadEq();
            OnRoleFightPowerChangeEvent();
            if (_eqNotch.IsReviewThisEqNotch())
            {
                OnSettingInfo(_eqNotch);
            }
        }
        /// <summary>
        /// The target slot is found from the worn equipment's own part.
        /// </summary>
        public void OnUpdateWearEq(Equip iWearEquip)
        {
            EquipNotch _eqNotchTarget = GetEquipNotch(iWearEquip.eEquipPart);
            _eqNotchTarget.OnWearEq(iWearEquip);
            OnRoleFightPowerChangeEvent();
            if (_eqNotchTarget.IsReviewThisEqNotch())
            {
                OnSettingInfo(_eqNotchTarget);
            }
        }
        /// <summary>
        /// Updates the slot's level mark and power. The info icon and rows are refreshed only when
        /// this slot is selected.
        /// </summary>
        public void OnUpdateImprove(eEquipParts ieEquipPart)
        {
            EquipNotch _equipNotch = GetEquipNotch(ieEquipPart);
            _equipNotch.OnImproveUpdate();
            OnRoleFightPowerChangeEvent();
            if (_equipNotch.IsReviewThisEqNotch())
            {
                m_reviewIcon.OnUpdateImprove();
                OnUpdateLayout_PropertyInfo(_equipNotch);
            }
        }
        /// <summary>
        /// Same as OnUpdateImprove, for star level.
        /// </summary>
        public void OnUpdatePromote(eEquipParts ieEquipPart)
        {
            EquipNotch _equipNotch = GetEquipNotch(ieEquipPart);
            _equipNotch.OnPromoteUpdate();
            OnRoleFightPowerChangeEvent();
            if (_equipNotch.IsReviewThisEqNotch())
            {
                m_reviewIcon.OnUpdatePromote();
                OnUpdateLayout_PropertyInfo(_equipNotch);
            }
        }
        public void OnDisplayMajorInfo() { m_reviewInfoGo.SetActive(true); }
        public void OnHideMajorInfo() { m_reviewInfoGo.SetActive(false); }

        //Read, 主要給予外部擷取或判斷
        public EquipNotch GetEquipNotch(eEquipParts ieEquipPart) 
        { 
            // Returns the shared EquipNotch.EMPTY for Max, so callers get a non-null object and
            // test it with IsEmptyNotch instead of a null check.
            return (ieEquipPart == eEquipParts.Max) ? EquipNotch.EMPTY : Layout(ieEquipPart).GetComponent<EquipNotch>(); 
        }
        public GameObject GetPromoteClick() { return Layout(eEquipBaseInfo.Click_Promote); }
        public GameObject GetImproveClick() { return Layout(eEquipBaseInfo.Click_Improve); }
        public GameObject GetInheritClick() { return Layout(eEquipBaseInfo.Click_Inherit); }
        public GameObject GetUnloadEquipClick() { return Layout(eEquipBaseInfo.Click_Change); }

        /// <summary>
        /// Records the part before calling the parent, so the close button can later send the same
        /// part.
        /// </summary>
        void OnClick_EquipNotch(bool iIsOnState_UILightFrame, eEquipParts ieEquipPart)
        {
            PlaySE("05_ClickToUse2");
            m_eParts_Current = ieEquipPart;
            m_clickAction(iIsOnState_UILightFrame, ieEquipPart);
        }
        /// <summary>
        /// Adds a new BtnClickEvent to each slot, so this should run once. The Weapon slot gets its
        /// own input ID, and the close button sends false with the last clicked part.
        /// </summary>
        public void SetEquipNotchClickAndOffActive(System.Action<bool, eEquipParts> iClickAction)
        {
            m_clickAction = iClickAction;
            LoopEquipParts((iEquipPartGo, ieEquipParts) =>
            {
                iEquipPartGo.AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj<eEquipParts>(ieEquipParts, OnClick_EquipNotch);
            });
            Layout(eEquipParts.Weapon).GetComponent<BtnClickEvent>().InputID = "01_03";
            Layout(eEquipBaseInfo.Click_OffActive).AddComponent<BtnClickEvent>().OnBtnClickCall = () =>
            {
                PlaySE("02_ClickBack");
                iClickAction(false, m_eParts_Current); 
            };
        }
        /// <summary>
        /// Redraws the info panel from each selected slot. Slot selection is the slot Toggle's
        /// isOn.
        /// </summary>
        public void OnUpdateMajorInfoEqProperty()
        {
            LoopEquipParts((iEquipPartGo, ieEquipParts) =>
            {
                EquipNotch _cahceEqNotch = iEquipPartGo.GetComponent<EquipNotch>();
                if (_cahceEqNotch.IsReviewThisEqNotch())
                {
                    OnSettingInfo(_cahceEqNotch);
                }
            });
        }
    }
    /// <summary>
    /// One worn-equipment slot. It holds the worn equipment, shows its icon and red dot, and
    /// reports selection through its Toggle.
    /// </summary>
    public class EquipNotch : SubUIBase
    {
        /// <summary>
        /// Shared placeholder returned for the Max part. IsEmptyNotch compares against this exact
        /// instance.
        /// </summary>
        public static EquipNotch EMPTY = new EquipNotch();

        #region 快捷取得資訊

        #endregion
        EquipModule m_equipModule;
        GameObject m_iconRoot;
        GameObject m_redPoint;
        EquipIcon m_equipIcon;
        /// <summary>
        /// The part as an int, passed to EquipModule's red-dot queries.
        /// </summary>
        int m_equipPart;

        /// <summary>
        /// Worn equipment, or null for an empty slot; it is set only through SetEquipIcon.
        /// </summary>
        Equip m_currentEquip;

        /// <summary>
        /// Children must be named "root" and "Global_RedPoint". The icon component is added to the
        /// root so SetEquipIcon can fetch it.
        /// </summary>
        private void Awake()
        {
            GameObject[] _children = GetGOs("root", "Global_RedPoint");
            m_iconRoot = _children[0];
            m_redPoint = _children[1];

            m_equipModule = Singleton<EquipModule>.Ins;
            m_iconRoot.AddComponent<RoleEquipIcon_OnSubUI>();
        }
        /// <summary>
        /// Unselects the slot by turning its Toggle off.
        /// </summary>
        void OffState() { GetToggle().isOn = false; }
        void DisplayIcon() { m_iconRoot.SetActive(true); }
        void HideIcon() { m_iconRoot.SetActive(false); }
        void OpenRedDot() { m_redPoint.SetActive(true); }
        void CloseRedDot() { m_redPoint.SetActive(false); }

        /// <summary>
        /// Asks EquipModule whether the statically stored review role's equipment in this part is
        /// worse than the best available.
        /// </summary>
        bool IsShowRedDotForThisNotch() { return m_equipModule.IsRoleNowWearEqWorseThanBestEq(RoleEquipIcon_OnSubUI.Stc_ReviewRole, m_equipPart); }
        /// <summary>
        /// Asks whether a best equipment for this part exists that the role does not wear.
        /// </summary>
        bool IsBestEqNotEquip() { return m_equipModule.IsBestEqNotEquipbyRole(RoleEquipIcon_OnSubUI.Stc_ReviewRole, m_equipPart); }
        UnityEngine.UI.Toggle GetToggle() { return base.GetComponent<UnityEngine.UI.Toggle>(); }
        /// <summary>
        /// Worn slot: red when something better exists. Empty slot: red when a best equipment is
        /// available. Otherwise the dot is off.
        /// </summary>
        void OnSettingRedDotState()
        {
            if (IsWearEquip())
            {
                if (IsShowRedDotForThisNotch())
                {
                    OpenRedDot();
                }
                else
                {
                    CloseRedDot();
                }
            }
            else if (IsBestEqNotEquip())
            {
                OpenRedDot();
            }
            else
            {
                CloseRedDot();
            }
        }
        /// <summary>
        /// Stores the icon handed back by RoleEquipIcon_OnSubUI; the level and star updates use it.
        /// </summary>
        void OnSettingEquipIcon(EquipIcon iEqIcon)
        {
            m_equipIcon = iEqIcon;
        }

        #region desin by set
        /// <summary>
        /// The part must be set before SetEquipIcon, because the red-dot queries read it.
        /// </summary>
        public void SetEquipPart(eEquipParts ieEquipPart) { m_equipPart = (int)ieEquipPart; }
        //Notch Updater
        /// <summary>
        /// 完整設定裝備icon資訊
        /// </summary>
        /// <param name="iEquip"></param>
        public void SetEquipIcon(Equip iEquip)
        {
            // Stored before the red-dot check, because IsWearEquip reads this field. A null hides
            // the icon.
            m_currentEquip = iEquip;

            OnSettingRedDotState();
            if (IsWearEquip())
            {
                DisplayIcon();
                // The EquipIcon arrives in the callback; OnPromoteUpdate and OnImproveUpdate need
                // it.
                m_iconRoot.GetComponent<RoleEquipIcon_OnSubUI>().SetEquip(iEquip, OnSettingEquipIcon);
            }
            else
            {
                HideIcon();
            }
        }
        #endregion

        #region desig by Read
        /// <summary>
        /// True when the slot holds equipment.
        /// </summary>
        public bool IsWearEquip() { return !(GetWearEquip() == null); }
        /// <summary>
        /// The Toggle's isOn is the only record of which slot is selected.
        /// </summary>
        public bool IsReviewThisEqNotch() { return GetToggle().isOn; }
        public bool IsEmptyNotch() { return this == EquipNotch.EMPTY; }
        public Equip GetWearEquip() { return m_currentEquip; }
        #endregion

        //外部功能
        public void OffSelected() { OffState(); }
        
        //Current
        public void OnPromoteUpdate() 
        {
            // Needs m_equipIcon from an earlier SetEquipIcon with non-null equipment.
            m_equipIcon.SetStars(m_currentEquip.Star);
            OnSettingRedDotState();
        }
        public void OnImproveUpdate() 
        {
            // Needs m_equipIcon from an earlier SetEquipIcon with non-null equipment.
            m_equipIcon.SetLv(GetWearEquip().equipLV);
            OnSettingRedDotState();
        }
        /// <summary>
        /// SetEquipIcon(null) hides the icon and computes the dot, then the dot is forced on
        /// whatever that check gave.
        /// </summary>
        public void OnUnloadEq() 
        {
            SetEquipIcon(null);
            OpenRedDot();
        }
        public void OnWearEq(Equip iWearEq)
        {
            SetEquipIcon(iWearEq);
        }
        public void OnUpdateRedDot()
        {
            OnSettingRedDotState();
        }
    }
    /// <summary>
    /// Large equipment icon with name and attribute icon. It remembers the level and stars last
    /// shown, so the update calls redraw only values that changed.
    /// </summary>
    public class EqIcon : SubUIBase
    {
        #region variable

        GameObject m_equipName;
        GameObject m_iconRoot;
        GameObject m_group_EqNameInfo;

        SimpleIcon m_simpleIcon;
        int m_lv;
        int m_star;
        EquipIcon m_equipIcon;

        Equip m_currentEquip;
        
        #endregion
        private void Awake()
        {
            // Children must be named in this order: name group, name text, icon root, attribute
            // icon.
            GameObject[] _children = GetGOs("equipName", "equipName_Text", "root", "IconRoot_attackType");
            m_group_EqNameInfo = _children[0];
            m_equipName = _children[1];
            m_iconRoot = _children[2];
            m_simpleIcon = _children[3].AddComponent<SimpleIcon>();

            m_iconRoot.AddComponent<RoleEquipIcon_OnSubUI>();
        }
        
        /// <summary>
        /// Shows the name group and icon; OnEmptyState hides both.
        /// </summary>
        void DisplayIcon()
        {
            m_group_EqNameInfo.SetActive(true);
            m_iconRoot.SetActive(true);
        }
        /// <summary>
        /// For equipment it records level and star, shows name and attribute icon, and builds the
        /// icon. Null shows the empty state.
        /// </summary>
        public void SetEquipIcon(Equip iEquip)
        {
            m_currentEquip = iEquip;

            if (IsExistEquip())
            {
                m_lv = m_currentEquip.equipLV;
                m_star = m_currentEquip.Star;
                DisplayIcon();

                ExtendFunction.SetText(m_equipName, iEquip.Name);
                m_simpleIcon.SetIcon(iEquip.EquipDataSetting.GetAttributeIcon());
                m_iconRoot.GetComponent<RoleEquipIcon_OnSubUI>().SetEquip(iEquip, (iEqIcon) => { m_equipIcon = iEqIcon; });
            }
            else 
            {
                OnEmptyState();
            }
        }
        /// <summary>
        /// Compares references, so a different object with the same data counts as different.
        /// </summary>
        public bool IsTheSameEquip(Equip iTargetEquip) { return IsExistEquip() && m_currentEquip == iTargetEquip; }
        public bool IsExistEquip() { return !(m_currentEquip == null); }
        public void OnEmptyState() 
        {
            m_group_EqNameInfo.SetActive(false);
            m_iconRoot.SetActive(false);
        }
        /// <summary>
        /// Redraws only on change: a cached level of 5 with the equipment now at 6 sets 6. It needs
        /// a non-null m_currentEquip and an icon from an earlier SetEquipIcon.
        /// </summary>
        public void OnUpdateImprove() 
        {
            if (m_lv != m_currentEquip.equipLV)
            {
                m_lv = m_currentEquip.equipLV;
                m_equipIcon.SetLv(m_lv);
            }
        }
        /// <summary>
        /// Same pattern for stars: a cached 2 with 3 now sets 3.
        /// </summary>
        public void OnUpdatePromote() 
        {
            if (m_star != m_currentEquip.Star)
            {
                m_star = m_currentEquip.Star;
                m_equipIcon.SetStars(m_star);
            }
        }
    }


    /// <summary>
    /// Base for item icons in lists. It caches one BagGoods, draws it when it is an Item with a
    /// positive amount, and subclasses add equipment handling.
    /// </summary>
    private class IconElement : SubUIBase
    {
        private static ItemModule m_stc_ItemModule;
        /// <summary>
        /// Fetches the ItemModule singleton once and keeps it in a static field shared by all
        /// icons.
        /// </summary>
        static ItemModule ItemModule
        {
            get
            {
                if (m_stc_ItemModule == null) { m_stc_ItemModule = Singleton<ItemModule>.Ins; }
                return m_stc_ItemModule;
            }
        }

        GameObject m_iconRoot;
        GameObject m_groupGObj;

        BagGoods m_reviewBagGood;
        ItemIcon m_itemIcon;


        /// <summary>
        /// Gets or adds the CacheItemIcon_SubUI on the icon root.
        /// </summary>
        CacheItemIcon_SubUI GetCacheItemIcon() { return this.GetorAddComponent_forIconRoot<CacheItemIcon_SubUI>(); }
        protected T GetorAddComponent_forIconRoot<T>() where T : MonoBehaviour { return ExtendFunction.GetorAddComponent<T>(m_iconRoot); }
        /// <summary>
        /// Casts the cached goods to Item, so the goods must be an Item or the cast throws.
        /// </summary>
        protected ItemData GetCacheItemData() { return ((Item)m_reviewBagGood).ItemDataSetting; }

        private void Awake()
        {
            SetInitialObj();
        }

        #region private
        /// <summary>
        /// Subclasses with their own Awake call this themselves so the group and root are cached.
        /// </summary>
        protected void SetInitialObj()
        {
            m_groupGObj = gameObject;
            m_iconRoot = GetGO("root");
        }
        #endregion
        #region 判斷
        /// <summary>
        /// Returns the cast result through the out parameter and whether the type matched.
        /// </summary>
        protected bool IsTargetType<T>(out T iOut_Obj) where T : class
        {
            iOut_Obj = this.ToTargetType<T>();
            return this.IsTargetType<T>();   
        }

        /// <summary>
        /// The is test is false for null, so an empty icon matches no type.
        /// </summary>
        bool IsTargetType<T>() { return m_reviewBagGood is T; }
        #endregion

        #region Get
        protected T ToTargetType<T>() where T : class { return m_reviewBagGood as T; }
        #endregion


        public void SetCachObj(BagGoods iReviewBagGood) { m_reviewBagGood = iReviewBagGood; }
        
        /// <summary>
        /// Builds the icon; afterwards the number is the cached amount.
        /// </summary>
        public void CreateIcon()
        {
            SetorCreateIcon(SetDefaultNum);
        }
        /// <summary>
        /// Shows the group. An Item with amount above 0 gets its icon built, and clicking it opens
        /// the material source UI with the loading view on until that UI is ready. An Item with
        /// amount 0 or less hides the group. Any other goods leave the group shown for subclasses
        /// to fill.
        /// </summary>
        protected virtual void SetorCreateIcon(System.Action iCreateOverAction)
        {
            Item _item;
            m_groupGObj.SetActive(true);

            if (this.IsTargetType<Item>(out _item))
            {
                if (_item.amount > 0)
                {
                    GetCacheItemIcon().SetItem(_item, (iItemIcon) =>
                    {
                        m_itemIcon = iItemIcon;
                        // Adds the click component only once per icon but reassigns the handler
                        // each time, so the click uses the latest cached item's ID.
                        if (!iItemIcon.GetComponent<BtnClickEvent>()) { iItemIcon.gameObject.AddComponent<BtnClickEvent>(); }
                        iItemIcon.GetComponent<BtnClickEvent>().OnBtnClickCall = () => 
                        {
                                eUIName _uiName = eUIName.Global_GetMaterial;
                                LoadingViewModule.Ins.Loading(true);
                                UIPrefabCreatorModule.Ins.CreateUI_OnStack<Global_MainUI_GetMaterial>(_uiName.ToString(), (iUIView_GetMaterial) =>
                                {
                                    LoadingViewModule.Ins.Loading(false);
                                }, _item.itemID);
                        };
                        // Runs the caller's completion only after the icon exists, since
                        // completions such as SetDefaultNum and SetPromoteNum write to m_itemIcon.
                        iCreateOverAction();
                    });
                }
                else
                {
                    OnCloseIcon();
                }
            }
        }
        /// <summary>
        /// Reads the amount of the cached Item; non-Item goods give null here and the read throws.
        /// </summary>
        public int GetItemAmount() { return this.ToTargetType<Item>().amount; }

        /// <summary>
        /// Shows the bag amount against the required amount. If the bag holds 3 and this entry
        /// needs 5, it calls SetNum_need(3, 5).
        /// </summary>
        public void SetPromoteNum()
        {
            m_itemIcon.SetNum_need(ItemModule.GetItem(this.ToTargetType<Item>().itemID).amount, GetItemAmount());
        }
        /// <summary>
        /// Skipped when no icon has been built yet.
        /// </summary>
        public void SetNum(int iBkAmout)
        {
            if (m_itemIcon) { m_itemIcon.SetNum(iBkAmout); }
        }
        /// <summary>
        /// Shows the cached amount; skipped when no icon exists.
        /// </summary>
        public void SetDefaultNum()
        {
            if (m_itemIcon) { m_itemIcon.SetNum(GetItemAmount()); }
        }
        /// <summary>
        /// Hides the whole element.
        /// </summary>
        public void OnCloseIcon() { m_groupGObj.SetActive(false); }
    }
    /// <summary>
    /// Promote requirement icon. Items show bag against needed counts, and equipment shows an
    /// equipment icon whose click asks to swap the consumed equipment.
    /// </summary>
    private class PromoteResourceIcon : IconElement
    {
        #region variable
        GameObject m_group_Eq;
        GameObject m_root_EqIcon;

        /// <summary>
        /// Makes sure the change handlers are wired only once per element, however often the icon
        /// is rebuilt.
        /// </summary>
        bool m_isSetClickEvent = false;  

        /// <summary>
        /// Shared by every instance; PromoteLayout sets it in Awake, and the latest registration
        /// replaces any earlier one.
        /// </summary>
        static System.Action<PromoteResourceIcon> m_stc_ClickEvent_Change;
        #endregion
        /// <summary>
        /// The BG child gets the change click, and SetInitialObj runs so the base fields are filled
        /// too.
        /// </summary>
        private void Awake()
        {
            m_group_Eq = GetGO("Group_Equip");
            m_root_EqIcon = GetGO("Root_Equip_Icon");

            GameObject _changeBtnGO = GetGO("BG");
            _changeBtnGO.AddComponent<BtnClickEvent>().OnBtnClickCall = OnClick_ChangeEq;

            SetInitialObj();
        }

        /// <summary>
        /// Hands this icon to the shared handler, which needs it to know which requirement slot is
        /// being swapped.
        /// </summary>
        private void OnClick_ChangeEq() 
        {
            PlaySE("01_ClickInto");
            m_stc_ClickEvent_Change(this);
        }


        CacheEquipIcon_SubUI GetCacheEqIcon() { return ExtendFunction.GetorAddComponent<CacheEquipIcon_SubUI>(m_root_EqIcon); }
        /// <summary>
        /// Hides the equipment group, then lets the base draw Item goods with a bag-against-need
        /// number. The caller's completion is used only on the equipment path.
        /// </summary>
        protected override void SetorCreateIcon(System.Action iCreateOverAction)
        {
            m_group_Eq.SetActive(false);
            base.SetorCreateIcon(() => { SetPromoteNum(); });

            Equip cachEq;
            if (this.IsTargetType<Equip>(out cachEq))
            {
                m_group_Eq.SetActive(true);
                // The equipment icon is shown only when the equipment is owned.
                m_root_EqIcon.SetActive(cachEq.IsOwned);
                if (m_root_EqIcon.activeSelf)
                {
                    GetCacheEqIcon().SetEquip(cachEq, (iEquipIcon) =>
                    {
                        if (!m_isSetClickEvent)
                        {
                            iEquipIcon.SetChangeState(true);
                            iEquipIcon.SetClickEvent_Change(OnClick_ChangeEq);
                            System.Action _clickEvent = OnClick_ChangeEq;
                            iEquipIcon.gameObject.AddComponent<BtnClickEvent>().OnBtnClickCall = _clickEvent;
                            m_isSetClickEvent = true;
                        }

                        iCreateOverAction();
                    });
                }
            }
        }

        #region public
        /// <summary>
        /// Returns null when the cached goods are not Equip.
        /// </summary>
        public Equip ToEquip() { return this.ToTargetType<Equip>(); }
        #endregion
        /// <summary>
        /// Registers the shared change handler.
        /// </summary>
        public static void SetClickEvent_Change(System.Action<PromoteResourceIcon> iClickEvent_Change) { m_stc_ClickEvent_Change = iClickEvent_Change; }
    }

    /// <summary>
    /// Preview of what the chosen breakdown equipment returns, as a looping horizontal list. Entry
    /// 0 always holds the fixed item created by OnResetBkItemCounter.
    /// </summary>
    public class BkItems_Review : SubUIBase
    {
        LoopHorizontalScrollRect m_loopScroll_SurplusItem;
        /// <summary>
        /// Merged return items. Entry 0 is kept apart from the merge and adjusted through the dust
        /// amount.
        /// </summary>
        List<Item> m_lzt_currentSurplus;

        /// <summary>
        /// Builds the loop scroll with Item_copy as the cell template. Each cell gets an
        /// IconElement before the scroll clones it.
        /// </summary>
        private void Awake()
        {
            GameObject[] _children = GetGOs("info_Text", "Mask", "Item_copy");
            ExtendFunction.SetText(_children[0], eGameText.DialogSentence.equip_d_003);
            _children[2].AddComponent<IconElement>();
            m_loopScroll_SurplusItem = _children[1].AddComponent<LoopHorizontalScrollRect>().
                InitLoopScrollRect(_children[2], OnScrollUpdate_ItemElement);

        }

        /// <summary>
        /// Fills a cell from the same index of the preview list.
        /// </summary>
        void OnScrollUpdate_ItemElement(Transform iElementTrans, int iIdx)
        {
            IconElement _cacheIconElement = iElementTrans.GetComponent<IconElement>();

            _cacheIconElement.SetCachObj(m_lzt_currentSurplus[iIdx]);
            _cacheIconElement.CreateIcon();
        }

        //Items function
        public void OnResetBkItemCounter()
        {
            // Starts over with one entry at amount 0. IconElement hides items at amount 0, so the
            // preview shows nothing until something is added.
            m_lzt_currentSurplus = new List<Item>() { new Item(200200049, 0) };
            OnSettingItemAmount();
        }
        /// <summary>
        /// safe, 需要預先確認參數。自行加總所有背包裡的相關物品數量
        /// </summary>
        /// <param name="iBreakdownEquip"></param>
        public void AddBreakdownEquip(Equip iBreakdownEquip)
        {
            // Merges each returned item by ID: a match gains the amount, and a new ID is appended
            // as the returned object itself. The dust amount then goes to entry 0. Example: [A:0]
            // plus returns B:2 and dust 5 gives [A:5, B:2]; a second identical equipment gives
            // [A:10, B:4].
            BreakdownItem _breakdownItem = Singleton<EquipModule>.Ins.GetBreakdownEqReturnItem(iBreakdownEquip);
            List<Item> _lzt_Return = _breakdownItem.Lzt_Return;
            for (int i = 0; i < _lzt_Return.Count; i++)
            {
                Item _surplusItem = _lzt_Return[i];

                Item _currentSurplusItem = m_lzt_currentSurplus.Find((iItem) => { return iItem.IsSameItemID(_surplusItem); });
                if (_currentSurplusItem != null) //已經存在目前殘餘清單的物品中
                {
                    _currentSurplusItem.AddAmount(_surplusItem);
                }
                else //目前物品不在需被List中
                {
                    m_lzt_currentSurplus.Add(_surplusItem);
                }
            }

            //add improveDust amount
            m_lzt_currentSurplus[0].AddAmount(0, _breakdownItem.ImproveDustAmout);
            OnSettingItemAmount();
        }
        /// <summary>
        /// unsafe, 需要預先確認參數。自行扣除所有背包裡的相關物品數量
        /// </summary>
        /// <param name="iBreakdownEquip"></param>
        public void RemoveBreakdownEquip(Equip iBreakdownEquip)
        {
            // Reverses AddBreakdownEquip for an equipment that was added before. Each return item
            // with a positive amount must already be in the list, or Find gives null and the
            // amount read throws. An entry holding more than the return decreases; otherwise it is
            // removed. Example: [A:10, B:4] minus B:2 and dust 5 gives [A:5, B:2]; again gives
            // [A:0] with B removed, since 2 is not more than 2.
            BreakdownItem _breakdownItem = Singleton<EquipModule>.Ins.GetBreakdownEqReturnItem(iBreakdownEquip);
            List<Item> _lzt_Return = _breakdownItem.Lzt_Return;
            for (int i = 0; i < _lzt_Return.Count; i++)
            {
                Item _item_TargetSurplus = _lzt_Return[i];

                if (_item_TargetSurplus.amount > 0) //如果物品需要加總
                {
                    Item _item_FromBagIncludeReturn = m_lzt_currentSurplus.Find((iItem) => { return iItem.IsSameItemID(_item_TargetSurplus); });
                    int _bagInBagReturnItemAmount = _item_FromBagIncludeReturn.amount;
                    if (_bagInBagReturnItemAmount > _item_TargetSurplus.amount)
                    {
                        _item_FromBagIncludeReturn.DecreaseAmount(_item_TargetSurplus);
                    }
                    else 
                    {
                        m_lzt_currentSurplus.Remove(_item_FromBagIncludeReturn);
                    }
                }
            }
            //add improveDust amount
            m_lzt_currentSurplus[0].AddAmount(0, (-1) * _breakdownItem.ImproveDustAmout);
            OnSettingItemAmount();
        }

        /// <summary>
        /// Sets the count before RefillCells, so the scroll rebuilds cells for the new list length.
        /// </summary>
        void OnSettingItemAmount()
        {
            m_loopScroll_SurplusItem.totalCount = m_lzt_currentSurplus.Count;
            m_loopScroll_SurplusItem.RefillCells();
        }
    }
    /// <summary>
    /// Five fixed icons showing bag amounts of one fixed item and four fragment items from
    /// RPS_Const.
    /// </summary>
    public class BkItems_InBag : SubUIBase
    {
        /// <summary>
        /// Icon that also writes its amount to a num_Text child.
        /// </summary>
        private class ItemIconClz_withText : IconElement
        {
            GameObject m_txt_Amount;

            private void Awake()
            {
                SetInitialObj();
                // Calls SetInitialObj itself, then finds the amount text anywhere under this
                // transform by name.
                m_txt_Amount = ExtendFunction.Find_Enhance(transform, "num_Text").gameObject;
            }

            /// <summary>
            /// Writes the cached Item's amount; the cached goods must be an Item.
            /// </summary>
            public void UpdateItemNumTxt()
            {
                ExtendFunction.SetText(m_txt_Amount, GetItemAmount().ToString());
            }
            /// <summary>
            /// Draws a plain icon from the item's data instead of a full item icon.
            /// </summary>
            public void CreateSimpleIcon()
            {
                SimpleIcon _simpleIcont = GetorAddComponent_forIconRoot<SimpleIcon>();
                _simpleIcont.SetIcon(GetCacheItemData().uiAssetID);
            }
        }

        #region ItemIds
        ItemIconClz_withText m_improveDust;
        ItemIconClz_withText m_phyFrgmt;
        ItemIconClz_withText m_magFrgmt;
        ItemIconClz_withText m_rareFrgmt;
        ItemIconClz_withText m_ultFrgmt;
        #endregion


        ItemModule ItemModule { get { return Singleton<ItemModule>.Ins; } }
        /// <summary>
        /// Children Item1 to Item5 map in order to the five fields, and each icon is filled at
        /// once.
        /// </summary>
        private void Awake()
        {
            GameObject[] _children = GetGOs("Item1", "Item2", "Item3", "Item4", "Item5");
            m_improveDust = _children[0].AddComponent<ItemIconClz_withText>();
            m_phyFrgmt = _children[1].AddComponent<ItemIconClz_withText>();
            m_magFrgmt = _children[2].AddComponent<ItemIconClz_withText>();
            m_rareFrgmt = _children[3].AddComponent<ItemIconClz_withText>();
            m_ultFrgmt = _children[4].AddComponent<ItemIconClz_withText>();
            CreateReviewItem();
        }
        /// <summary>
        /// The first icon uses the same fixed ID as GetItem_ImproveDust; the other four use
        /// fragment IDs from RPS_Const.
        /// </summary>
        void CreateReviewItem()
        {
            OnSettingItemIconClz(m_improveDust, 200200049);
            OnSettingItemIconClz(m_phyFrgmt, RPS_Const.PhyFrgmtItemID);
            OnSettingItemIconClz(m_magFrgmt, RPS_Const.MagFrgmtItemID);
            OnSettingItemIconClz(m_rareFrgmt, RPS_Const.RareFrgmtItemID);
            OnSettingItemIconClz(m_ultFrgmt, RPS_Const.UltFrgmtItemID);
        }
        /// <summary>
        /// Caches the bag Item, then draws the icon and the count.
        /// </summary>
        void OnSettingItemIconClz(ItemIconClz_withText iItemIconClz, int iFrgmtItemID)
        {
            iItemIconClz.SetCachObj(ItemModule.GetItem(iFrgmtItemID));
            iItemIconClz.CreateSimpleIcon();
            iItemIconClz.UpdateItemNumTxt();
        }
        /// <summary>
        /// Refreshes the five counts after a breakdown, in the same order as CreateReviewItem.
        /// </summary>
        public void UpdateBkItemAmount()
        {
            UpdateItemAmount(m_improveDust, 200200049);
            UpdateItemAmount(m_phyFrgmt, RPS_Const.PhyFrgmtItemID);
            UpdateItemAmount(m_magFrgmt, RPS_Const.MagFrgmtItemID);
            UpdateItemAmount(m_rareFrgmt, RPS_Const.RareFrgmtItemID);
            UpdateItemAmount(m_ultFrgmt, RPS_Const.UltFrgmtItemID);
        }
        /// <summary>
        /// Fetches the item again only when the cached amount is 0 or less; otherwise it re-reads
        /// the amount of the object cached earlier.
        /// </summary>
        void UpdateItemAmount(ItemIconClz_withText iItemIconClz, int iItemId)
        {
            if (iItemIconClz.GetItemAmount() <= 0)
            {
                iItemIconClz.SetCachObj(ItemModule.GetItem(iItemId));
            }
            iItemIconClz.UpdateItemNumTxt();
        }
    }
    /// <summary>
    /// One property row in the slot info scroll.
    /// </summary>
    public class PropertyElement : SubUIBase
    {
        GameObject m_propertyName;
        GameObject m_propertyValue;

        /// <summary>
        /// Must be set with SetProperty before OnSettingLayout.
        /// </summary>
        PropertyType m_property;
        private void Awake()
        {
            GameObject[] _children = GetGOs("SmallB_content_Text", "SmallB_content_Text1");
            m_propertyName = _children[0];
            m_propertyValue = _children[1];
        }
        public void SetProperty(PropertyType iProperty) { m_property = iProperty; }
        public void OnSettingLayout()
        {
            gameObject.SetActive(true);
            ExtendFunction.SetText(m_propertyName, m_property.Name);
            // Percentage values use the percent format and others the plain format, both filled
            // with the value.
            ExtendFunction.SetText(m_propertyValue, m_property.IsPercentage ? eGameText.UIPhrase.Global.percent : eGameText.UIPhrase.Global.mid_text, m_property.Value);
        }
    }
    /// <summary>
    /// Cell of the main equipment scroll. Its selected and checked flags live on the Equip object,
    /// so they survive cell recycling, and the click goes through a static action shared by every
    /// cell.
    /// </summary>
    public class EquipElement : SubUIBase
    {
        #region variable
        /// <summary>
        /// Icon builder on the "root" child; it supplies m_equipIcon through its callback.
        /// </summary>
        RoleEquipIcon_OnSubUI m_equipCacheIcon;
        /// <summary>
        /// Data index of this cell in the parent's list, reported through Idx.
        /// </summary>
        int m_scrollIdx;
        Equip m_cacheEquip;
        EquipIcon m_equipIcon;

        /// <summary>
        /// Data index of the previous click, shared by every cell. The parent uses it to clear the
        /// old highlight.
        /// </summary>
        static int m_stc_lastClickIdx;
        static System.Action<EquipElement> m_stc_EquipIconClickAction;

        /// <summary>
        /// Static switch set by the parent: false on the breakdown page, true otherwise. When
        /// false, the better and fate marks are hidden and selection does not overwrite IsChosen.
        /// </summary>
        public static bool IsShowEquipRiseUp = false;
        #endregion
        private void Awake()
        {
            m_equipCacheIcon = GetGO("root").AddComponent<RoleEquipIcon_OnSubUI>();
        }

        /// <summary>
        /// The argument is not used; the three marks are redrawn from the equipment's own flags.
        /// </summary>
        void UpdateState(bool iIsSelected)
        {
            OnUpdateIconCheckState();
            OnUpdateIconSelectedState();
            OnUpdateIconWearState();
        }
        /// <summary>
        /// These read m_cacheEquip through the Equip property, so they need SetTeachEquipIcon to
        /// have run.
        /// </summary>
        bool IsEquip() { return Equip.IsEquipped; }
        bool IsSelected() { return Equip.beSelected; }
        bool IsChosen() { return Equip.IsChosen; }

        #region OnUpdate System State
        void OnUpdateIconWearState() { m_equipIcon.Set_OnEquipStatus(IsEquip()); }
        void OnUpdateIconSelectedState() { m_equipIcon.SetSelectStatus(IsSelected()); }
        void OnUpdateIconCheckState() { m_equipIcon.SetCheckStatus(IsChosen()); }
        bool IsBetterEqThanNowRoleWear() { return m_equipCacheIcon.IsBetterEqThanNowRoleWear(); }
        #endregion
        #region 外部資訊
        /// <summary>
        /// Rebinds equipment while keeping the current index and selection.
        /// </summary>
        public void SetEquipIcon(Equip iEquip) { SetTeachEquipIcon(m_scrollIdx, iEquip, "-1", IsSelected()); }
        public void SetEquipIcon(int iScrollIdx, Equip iEquip, bool iIsSelected) { SetTeachEquipIcon(iScrollIdx, iEquip, "-1", iIsSelected); }
        /// <summary>
        /// Writes the selection flag onto the Equip itself. Outside breakdown, IsChosen also
        /// follows it, so the check mark tracks selection; on the breakdown page IsChosen keeps
        /// marking equipment picked for breakdown.
        /// </summary>
        public void SetTeachEquipIcon(int iScrollIdx, Equip iEquip, string iTeachID, bool iIsSelected)
        {
            m_scrollIdx = iScrollIdx;
            m_cacheEquip = iEquip;
            m_cacheEquip.beSelected = iIsSelected;
            if (IsShowEquipRiseUp)
            {
                m_cacheEquip.IsChosen = iIsSelected;
            }
            
               m_equipCacheIcon.SetEquip(iEquip, (iEquipIcon) =>
                    {
                        m_equipIcon = iEquipIcon;
                        if (!IsShowEquipRiseUp)
                        {
                            iEquipIcon.Set_UpStatus(false);
                            iEquipIcon.Set_FateStatus(false);
                        }
                        // Adds the click component once per icon object. Later rebinds reuse it
                        // and only change its input ID, so the same icon can follow a different
                        // teaching equipment.
                        BtnClickEvent _btnClickEvent = iEquipIcon.GetComponent<BtnClickEvent>();
                        if (!_btnClickEvent)
                        {
                            _btnClickEvent = iEquipIcon.gameObject.AddComponent<BtnClickEvent>();
                            // The lambda captures this cell, so the shared action receives the
                            // cell whose Idx and Equip are current at click time.
                            _btnClickEvent.OnBtnClickCall = () => { m_stc_EquipIconClickAction(this); };
                        }
                        _btnClickEvent.InputID = iTeachID;
                        UpdateState(iIsSelected);
                    });
        }
        /// <summary>
        /// Data index, not the cell's position among children.
        /// </summary>
        public int Idx { get { return m_scrollIdx; } }
        public Equip Equip { get { return m_cacheEquip; } }

        //On and off state
        /// <summary>
        /// safe
        /// </summary>
        public void OnSelectState()
        {
            // Sets the flag and redraws only the selection mark.
            Equip.beSelected = true;
            OnUpdateIconSelectedState();
        }
        /// <summary>
        /// unsafe
        /// </summary>
        public void OffSelectState()
        {
            // Clears the flag and redraws only the selection mark.
            Equip.beSelected = false;
            OnUpdateIconSelectedState();
        }
        /// <summary>
        /// safe
        /// </summary>
        public void OnCheckState()
        {
            // Sets the chosen flag and redraws the check mark.
            Equip.IsChosen = true;
            OnUpdateIconCheckState();
        }
        /// <summary>
        /// unsafe
        /// </summary>
        public void OffCheckState()
        {
            // Clears the chosen flag and redraws the check mark.
            Equip.IsChosen = false;
            OnUpdateIconCheckState();
        }
        public void OnSelectAndCheckState() 
        {
            OnSelectState();
            OnCheckState();
        }
        public void OffSelectAndCheckState() 
        {
            OffSelectState();
            OffCheckState();
        }

        //update
        public void OnImproveUpdate() { m_equipIcon.SetLv(this.Equip.equipLV); }
        public void OnPromoteUpdate() { m_equipIcon.SetStars(this.Equip.Star); }
        /// <summary>
        /// Redraws the better mark from the role's current worn equipment; the parent calls it on
        /// every visible cell after an improve or promote.
        /// </summary>
        public void OnRefreshBetterEqState() { m_equipIcon.Set_UpStatus(IsBetterEqThanNowRoleWear()); }

        //set event
        public static void SetEquipIconClickAction(System.Action<int, EquipElement> iEquipIconClickAction)
        {
            // Resets the previous index, so the first click after registration reports -1.
            m_stc_lastClickIdx = -1;
            // Passes the previous index before recording the new one. Clicking index 3 first gives
            // (-1, cell 3); clicking index 7 next gives (3, cell 7) and stores 7.
            m_stc_EquipIconClickAction = (iElement) =>
            { 
                iEquipIconClickAction(m_stc_lastClickIdx, iElement);
                m_stc_lastClickIdx = iElement.Idx;
            };
        }
        #endregion
    }


    /// <summary>
    /// Row of the compare list: either a numeric property row or a double-height passive skill row.
    /// </summary>
    public class ComparePropertyElement : SubUIBase
    {
        /// <summary>
        /// 欄位高度。當此欄位抓取到欄位高度時，請做為初始化設定，之後不再進行設置。
        /// </summary>
        static float m_stc_DefaulfHeight;

        /// <summary>
        /// Property name text; blank on a skill row.
        /// </summary>
        GameObject m_propertyName;
        GameObject m_currentValue;
        GameObject m_newValue;
        GameObject m_differValue;

        GameObject m_txt_currentSkill;
        GameObject m_txt_newSkill;
        GameObject m_txt_currentSkill_Empty;
        GameObject m_txt_newSkill_Empty;

        /// <summary>
        /// Layout component whose preferredHeight decides normal or double row height.
        /// </summary>
        LayoutElement m_layout; 
        private void Awake()
        {
            // The eight children must exist with these names; their order matches the field
            // assignments below.
            GameObject[] _children = GetGOs("SmallB_content_Text", "SmallB_content_Text1", "SmallB_content_Text1 (1)", "SmallB_content_Text1 (2)",
                "Txt_skill_current", "Txt_skill_new", "Txt_skill_current_Empty", "Txt_skill_new_Empty");
            m_propertyName = _children[0];
            m_currentValue = _children[1];
            m_newValue = _children[2];
            m_differValue = _children[3];

            m_txt_currentSkill = _children[4];
            m_txt_newSkill = _children[5];
            m_txt_currentSkill_Empty = _children[6];
            m_txt_newSkill_Empty = _children[7];

            m_layout = GetComponent<LayoutElement>();
        }

        /// <summary>
        /// Empty-skill texts are set once; SetPropertyCompare only toggles them.
        /// </summary>
        private void Start()
        {
            ExtendFunction.SetText(m_txt_currentSkill_Empty, eGameText.UIPhrase.CharacterGrowth.none_attach_skill);
            ExtendFunction.SetText(m_txt_newSkill_Empty, eGameText.UIPhrase.CharacterGrowth.none_attach_skill);
        }

        //public
        public void SetPropertyCompare(PropertyCompare iPropertyCompare) 
        {
            // Skill rows blank the numbers, show a description or the empty text on each side, and
            // take twice the default height: a default of 40 gives 80. Other rows fill name, now,
            // new and difference and hide all skill texts.
            gameObject.SetActive(true);
            if (iPropertyCompare.IsPassiveSkill())
            {
                ExtendFunction.SetText(m_propertyName, string.Empty);
                ExtendFunction.SetText(m_currentValue, string.Empty);
                ExtendFunction.SetText(m_newValue, string.Empty);
                ExtendFunction.SetText(m_differValue, string.Empty);

                // A null or empty description shows the empty text in place of the skill text.
                m_txt_currentSkill_Empty.SetActive(string.IsNullOrEmpty(iPropertyCompare.CurrentSkillDes));
                m_txt_currentSkill.SetActive(!m_txt_currentSkill_Empty.activeSelf);

                if (m_txt_currentSkill.activeSelf)
                {
                    ExtendFunction.SetText(m_txt_currentSkill, iPropertyCompare.CurrentSkillDes);
                }

                m_txt_newSkill_Empty.SetActive(string.IsNullOrEmpty(iPropertyCompare.NewSkillDes));
                m_txt_newSkill.SetActive(!m_txt_newSkill_Empty.activeSelf);

                if (m_txt_newSkill.activeSelf)
                {
                    ExtendFunction.SetText(m_txt_newSkill, iPropertyCompare.NewSkillDes);
                }
                m_layout.preferredHeight = 2 * m_stc_DefaulfHeight;
            }
            else
            {
                ExtendFunction.SetText(m_propertyName, iPropertyCompare.Name);
                ExtendFunction.SetText(m_currentValue, iPropertyCompare.NowValue);
                ExtendFunction.SetText(m_newValue, iPropertyCompare.NewValue);
                ExtendFunction.SetText(m_differValue, iPropertyCompare.DiffValue);

                m_txt_currentSkill.SetActive(false);
                m_txt_newSkill.SetActive(false);

                m_txt_currentSkill_Empty.SetActive(false);
                m_txt_newSkill_Empty.SetActive(false);
                m_layout.preferredHeight = m_stc_DefaulfHeight;
            }
        }

        /// <summary>
        /// Reads preferredHeight from the template once, during the parent's Awake, before any row
        /// is drawn. The value is static, so every row shares it.
        /// </summary>
        public static void SetDefaulHeight(ComparePropertyElement iElement)
        {
            m_stc_DefaulfHeight = iElement.GetComponent<LayoutElement>().preferredHeight;
        }
    }
    /// <summary>
    /// Promote requirement list. It draws what the promote needs and lets the user replace consumed
    /// equipment through the choose view.
    /// </summary>
    public class PromoteLayout : SubUIBase
    {
        #region variable
        EquipModule m_equipModule;
        /// <summary>
        /// Fills the scroll with one PromoteResourceIcon per requirement.
        /// </summary>
        LayoutElmtCtrler<BagGoods> m_layoutCtrler;
        /// <summary>
        /// Consumed equipment that the user is about to replace.
        /// </summary>
        Equip m_consumeEq;

        /// <summary>
        /// Requirement icon last clicked for a swap; OnClickEvent_ChangeConsumeEq rewrites it.
        /// </summary>
        PromoteResourceIcon m_resourceIcon;
        /// <summary>
        /// Lzt_Request holds everything shown, in display order; Lzt_ConsumeEq holds the equipment
        /// that will be consumed.
        /// </summary>
        PromoteItem m_promoteReq;
        /// <summary>
        /// Equipment being promoted; it is always excluded from the swap choices.
        /// </summary>
        Equip m_wannaPromoteEq;

        /// <summary>
        /// Opens the choose view with the candidate equipment.
        /// </summary>
        System.Action<List<Equip>> m_clickEvent_OnOpenChooseView;
        #endregion
        /// <summary>
        /// The template is hidden and given a PromoteResourceIcon before cloning. This also
        /// registers the shared change handler.
        /// </summary>
        private void Awake()
        {
            GameObject[] _children = GetGOs("Item_copy", "content");
            m_layoutCtrler = new LayoutElmtCtrler<BagGoods>(GetComponent<ScrollRect>(), _children[0], OnScrollElement_IconObj);
            _children[0].SetActive(false);
            _children[0].AddComponent<PromoteResourceIcon>();

            m_equipModule = Singleton<EquipModule>.Ins;
            PromoteResourceIcon.SetClickEvent_Change(OnClickEvent_Change);
        }

        /// <summary>
        /// Each clone is activated here, since the template it came from was hidden.
        /// </summary>
        private void OnScrollElement_IconObj(GameObject iElementGO, BagGoods iPromoteNeedObj)
        {
            iElementGO.SetActive(true);

            PromoteResourceIcon _cachePromoteIcon = iElementGO.GetComponent<PromoteResourceIcon>();
            _cachePromoteIcon.SetCachObj(iPromoteNeedObj);
            _cachePromoteIcon.CreateIcon();
        }

        /// <summary>
        /// Builds the swap candidates: excludes the promoted equipment and every other consumed
        /// one, keeps the clicked one, and marks it selected so the chooser shows it checked.
        /// Promoting A with B and C consumed and clicking C excludes A and B.
        /// </summary>
        private void OnClickEvent_Change(PromoteResourceIcon iResourceIcon) 
        {
            m_resourceIcon = iResourceIcon;
            List<Equip> _lzt_ExceptChosenEquip = new List<Equip>() { m_wannaPromoteEq };
            m_consumeEq = iResourceIcon.ToEquip();
            foreach (Equip _consumeEq in m_promoteReq.Lzt_ConsumeEq)
            {
                if (_consumeEq != m_consumeEq)
                {
                    _lzt_ExceptChosenEquip.Add(_consumeEq);
                }
            }
            List<Equip> _lzt_ChooseEq = m_equipModule.GetEquips_SameGroup_WithOut(m_wannaPromoteEq.EquipDataSetting, _lzt_ExceptChosenEquip);

            m_consumeEq.beSelected = true;
            if (m_clickEvent_OnOpenChooseView != null)
            {
                m_clickEvent_OnOpenChooseView(_lzt_ChooseEq);
            }
        }
        #region public
        /// <summary>
        /// Fetches the requirements for this equipment and redraws the list.
        /// </summary>
        public void SetPromoteEquip(Equip iPromoteEquip)
        {
            m_wannaPromoteEq = iPromoteEquip;
            m_promoteReq = m_equipModule.GetPromoteReqItem(iPromoteEquip);
            m_layoutCtrler.SetDateToElement(m_promoteReq.Lzt_Request);
        }
        public void SetClickEvent_IconChange(System.Action<List<Equip>> iClickEvent_OnOpenChooseView)
        {
            m_clickEvent_OnOpenChooseView = iClickEvent_OnOpenChooseView;
        }
        /// <summary>
        /// Uses the icon's sibling index as the position in Lzt_Request, so the scroll children
        /// must follow the request order. Then it swaps the equipment in the consume list and
        /// redraws that icon. Nothing happens before an icon has been clicked.
        /// </summary>
        public void OnClickEvent_ChangeConsumeEq(Equip iConsumeEq)
        {
            if (m_resourceIcon)
            {
                m_promoteReq.Lzt_Request[m_resourceIcon.transform.GetSiblingIndex()] = iConsumeEq;
                m_promoteReq.Lzt_ConsumeEq.Remove(m_consumeEq);
                m_promoteReq.Lzt_ConsumeEq.Add(iConsumeEq);
                m_resourceIcon.SetCachObj(iConsumeEq);
                m_resourceIcon.CreateIcon();
            }
        }
        /// <summary>
        /// Handed to the network request and to the confirmation check.
        /// </summary>
        public List<Equip> GetLzt_ConsumeEq() { return m_promoteReq.Lzt_ConsumeEq; }
        #endregion
    }
    /// <summary>
    /// Five fixed icons for inherit leftovers: one for the fixed item and four for other items.
    /// </summary>
    public class InheritSurplusItems : SubUIBase
    {
        #region variable
        IconElement m_improveDust;

        List<IconElement> m_lzt_Surplus;
        #endregion

        private void Awake()
        {
            GameObject[] _children = GetGOs("Item1", "Item2", "Item3", "Item4", "Item5");
            m_improveDust = _children[0].AddComponent<IconElement>();
            // Four slots; surplus items beyond four are not shown.
            m_lzt_Surplus = new List<IconElement>(4) 
            { 
                _children[1].AddComponent<IconElement>(), 
                _children[2].AddComponent<IconElement>(), 
                _children[3].AddComponent<IconElement>(), 
                _children[4].AddComponent<IconElement>(), 
            };
        }

        //公開
        public void SetInheritData(InheritItemAmout iSurplusItem)
        {
            // The first slot takes the same fixed item ID as GetItem_ImproveDust, with the dust
            // amount from the inherit data.
            SetItemUI(m_improveDust, 200200049, iSurplusItem.ImproveDustAmout);
            
            List<Item> _lzt_SurplusItem = iSurplusItem.Lzt_SurplusItem;
            // Fills slots in order and closes unused ones: two surplus items fill slots 0 and 1
            // and close 2 and 3.
            for (int i = 0; i < m_lzt_Surplus.Count; i++)
            {
                IconElement _cachIconElement = m_lzt_Surplus[i];
                if (i < _lzt_SurplusItem.Count)
                {
                    SetItemUI(
                        _cachIconElement,
                        _lzt_SurplusItem[i].itemID,
                        _lzt_SurplusItem[i].amount);
                }
                else
                {
                    _cachIconElement.OnCloseIcon();
                }
            }
        }

        /// <summary>
        /// Wraps the ID and amount in a new Item, so an amount of 0 hides the icon through
        /// IconElement.
        /// </summary>
        void SetItemUI(IconElement iIconElement, int iItemId, int iSurplusAmount)
        {
            iIconElement.SetCachObj(new Item(iItemId, iSurplusAmount));
            iIconElement.CreateIcon();
        }
    }
    /// <summary>
    /// Inherit result row. It shows the new value and the gain, not the current value.
    /// </summary>
    public class InheritPropertElement : SubUIBase
    {
        GameObject m_propertyName;
        GameObject m_nowPropertyValue;
        GameObject m_gainValue;
        private void Awake()
        {
            GameObject[] _children = GetGOs("SmallB_content_Text", "SmallB_content_Text1", "SmallB_content_Text1 (2)");
            m_propertyName = _children[0];
            m_nowPropertyValue = _children[1];
            m_gainValue = _children[2];
        }

        /// <summary>
        /// Activates the row and fills its name, new value and difference.
        /// </summary>
        public void SetCompareProperty(PropertyCompare iPropertyCompare) 
        {
            gameObject.SetActive(true);
            ExtendFunction.SetText(m_propertyName, iPropertyCompare.Name);
            ExtendFunction.SetText(m_nowPropertyValue, iPropertyCompare.NewValue);
            ExtendFunction.SetText(m_gainValue, iPropertyCompare.DiffValue);
        }
    }

    /// <summary>
    /// Picker for a replacement consumed equipment. It lists candidates in a loop scroll and hands
    /// the picked one back to PromoteLayout.
    /// </summary>
    public class ChoosePromoteEquipLayout : SubUIBase
    {
        private class EqElement : SubUIBase
        {
            /// <summary>
            /// Shared by every cell and set in the outer Awake.
            /// </summary>
            static System.Action<Equip> m_stc_ClickEvent;

            #region variable
            /// <summary>
            /// Icon builder on the "Item_Icon_Root" child.
            /// </summary>
            CacheEquipIcon_SubUI m_cacheEqIcon;

            Equip m_equip;
            #endregion

            private void Awake()
            {
                m_cacheEqIcon = GetGO("Item_Icon_Root").AddComponent<CacheEquipIcon_SubUI>();
            }

            /// <summary>
            /// Worn equipment cannot be picked and only gets a hint; other equipment goes to the
            /// shared handler.
            /// </summary>
            void OnClick_EqIcon()
            {
                PlaySE("04_ClickToUse1");
                if (!m_equip.IsEquipped)
                {
                    m_stc_ClickEvent(m_equip);
                }
                else
                {
                    HintViewMessge(eGameText.UIPhrase.CharacterGrowth.tip_cant_chosse_equipped);
                }
            }
            #region public
            /// <summary>
            /// The check mark follows beSelected, which PromoteLayout set on the equipment being
            /// replaced. Worn equipment gets the equipped mark, and the click is wired once per
            /// icon.
            /// </summary>
            public void SetIcon(Equip iEquip)
            {
                m_equip = iEquip;
                m_cacheEqIcon.SetEquip(iEquip, (iEqIcon) =>
                {
                    m_cacheEqIcon.SetCheckState(iEquip.beSelected);

                    if (m_equip.IsEquipped) { iEqIcon.Set_OnEquipStatus(true); }
                    if (!iEqIcon.GetComponent<BtnClickEvent>()) { iEqIcon.gameObject.AddComponent<BtnClickEvent>().OnBtnClickCall = OnClick_EqIcon; }
                });
            }
            public static void SetClickEvent(System.Action<Equip> iAction_ClickEvent) { m_stc_ClickEvent = iAction_ClickEvent; }
            #endregion
        }
        #region variable
        /// <summary>
        /// Vertical loop scroll over m_lzt_ChooseEq.
        /// </summary>
        LoopVerticalScrollRect m_loopScroll_ChooseEq;
        System.Action<Equip> m_action_ClickEvent;

        List<Equip> m_lzt_ChooseEq;
        #endregion

        /// <summary>
        /// Builds the scroll from the template, hides and prepares the template, and registers the
        /// cell click.
        /// </summary>
        private void Awake()
        {
            GameObject[] _children = GetGOs("mask", "Item_copy", "Tilte_Text", "Btn_back");
            m_loopScroll_ChooseEq = _children[0].AddComponent<LoopVerticalScrollRect>().InitLoopScrollRect(_children[1], OnScrollUpdate_EqElement);
            _children[1].SetActive(false);
            _children[1].AddComponent<EqElement>();

            ExtendFunction.SetText(_children[2], eGameText.UIPhrase.CharacterGrowth.title_plz_choose_eq);
            _children[3].AddComponent<BtnClickEvent>().OnBtnClickCall = OnClick_Back;

            EqElement.SetClickEvent(OnClickEvent_OnChangePromoteNeedEq);
        }
        /// <summary>
        /// Cell callback that binds the candidate at the same index.
        /// </summary>
        void OnScrollUpdate_EqElement(Transform iElementTrans, int iIdx)
        {
            iElementTrans.GetComponent<EqElement>().SetIcon(m_lzt_ChooseEq[iIdx]);
        }

        #region OnClick Event
        void OnClick_Back()
        {
            PlaySE("02_ClickBack");
            gameObject.SetActive(false);
        }
        /// <summary>
        /// Hides the picker before calling back, so the redraw in PromoteLayout happens with the
        /// picker closed.
        /// </summary>
        void OnClickEvent_OnChangePromoteNeedEq(Equip iNeedToConsumeEq)
        {
            gameObject.SetActive(false);
            m_action_ClickEvent(iNeedToConsumeEq);
        }
        #endregion
        /// <summary>
        /// Sets the count before RefillCells, so the scroll matches the new list.
        /// </summary>
        void SetLzt_ChooseEquip(List<Equip> iLzt_ChooseEq)
        {
            m_lzt_ChooseEq = iLzt_ChooseEq;
            m_loopScroll_ChooseEq.totalCount = m_lzt_ChooseEq.Count;
            m_loopScroll_ChooseEq.RefillCells();
        }

        #region public
        /// <summary>
        /// Opens the picker and fills it.
        /// </summary>
        public void OnSettingLayout(List<Equip> iLzt_ChooseEq)
        {
            gameObject.SetActive(true);
            SetLzt_ChooseEquip(iLzt_ChooseEq);
        }
        /// <summary>
        /// The parent links this to PromoteLayout.OnClickEvent_ChangeConsumeEq in Awake.
        /// </summary>
        public void SetClickEvent_OnChangePromoteNeedEq(System.Action<Equip> iAction_ClickEvent) { m_action_ClickEvent = iAction_ClickEvent; }
        #endregion
    }
    #endregion
    //-----------------------------------------------
    #region 變數
    #region Layout緩存陣列
    GameObject[] m_layout_MainGo;
    /// <summary>
    /// Each array below holds the children of one sub-page, found under that page's object in
    /// m_layout_MainGo.
    /// </summary>
    GameObject[] m_layout_Breakdown;
    GameObject[] m_layout_PromoteEquipPage;
    GameObject[] m_layout_Improve;
    GameObject[] m_layout_Compare;
    GameObject[] m_layout_Inherit;
    /// <summary>
    /// Indices into m_layout_MainGo, in the same order as the names in Awake.
    /// </summary>
    private enum eEquipPage
    {
        Equip_content_Scroll = 0,
        EquipNumTotal,
        Equip_ToggleText,
        Equip_HeroRig,
        MainInfo,

        Promote,
        Breakdown,
        Improve,

        Click_Pickup,
        Click_IntoBreakdown,
        Click_UnloadEquips,
        Click_AutoEquip,

        EquipElement,

        Compare,
        Inherit,

        Txt_EquipType,

        View_OneKeyToBest,
        View_Filter,
        View_BreakdownFilter,

        Txt_Tip_NotOwnEquip,
    }
    /// <summary>
    /// Indices into m_layout_PromoteEquipPage.
    /// </summary>
    private enum ePromote
    {
        CloseBtn = 0,
        Click_Promote,
        Click_Promote_Off,

        TitleText,

        FirstToChooseEquip,
        Icon_PromoteEquip,
        Root_PromoteItems,

        Txt_PropertyName,
        Txt_PropertyValue,
        Arrow,
        Txt_PropertyValue_Promote,

        Star_Current,
        Star_Promote,
        Txt_PromoteCost,
        Anima_PromoteEq,
        UI_Tip_MaxRoleStar,
        Txt_Tip_MaxStar,

        Txt_PassiveSkill_Des,
        View_ChoosePromoteNeedEq,
    }
    /// <summary>
    /// Indices into m_layout_Breakdown.
    /// </summary>
    private enum eBreakdown
    {
        TitleText = 0,
        Click_Breakdown,
        UI_OffState_Breakdown,
        BreakdownBtnText,
        Click_Back,
        Root_BkItem,
        Root_BkItemInBag,
        Txt_HaveBeenChosen,
        Txt_CurrentChoose,
        Txt_MaxBreakdownCount,
        Stonebottom_EquipImg,
        Group_SurplusItme,
        tip2_Text,
        Click_Breakdown_Batch,
        UI_OffState_Breakdown_Batch,
    }
    /// <summary>
    /// Indices into m_layout_Improve.
    /// </summary>
    private enum eImprove
    {
        Icon_ImproveEquip = 0,
        Click_Improve,
        Txt_ImproveDustAmountInBag,
        Click_Improve_oneKey,
        ReturnBtn,
        Txt_title,
        Icon_ImproveDust,
        Txt_ImproveEq,
        Txt_PropertyName,
        Txt_PropertyValue,
        Arrow,
        Txt_PropertyValue_Promote,
        Txt_CurrentLv,
        Txt_ImproveLv,
        Txt_ImproveCost,
        UI_OffImprove,
        UI_OffImprove_OneKey,
        Anima_ImproveEq,
        Txt_OneKeyImprove,
        UI_Tip_MaxLv,
        Txt_Tip_MaxLv,
        Group_ImproveDust,
        Txt_PassiveSkill_Des,
    }
    /// <summary>
    /// Indices into m_layout_Compare. The two Group values each hold a copy of the action buttons,
    /// one for the worn equipment and one for the compared equipment.
    /// </summary>
    private enum eCompare
    {
        Return = 0,
        Arrow,
        CurrentEquip,
        CompareEquip,
        Scroll,

        Element_Property,
        Group_ClickCurrentEqFunc,
        Group_ClickCompareEqFunc,
    }
    /// <summary>
    /// Indices into m_layout_Inherit.
    /// </summary>
    private enum eInherit 
    {
        Icon_CurrentEquip,
        Icon_InheritEquip,
        Element_Property,
        Root_Propery,
        Root_InhertSurplusItem,
        Click_Inherit,
        Click_Back,
        Txt_InheritCostMoney,
    }
    #endregion


    /// <summary>
    /// m_eState uses these for the open page. m_eReviewOrAtBody uses only Review and AtBody, which
    /// choose between the list equipment and the slot's worn equipment.
    /// </summary>
    private enum eState
    {
        Review = 0,
        Improve,
        Breakdown,
        Promote,
        Inherit,
        AtBody,
    }
    /// <summary>
    /// Result of GetEnum_EqEnhanceState; None means the improve can go ahead.
    /// </summary>
    private enum eEqEnhanceState
    {
        None = -1,
        NotEnough_BySetting,
        NotEnough_PlayerLv,
        NotEnough_ImproveDust,
        NotEnough_Coin,
        enhanceLv_Max,
    }
    EquipModule m_eqModule;
    /// <summary>
    /// Main equipment scroll; its data indices are positions in m_lzt_equipOnScroll.
    /// </summary>
    LoopVerticalScrollRect m_loopScrl_totalEquip;
    /// <summary>
    /// Equipment currently listed. It is rebuilt by SetEquipLzt and read by the scroll callback.
    /// </summary>
    List<Equip> m_lzt_equipOnScroll;

    /// <summary>
    /// Slot and info-panel controller.
    /// </summary>
    LayoutController_EquipNotch m_sixEquipNotch;
    /// <summary>
    /// Compare scroll rows.
    /// </summary>
    LayoutElmtCtrler<PropertyCompare> m_comparePropertyElmt;
    LayoutElmtCtrler<PropertyCompare> m_inheritPropertyElmt;

    BkItems_Review m_bkItems_review;
    BkItems_InBag m_bkItems_InBag;
    PromoteLayout m_promoteItems;
    InheritSurplusItems m_inheritSurplusItems;
    ViewOneKeyToImprveBest m_view_OneKeyToImproveBest;
    View_Filter m_view_Filter;
    View_BreakdownFilter m_view_breakdownFilter;
    ChoosePromoteEquipLayout m_choosePromoteEqLayout;

    /// <summary>
    /// Role whose equipment is being changed, refreshed by SetNowSelectedRole.
    /// </summary>
    RoleMain m_nowCultivateRole;
    /// <summary>
    /// Power before an action; ShowRolePowerChange shows it against the role's power afterwards.
    /// </summary>
    int m_tempRolePower; //記錄原始戰力樣貌。

    /// <summary>
    /// Page currently open. Review is the base state that back buttons return to.
    /// </summary>
    eState m_eState;
    /// <summary>
    /// Target for improve and promote: AtBody acts on the slot's worn equipment, Review on
    /// m_nowReviewEquip.
    /// </summary>
    eState m_eReviewOrAtBody;

    /// <summary>
    /// Filled by OnClick_IntoInherit and read by OnClick_Inherit.
    /// </summary>
    InheritItemAmout m_inheritNeedItem;

    /// <summary>
    /// Part filter saved when breakdown opens and restored by OnClickBack_Breakdown.
    /// </summary>
    eEquipParts m_cacheEqPartBeforeEnterBkEq;
    /// <summary>
    /// Count of equipment chosen for breakdown, kept in step with the IsChosen flags and the
    /// preview.
    /// </summary>
    int m_bkEqCounter;
    /// <summary>
    /// 取得目前顯示在審視區的裝備Icon資訊，用此方法。點擊Filter頁面的裝備圖標時，寫入此資訊。
    /// </summary>
    Equip m_nowReviewEquip;
    int m_nowIdx_ReviewEquip = -1; //預設值。僅用於記錄Scroll上的裝備點擊，以關閉點擊框。記錄剛點擊的Icon，移動至下個點擊時，關閉剛點的圖示。
    /// <summary>
    /// Set by OnSettingPromoteLayout and checked first by OnClick_Promote.
    /// </summary>
    bool m_isCanPromote;

    bool m_isCheckTeachingMode = true;//if first use, check
    /// <summary>
    /// Teaching input IDs already given to a cell in the current fill; cleared by RefillScrollCell.
    /// </summary>
    List<string> m_EquipTeachingIDList = new List<string>();
    #endregion
    #region Layout接口
    /// <summary>
    /// Each Layout overload casts its enum to an index into its own array.
    /// </summary>
    GameObject Layout(eEquipPage ieEquipPage) { return m_layout_MainGo[(int)ieEquipPage]; }
    GameObject Layout(eBreakdown ieBreakdown) { return m_layout_Breakdown[(int)ieBreakdown]; }
    /// <summary>
    /// Back buttons are "Exit_Btn" children of each page's return object.
    /// </summary>
    GameObject ClickObj_BreakdownBack() { return ClickObj_Back(Layout(eBreakdown.Click_Back)); }
    GameObject Layout(ePromote iePromote) { return m_layout_PromoteEquipPage[(int)iePromote]; }
    GameObject ClickObj_PromoteBack() { return ClickObj_Back(Layout(ePromote.CloseBtn)); }
    GameObject Layout(eImprove ieStrongInfo) { return m_layout_Improve[(int)ieStrongInfo]; }
    GameObject ClickObj_ImproveBack() { return ClickObj_Back(Layout(eImprove.ReturnBtn)); }
    /// <summary>
    /// The icon root used for the improve cost item.
    /// </summary>
    GameObject RootObj_ImproveItemIcon() { return Layout(eImprove.Icon_ImproveDust).transform.Find("root").gameObject; }
    GameObject Layout(eCompare ieCompare) { return m_layout_Compare[(int)ieCompare]; }
    GameObject ClickObj_CompareBack() { return ClickObj_Back(Layout(eCompare.Return)); }
    /// <summary>
    /// These search a compare group by child name, so each group needs its own copy of the named
    /// button.
    /// </summary>
    GameObject ClickObj_IntoPromote(eCompare ieCompare) { return Layout(ieCompare).transform.Find_Enhance("SmallB_Up_Btn").gameObject; }
    GameObject ClickObj_IntoImprove(eCompare ieCompare) { return Layout(ieCompare).transform.Find_Enhance("SmallB_Strengthen_Btn").gameObject; }
    GameObject ClickObj_UnloadEquip(eCompare ieCompare) { return Layout(ieCompare).transform.Find_Enhance("SmallB_ChangeEquip_Btn").gameObject; }
    GameObject ClickObj_Equip(eCompare ieCompare) { return Layout(ieCompare).transform.Find_Enhance("SmallB_Equipment_Btn").gameObject; }
    /// <summary>
    /// Wear button of the compare group, shown when the equipment cannot be compared with anything
    /// worn.
    /// </summary>
    GameObject ClickObj_SingleEquip() { return Layout(eCompare.Group_ClickCompareEqFunc).transform.Find_Enhance("SmallB_Equipment_Btn2").gameObject; }
    GameObject ClickObj_IntoInherit(eCompare ieCompare) { return Layout(ieCompare).transform.Find_Enhance("SmallB_inherit_Btn").gameObject; }
    GameObject Layout(eInherit ieInherit) { return m_layout_Inherit[(int)ieInherit]; }
    GameObject ClickObj_Back(GameObject  iBtnGObj) { return GetGO(iBtnGObj.transform, "Exit_Btn"); }
    #endregion

    /// <summary>
    /// Loading view on and off, paired around network callbacks.
    /// </summary>
    void OnLoading() { LoadingViewModule.Ins.Loading(true); }
    void OffLoading() { LoadingViewModule.Ins.Loading(false); }
    RoleGrowthNetWorkModule NetWork { get { return RoleGrowthNetWorkModule.Ins; } }
    //-----------------------------------------------
    #region 初始Function
    private void Awake()
    {
        //裝備
        m_layout_MainGo = GetGOs(   "Equip_mask",           //Hero mask
                                    "EquipNumTotal",
                                    "Selected_Part_Text",          //選擇部位
                                    "Equip_HeroRig",               //六個洞洞區塊
                                    //MainInfo
                                    "SmallBclass_Equip1",
                                    "Bclass_Equip_Star",             //更改資訊介面細節

                                    "Bclass_Equip_breakdown",
                                    "Bclass_Equip_Strengthen",
                                    "Star_Btn",
                                    "Strengthen_Button",
                                    "breakDown_Button",
                                    "Equip_Select_Button",

                                    "list",
                                    "SmallBclass_Equip2",               //版面下方的寬大條
                                    "Bclass_Equip_inherit",
                                    "Text_Title_EquipType",
                                    "Window_Equip_Strengthen",      //強化面板
                                    "Window_Equip_Filter",        //篩選功能
                                    "Window_Equip_breakdown",    //分解功能
                                    "Tip_no_equip" //目前裝備頁面未持有任何裝備。
                                 );


        //Promote
        m_layout_PromoteEquipPage = GetGOs(Layout(eEquipPage.Promote).transform,
                                    "Small_Bclass_ReturnBtn",
                                    "on_StarUp_Btn_Btn",  //更改面板的資訊
                                    "off_StarUp_img",
                                    "titleStrengthen_Text",
                                    "FirstStrengthen_Text",
                                    "Equip_Hero_Icon",
                                    "Mask_Equip_Star",
                                    "Real_Name_Text",            //裝備強化的資訊
                                    "Real_Value_Text",
                                    "Arrow",
                                    "Preview_Value_Text",

                                    "RealStar",
                                    "PreviewStar",
                                    "strongNum_Text",

                                    "EquipLevelUp",
                                    "Tip_MaxStar",
                                    "Text_Tip_MaxStar",
                                    "Txt_PassiveSkill",

                                    "Window_Select_Equip");
        //Improve
        m_layout_Improve = GetGOs(Layout(eEquipPage.Improve).transform,
                                    "Equip_Hero_Icon",
                                    "on_strong_Btn",
                                    "StrengthenItmeNum_Text",
                                    "on_batchstrong_Btn",
                                    "Small_Bclass_ReturnBtn",
                                    "titleStrengthen_Text",

                                    "Item1",
                                    "Real_Title_Text",
                                    "Real_Name_Text",
                                    "Real_Value_Text",
                                    "Arrow",
                                    "Preview_Value_Text",
                                    "Real_LV_Text",
                                    "Preview_LV_Text",
                                    "strongNum_Text",

                                    "off_strong_img",
                                    "off_batchstrong_img",
                                    "EquipLevelUp",
                                    "batchstrongBtn_Text",
                                    "Tip_MaxLv",
                                    "Text_Tip_MaxLv",
                                    "Bclass_Icon_all",
                                    "Txt_PassiveSkill");
        //破碎 分解
        m_layout_Breakdown = GetGOs(Layout(eEquipPage.Breakdown).transform,
                                    "titlebreakdown_Text",
                                    "on_breakdown_Btn",
                                    "off_breakdown_Btn",
                                    "breakdown_Text",
                                    "Small_Bclass_ReturnBtn",
                                    "Bclass_Icon_all",

                                    "layout",
                                    "tip_Text1",
                                    "tip_Text2",
                                    "tip_Text3",
                                    "Stonebottom_EquipImg",
                                    "bg2",
                                    "tip2_Text",
                                    "batch_breakdown_Btn",
                                    "off_BatchBreakdown_Btn"
                                    );

        //比較
        m_layout_Compare = GetGOs(Layout(eEquipPage.Compare).transform,
                                        "Small_Bclass_ReturnBtn (1)", //返回
                                       "Arrow",   //箭頭動畫部分
                                   "Equip_Hero_Icon_Defaul",  //目前所穿戴的裝備
                                   "Equip_Hero_Icon1",             //比較裝備
                                   "Scroll View",
                                   "List_Text",
                                   "SmallBDefaul",
                                   "SmallB2");
        //繼承
        m_layout_Inherit = GetGOs(Layout(eEquipPage.Inherit).transform,
                                    "Equip_Hero_Icon_Defaul",
                                    "Equip_Hero_Icon1",
                                    "Content_copy",
                                    "Content",
                                    "Bclass_Icon_all",
                                    "Equip_inherit_Button",
                                    "Exit_Btn",
                                    "strongNum_Text");

        // By here all six layout arrays are filled. The sub-page arrays were searched under
        // objects from m_layout_MainGo, which is why that one is built first.
        m_eqModule = EquipModule.Ins;
        // The scroll component is added now but set up at the end of Awake, once the element
        // template has its EquipElement.
        m_loopScrl_totalEquip = Layout(eEquipPage.Equip_content_Scroll).AddComponent<LoopVerticalScrollRect>();
        m_sixEquipNotch = Layout(eEquipPage.Equip_HeroRig).AddComponent<LayoutController_EquipNotch>();

        // Attaches the nested controllers to their roots; each one caches its own children in its
        // own Awake.
        m_bkItems_review = Layout(eBreakdown.Group_SurplusItme).AddComponent<BkItems_Review>();
        m_bkItems_InBag = Layout(eBreakdown.Root_BkItemInBag).AddComponent<BkItems_InBag>();
        m_promoteItems = Layout(ePromote.Root_PromoteItems).AddComponent<PromoteLayout>();
        m_inheritSurplusItems = Layout(eInherit.Root_InhertSurplusItem).AddComponent<InheritSurplusItems>();
        m_choosePromoteEqLayout = Layout(ePromote.View_ChoosePromoteNeedEq).AddComponent<ChoosePromoteEquipLayout>();


        // Links the promote list and the picker both ways: a swap click opens the picker, and a
        // pick goes back to the promote list.
        m_promoteItems.SetClickEvent_IconChange(m_choosePromoteEqLayout.OnSettingLayout);
        m_choosePromoteEqLayout.SetClickEvent_OnChangePromoteNeedEq(m_promoteItems.OnClickEvent_ChangeConsumeEq);

        Layout(eCompare.CurrentEquip).AddComponent<EqIcon>();
        Layout(eCompare.CompareEquip).AddComponent<EqIcon>();
        // Captures the template row height before any compare row is drawn.
        ComparePropertyElement.SetDefaulHeight(Layout(eCompare.Element_Property).AddComponent<ComparePropertyElement>());

        Layout(eInherit.Icon_CurrentEquip).AddComponent<EqIcon>();
        Layout(eInherit.Icon_InheritEquip).AddComponent<EqIcon>();
        Layout(eInherit.Element_Property).AddComponent<InheritPropertElement>();
        // Inherit rows are cloned from Element_Property under Root_Propery.
        m_inheritPropertyElmt = new LayoutElmtCtrler<PropertyCompare>(Layout(eInherit.Root_Propery), Layout(eInherit.Element_Property), OnInheritPropertyUpdate);

        Layout(ePromote.Icon_PromoteEquip).AddComponent<EqIcon>();
        Layout(eImprove.Icon_ImproveEquip).AddComponent<EqIcon>();
        // Added here because OnSettingImproveLayout only reads it back.
        RootObj_ImproveItemIcon().AddComponent<CacheItemIcon_SubUI>();

        ScrollRect _compareEq_ScrollRect = Layout(eCompare.Scroll).GetComponent<ScrollRect>();
        m_comparePropertyElmt = new LayoutElmtCtrler<PropertyCompare>(
            _compareEq_ScrollRect,
            Layout(eCompare.Element_Property),
            OnCompareScrollPropertyUpdate);

        // SetEquipSubUI runs right after AddComponent, before the view's Start reads the parent.
        m_view_OneKeyToImproveBest = Layout(eEquipPage.View_OneKeyToBest).AddComponent<ViewOneKeyToImprveBest>();
        m_view_OneKeyToImproveBest.SetEquipSubUI(this);

        m_view_Filter = Layout(eEquipPage.View_Filter).AddComponent<View_Filter>();
        m_view_Filter.SetEquipSubUI(this);
        // Must come after m_view_Filter exists, since the part is stored on that view.
        SetMaxStateForEquipPart();

        m_view_breakdownFilter = Layout(eEquipPage.View_BreakdownFilter).AddComponent<View_BreakdownFilter>();
        m_view_breakdownFilter.SetEquipSubUI(this);

        // The template gets its EquipElement before the scroll clones it, and the static click
        // action is set once for every cell.
        Layout(eEquipPage.EquipElement).AddComponent<EquipElement>();
        EquipElement.SetEquipIconClickAction(OnClick_ScrlEqIcon);

        m_loopScrl_totalEquip.InitLoopScrollRect(Layout(eEquipPage.EquipElement), OnScroll_EqElmtCreate);
    }
    /// <summary>
    /// Wires every button, draws slots and counts, and builds the first list. It ends by
    /// deactivating the panel; OnActiveUIView shows it later.
    /// </summary>
    void Start()
    {
        // Hides the info panel. No part is chosen yet, so the slot lookup gives EquipNotch.EMPTY
        // and no toggle is touched.
        OnHideReviewEquipInfo();
        OnSettingLayoutOnceTxt();
        Layout(eEquipPage.Equip_HeroRig).SetActive(true);
        Layout(ePromote.FirstToChooseEquip).SetActive(false);
        //設置按鈕
        SetClickComponent(ClickObj_BreakdownBack(), OnClickBack_Breakdown, "01_30");
        // Back buttons with their input IDs. Each SetClickComponent reuses an existing
        // BtnClickEvent and replaces its handler.
        SetClickComponent(ClickObj_ImproveBack(), OnClickBack_Improve, "01_19");
        SetClickComponent(ClickObj_PromoteBack(), OnClickBack_Promote, "01_22");
        SetClickComponent(ClickObj_CompareBack(), OnClickBack_Compare, "-1");
        SetClickComponent(Layout(eInherit.Click_Back), OnClickBack_Inherit, "-1");
        SetClickComponent(Layout(eEquipPage.Click_Pickup), OnClick_Filter, "-1");
        SetClickComponent(Layout(eEquipPage.Click_UnloadEquips), OnClick_UnloadEquipsShowType, "-1");
        SetClickComponent(Layout(eEquipPage.Click_IntoBreakdown), OnClick_IntoBreakdown, "01_29");
        SetClickComponent(Layout(eEquipPage.Click_AutoEquip), OnClick_WearAutoBestEquips, "-1");
        
        SetClickComponent(Layout(eBreakdown.Click_Breakdown), OnClick_Breakdown, "01_37");
        SetClickComponent(Layout(eBreakdown.Click_Breakdown_Batch), OnClick_Breakdown_Batch, "-1");

        SetClickComponent(Layout(eInherit.Click_Inherit), OnClick_Inherit, "-1");

        // The generic overload binds a fixed eState, so the same handler knows whether it came
        // from the worn group or the compared group.
        SetClickComponent(ClickObj_IntoPromote(eCompare.Group_ClickCurrentEqFunc), OnClick_IntoPromote, eState.AtBody, "-1");
        SetClickComponent(ClickObj_IntoImprove(eCompare.Group_ClickCurrentEqFunc), OnClick_IntoImprove, eState.AtBody, "-1");
        SetClickComponent(ClickObj_IntoInherit(eCompare.Group_ClickCurrentEqFunc), OnClick_IntoInherit, eState.AtBody, "-1");
        SetClickComponent(ClickObj_UnloadEquip(eCompare.Group_ClickCurrentEqFunc), OnClick_UnloadEquip, eState.AtBody, "-1");
        
        SetClickComponent(ClickObj_IntoPromote(eCompare.Group_ClickCompareEqFunc), OnClick_IntoPromote, eState.Review, "01_36");
        SetClickComponent(ClickObj_IntoImprove(eCompare.Group_ClickCompareEqFunc), OnClick_IntoImprove, eState.Review, "-1");
        SetClickComponent(ClickObj_Equip(eCompare.Group_ClickCompareEqFunc), OnClick_WearEquip, eState.Review, "-1");
        SetClickComponent(ClickObj_SingleEquip(), OnClick_WearEquip, eState.Review, "-1");

        // Info-panel buttons act on the selected slot's worn equipment.
        SetClickComponent(m_sixEquipNotch.GetImproveClick(), OnClick_IntoImprove, eState.AtBody, "01_17");
        SetClickComponent(m_sixEquipNotch.GetPromoteClick(), OnClick_IntoPromote, eState.AtBody, "01_20");
        SetClickComponent(m_sixEquipNotch.GetUnloadEquipClick(), OnClick_UnloadEquip, eState.AtBody, "-1");
        SetClickComponent(m_sixEquipNotch.GetInheritClick(), OnClick_IntoInherit, eState.AtBody, "-1");


        SetClickComponent(Layout(eImprove.Click_Improve), OnClick_Improve, "01_18");
        SetClickComponent(Layout(eImprove.Click_Improve_oneKey), OnClick_Improve_oneKey, "-1");

        SetClickComponent(Layout(ePromote.Click_Promote), OnClick_Promote, "01_21");

        // Slot clicks go to OnClick_EquipNotch.
        m_sixEquipNotch.SetEquipNotchClickAndOffActive(OnClick_EquipNotch);

        // The Equip button is hidden in the worn group and shown in the compared group; the
        // compared group hides Inherit and Unload.
        ClickObj_Equip(eCompare.Group_ClickCurrentEqFunc).SetActive(false);
        ClickObj_Equip(eCompare.Group_ClickCompareEqFunc).SetActive(true);
        ClickObj_IntoInherit(eCompare.Group_ClickCompareEqFunc).SetActive(false);
        ClickObj_UnloadEquip(eCompare.Group_ClickCompareEqFunc).SetActive(false);
        // Loads the role, its slots and its power before the list is built.
        OnSettingRoleWearEquipAndBaseInfo();
        UpdateEquipPageAmount();
        // Shows the maximum breakdown count from RPS_Const.
        ExtendFunction.SetText(Layout(eBreakdown.Txt_MaxBreakdownCount), GetGameText(eGameText.UIPhrase.Global.fraction2, RPS_Const.EQUIPBROKEN_AMOUNT));
        // Starts in list mode, with better marks shown and selection mirrored into IsChosen.
        EquipElement.IsShowEquipRiseUp = true;
        SetEquipLzt();
        // Only the count is set here; no cells are filled yet.
        m_loopScrl_totalEquip.totalCount = m_lzt_equipOnScroll.Count;
        gameObject.SetActive(false);
    }
    //設置文字
    void OnSettingLayoutOnceTxt()
    {
        // Shows the equipment limit after a slash next to the owned count.
        ExtendFunction.SetText(GetGO(Layout(eEquipPage.EquipNumTotal).transform, "Text2"), GetGameText(eGameText.UIPhrase.Global.Slash) + RPS_Const.AmountLimit_Equip);
        ExtendFunction.SetText(GetGO(Layout(eEquipPage.EquipNumTotal).transform, "Text1"), eGameText.UIPhrase.CharacterGrowth.own_number);
        ExtendFunction.SetText(GetGO(Layout(eEquipPage.Click_UnloadEquips).transform, "Text"), eGameText.UIPhrase.CharacterGrowth.one_key_unload);
        ExtendFunction.SetText(GetGO(Layout(eEquipPage.Click_AutoEquip).transform, "Selected_Part_Text"), eGameText.UIPhrase.CharacterGrowth.one_key_equip);
        ExtendFunction.SetText(GetGO(Layout(eEquipPage.Click_Pickup).transform, "Text"), eGameText.UIPhrase.CharacterGrowth.sift);

        ExtendFunction.SetText(Layout(eImprove.Txt_title), eGameText.UIPhrase.CharacterGrowth.equip_equipstren);
        ExtendFunction.SetText(Layout(eImprove.Txt_OneKeyImprove), eGameText.UIPhrase.CharacterGrowth.one_key_to_best);
        ExtendFunction.SetText(Layout(eImprove.Txt_ImproveEq), eGameText.UIPhrase.CharacterGrowth.strengthen);
        ExtendFunction.SetText(Layout(eImprove.Txt_Tip_MaxLv), eGameText.UIPhrase.CharacterGrowth.reach_max_lv);

        ExtendFunction.SetText(Layout(eBreakdown.TitleText), eGameText.UIPhrase.CharacterGrowth.equip_equipbreakdown);
        ExtendFunction.SetText(Layout(eBreakdown.tip2_Text), eGameText.DialogSentence.equip_d_004);
        ExtendFunction.SetText(GetGO(Layout(eBreakdown.Stonebottom_EquipImg).transform, "info_Text"), eGameText.DialogSentence.equip_d_001);
        ExtendFunction.SetText(GetGO(Layout(eBreakdown.Stonebottom_EquipImg).transform, "tip_Text"), eGameText.DialogSentence.equip_d_002);

        ExtendFunction.SetText(Layout(ePromote.Txt_Tip_MaxStar), eGameText.UIPhrase.CharacterGrowth.reach_max_star);

        ExtendFunction.SetText(Layout(eEquipPage.Txt_Tip_NotOwnEquip), eGameText.UIPhrase.Global.format_dont_own, GetGameText(eGameText.UIPhrase.SpecialWord.equip));
    }
    //-----------------------------------------------
    void OnSettingRoleWearEquipAndBaseInfo()
    {
        // Reads the role from UIPreferecneModule and has EquipModule update that role's best
        // equipment before the slots are drawn.
        SetNowSelectedRole(); //更改選擇角色
        // Rebuilds all six slots from the role's worn equipment.
        OnUpdateAllEquipNotch();
        OnUpdateTxt_FightingPower();
    }
    /// <summary>
    /// The module's best-equipment data must be current before the slots compute red dots.
    /// </summary>
    void SetNowSelectedRole()
    {
        m_nowCultivateRole = GetNowReviewRole();
        m_eqModule.OnUpdateRoleBestEquip(m_nowCultivateRole);
        m_sixEquipNotch.SetReviewRole(m_nowCultivateRole);
    }
    /// <summary>
    /// The breakdown page uses the breakdown query, with the part forced to Max on entry; other
    /// pages list the role's equipment through the filter. In teaching mode, three teaching
    /// equipment are moved to the front one after another, so they end in the order Promote,
    /// Breakdown, Improve.
    /// </summary>
    void SetEquipLzt()
    {
        if (IsOnBreakdownPage())
        {
            m_lzt_equipOnScroll = m_eqModule.GetEquips_forBreakdown(m_view_Filter.GetEquipFilter());
        }
        else
        {
            m_lzt_equipOnScroll = m_eqModule.GetEquips(NowOnSelectedRole(), m_view_Filter.GetEquipFilter());
        }

        // Shows the not-owned tip when the list is empty.
        Layout(eEquipPage.Txt_Tip_NotOwnEquip).SetActive(m_lzt_equipOnScroll.Count < 1);
        if (IsTeachingMode())
        {
            SetTeachingEquipToFirst(RPS_Const.Teach_EquipImprove);
            SetTeachingEquipToFirst(RPS_Const.Teach_EquipBreakdown);
            SetTeachingEquipToFirst(RPS_Const.Teach_EquipPromote);
        }
    }
    /// <summary>
    /// Moves the first unequipped equipment with this ID to index 0; if none is found, the list is
    /// unchanged.
    /// </summary>
    void SetTeachingEquipToFirst(int iTeachingEquipID)
    {
        int _assignIdx = m_lzt_equipOnScroll.FindIndex((iEq) => { return iEq.IsSameEquipID(iTeachingEquipID) && !iEq.IsEquipped; });
        if (_assignIdx > -1)
        {
            Equip _cachEq = m_lzt_equipOnScroll[_assignIdx];
            m_lzt_equipOnScroll.RemoveAt(_assignIdx);
            m_lzt_equipOnScroll.Insert(0, _cachEq);
        }
    }
    RoleMain NowOnSelectedRole() { return m_nowCultivateRole; }
    /// <summary>
    /// The role currently picked in the outer UI; it can differ from m_nowCultivateRole until the
    /// next refresh.
    /// </summary>
    RoleMain GetNowReviewRole() { return UIPreferecneModule.Ins.getClickRoleMainData(); }
    //比較查看功能
    Equip GetWearEq_ReviewPart()
    {
        // Worn equipment for the part from GetNowEquipPart.
        return NowOnSelectedRole().GetRoleEquip(GetNowEquipPart());
    }

    //-----------------------------------------------
    //核心Write
    RoleGrowth_UIView MainUI { get { return m_underWhichMainUI as RoleGrowth_UIView; } }

    #region 緩存值讀取
    /// <summary>
    /// 獲得已操作狀態的分解設備
    /// </summary>
    /// <returns></returns>
    List<Equip> GetOnSelectedBkEquip() { return m_eqModule.GetLzt_EqOnSelected(); }
    /// <summary>
    /// 獲得已勾選可分解設備
    /// </summary>
    /// <returns></returns>
    List<Equip> GetOnChosenBkEquip() { return m_eqModule.GetLzt_EqOnChosen(); }
    /// <summary>
    /// Best equipment the selected role can wear, as worked out by EquipModule.
    /// </summary>
    List<Equip> GetBestEquips() { return m_eqModule.GetCanWearBestEquipFor(NowOnSelectedRole()); }
    #endregion

    #region 狀態判斷
    /// <summary>
    /// Tests the stored state, not whether the breakdown page is visible.
    /// </summary>
    bool IsOnBreakdownPage() { return m_eState == eState.Breakdown; }
    /// <summary>
    /// Tests whether the compare page is visible.
    /// </summary>
    bool IsOnCompareLayout() { return Layout(eEquipPage.Compare).activeSelf; }
    bool IsReviewAllEqs() { return m_view_Filter.IsReviewAllEqs(); }
    /// <summary>
    /// True when the player's coins cover the promote cost.
    /// </summary>
    bool IsPlayerCoinsEnoughToPromote(Equip iReviewEquip) { return !PlayerModule.Ins.IsCoinNotEnoughToPay(iReviewEquip.GetPromoteCost()); }
    /// <summary>
    /// Asks for confirmation when any consumed equipment has more than 1 star or a level above 1,
    /// and otherwise runs the request directly. With an empty consume list it runs directly.
    /// </summary>
    void CheckIsShowDialogueForConsumeEq(System.Action iEvent_ReqPromoteEquip)
    {
        bool _isShow = false;
        foreach (Equip _eq in m_promoteItems.GetLzt_ConsumeEq())
        {
            if (!_isShow)
            {
                if (_eq.Star > 1 || _eq.equipLV > 1)
                {
                    _isShow = true;
                    break;
                }
            }
        }

        if (_isShow)
        {
            GlobalUIModule.Ins.TwoBtnOKorNot_TextDialog(GetGameText(eGameText.DialogSentence.title_system)
                , GetGameText(eGameText.DialogSentence.message_confirm_eq_promote)
                , iEvent_ReqPromoteEquip);
        }
        else if (iEvent_ReqPromoteEquip != null)
        {
            iEvent_ReqPromoteEquip();
        }
    }
    /// <summary>
    /// 檢查裝備是否能強化(不只物品不滿足，玩家等級也該判斷)。
    /// </summary>
    /// <param name="iReviewEquip"></param>
    /// <returns></returns>
    bool IsCantImprove(Equip iReviewEquip) { return GetEnum_EqEnhanceState(iReviewEquip) != eEqEnhanceState.None; }

    /// <summary>
    /// Compares references with the list equipment under review.
    /// </summary>
    bool IsNowReviewEq_ImproveOrPromote(Equip iTargetEq) { return iTargetEq == m_nowReviewEquip; }
    /// <summary>
    /// True at the first Gold or Purple equipment; an empty list gives false.
    /// </summary>
    bool IsExistEpicOrLegendEq(List<Equip> iLzt_NeedCheckEq)
    {
        foreach (Equip _eq in iLzt_NeedCheckEq)
        {
            //為傳說或史詩
            if (_eq.eQuality == eQualityTypeData.Gold || _eq.eQuality == eQualityTypeData.Purple)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 檢查當前是否為教學模式
    /// </summary>
    /// <returns></returns>
    bool IsTeachingMode()
    {
        // Once the module reports false, the field stays false and the module is not asked again
        // while this component lives.
        if (m_isCheckTeachingMode)
        {
            m_isCheckTeachingMode = Singleton<TeachingModule>.Ins.GetTeachingStatus();
        }
        return m_isCheckTeachingMode;
    }
    #endregion
    #region Get
    /// <summary>
    /// 取得裝備強化粉
    /// </summary>
    /// <returns></returns>
    Item GetItem_ImproveDust() { return ItemModule.Ins.GetItem(200200049); }


    /// <summary>
    /// Caption for a quality in both filter views. White and any unlisted value map to general.
    /// </summary>
    eGameText.UIPhrase.Global GetGameTextEnum(eQualityTypeData ieQuality)
    {
        switch (ieQuality)
        {
            case eQualityTypeData.White: //白
            default:
                return eGameText.UIPhrase.Global.general;
            case eQualityTypeData.Green: //綠
                return eGameText.UIPhrase.Global.great;
            case eQualityTypeData.Blue: //藍
                return eGameText.UIPhrase.Global.rare;
            case eQualityTypeData.Purple: //紫
                return eGameText.UIPhrase.Global.epic;
            case eQualityTypeData.Gold: //金
                return eGameText.UIPhrase.Global.legend;
        }
    }


    /// <summary>
    /// The cost item icon that Awake attached.
    /// </summary>
    CacheItemIcon_SubUI GetCacheItemIcon_ImproveDust() { return RootObj_ImproveItemIcon().GetComponent<CacheItemIcon_SubUI>(); }
    /// <summary>
    /// Reuses an existing BtnClickEvent, so later calls replace handlers instead of stacking
    /// components, and the input ID is written only when it differs.
    /// </summary>
    BtnClickEvent GetClickBtn_AndSetInputId(GameObject iClickGo, string iInputId = "-1")
    {
        BtnClickEvent _eBtnCP = iClickGo.GetorAddComponent<BtnClickEvent>();
        if (_eBtnCP.InputID != iInputId) { _eBtnCP.InputID = iInputId; }
        return _eBtnCP;
    }
    /// <summary>
    /// Replaces the click handler and sets the input ID.
    /// </summary>
    void SetClickComponent(GameObject iClickGo, System.Action iClickAction, string iInputId = "-1") { GetClickBtn_AndSetInputId(iClickGo, iInputId).OnBtnClickCall = iClickAction; }
    /// <summary>
    /// The toggle state is dropped, and the handler gets only the bound data. The input ID goes to
    /// SetBtnClick_CallWithCustomObj, while GetClickBtn_AndSetInputId keeps its default.
    /// </summary>
    void SetClickComponent<T>(GameObject iClickGo, System.Action<T> iClickAction, T iSwitchData, string iInputId = "-1")
    {
        GetClickBtn_AndSetInputId(iClickGo).SetBtnClick_CallWithCustomObj<T>(iSwitchData, (iBool, iData) => { iClickAction(iData); }, iInputId);
    }
    #endregion
    #region OnClickEvent 點擊常規動作
    /// <summary>
    /// Shared by the back buttons: plays the back sound and returns to the Review state.
    /// </summary>
    void RevertOnUIBackClick() 
    {
        PlaySE("02_ClickBack");
        m_eState = eState.Review;
    }
    /// <summary>
    /// Lets the main UI place a pop-up in the hierarchy after the hero scroll.
    /// </summary>
    void SetUILayerToBottom(GameObject iUIGo)
    {
        MainUI.SetChildUILayoutAfterHeroScroll(iUIGo.transform);
    }
    /// <summary>
    /// Clears the part filter to all parts.
    /// </summary>
    void SetMaxStateForEquipPart() { SetNowReviewEquipPart(eEquipParts.Max); }

    /// <summary>
    /// -1 means no list cell is highlighted.
    /// </summary>
    void SetNowSelectedToNegative() { m_nowIdx_ReviewEquip = -1; }
    /// <summary>
    /// 重置值。強化狀態
    /// </summary>
    void SetOnSelectedEqToOff()
    {
        // Resets the breakdown count and clears beSelected on every equipment the module reports
        // as selected; IsChosen flags are not touched here.
        m_bkEqCounter = 0;
        foreach (Equip _equip in GetOnSelectedBkEquip())
        {
            _equip.beSelected = false;
        }
    }
    /// <summary>
    /// 更改強化或是升階，需事先紀錄戰力
    /// </summary>
    void SetTempRolePower() { m_tempRolePower = NowOnSelectedRole().RolePower; }
    /// <summary>
    /// 顯示戰力改變
    /// </summary>
    void ShowRolePowerChange() { HintForceViewModule.Ins.ShowFightingForce(m_tempRolePower, NowOnSelectedRole().RolePower); }
    /// <summary>
    /// The old cell is cleared before the index is reset, because clearing works by index and the
    /// highlight would otherwise stay on.
    /// </summary>
    void CloseCompareLayoutAndSetNowIdxToNegative()
    {
        m_eState = eState.Review;
        OffSelectCheckScrollObj(m_nowIdx_ReviewEquip);
        SetNowSelectedToNegative();
        Layout(eEquipPage.Compare).SetActive(false);
    }
    /// <summary>
    /// Hides improve, promote and compare together and leaves the list highlight off.
    /// </summary>
    void CloseLayout_Improve_Promote_Compare()
    {
        Layout(eEquipPage.Improve).SetActive(false);
        Layout(eEquipPage.Promote).SetActive(false);
        CloseCompareLayoutAndSetNowIdxToNegative();
    }
    /// <summary>
    /// AtBody returns the slot's worn equipment, which is null for an empty slot; any other state
    /// returns the list equipment under review.
    /// </summary>
    Equip GetNowSelectedEquip(eState ieState)
    {
        Equip _actionEquip = m_nowReviewEquip;
        if (ieState == eState.AtBody)
        {
            _actionEquip = GetWearEquipOnTargetEqNotch();
        }
        return _actionEquip;
    }
    #endregion
    #region OnClickEvent 返回
    //返回點
    void OnClickBack_Improve()
    {
        // Back from improve. While compare is still open, the list highlight stays, because
        // compare still shows that equipment.
        RevertOnUIBackClick();
        if (!IsOnCompareLayout())
        {
            OffSelectCheckScrollObj(m_nowIdx_ReviewEquip);
            SetNowSelectedToNegative();
        }
        Layout(eEquipPage.Improve).SetActive(false);
    }
    void OnClickBack_Promote()
    {
        // Same rule as improve: the highlight is kept while compare is open.
        RevertOnUIBackClick();
        if (!IsOnCompareLayout())
        {
            OffSelectCheckScrollObj(m_nowIdx_ReviewEquip);
            SetNowSelectedToNegative();
        }
        Layout(eEquipPage.Promote).SetActive(false);
    }
    /// <summary>
    /// Closes compare and clears the highlight.
    /// </summary>
    void OnClickBack_Compare()
    {
        PlaySE("02_ClickBack");
        CloseCompareLayoutAndSetNowIdxToNegative();
    }
    void OnClickBack_Inherit()
    {
        // Inherit only hides its page; the compare page under it stays.
        RevertOnUIBackClick();
        Layout(eEquipPage.Inherit).SetActive(false);
    }
    /// <summary>
    /// The state returns to Review before the list rebuild, so SetEquipLzt uses the normal query
    /// again. Best equipment, red dots and the saved part are restored first, then the list and the
    /// hidden buttons.
    /// </summary>
    void OnClickBack_Breakdown()
    {
        SetOnSelectedEqToOff();
        RevertOnUIBackClick();
        SetNowSelectedToNegative();
        m_eqModule.OnUpdateRoleBestEquip(GetNowReviewRole());
        OnUpdateRedDot_AllEqNotchAndPage();
        SetNowReviewEquipPart(m_cacheEqPartBeforeEnterBkEq);
        OnUpdateScrollEquip();
        OpenBtn_Breakdown_Unload_Pickup_AutoEquip();
        Layout(eEquipPage.Breakdown).SetActive(false);
    }
    #endregion
    #region OnClickEvent 往返後功能
    /// <summary>
    /// Equipment that reached the player's level limit only gets a hint. Otherwise the improve page
    /// opens for it, and the target mode is remembered for OnClick_Improve.
    /// </summary>
    void OnClick_IntoImprove(eState ieEnterState)
    {
        PlaySE("01_ClickInto");
        Equip _improveEq = GetNowSelectedEquip(ieEnterState);

        if (_improveEq.IsAchievePlayerLv())
        {
            HintViewMessge(eGameText.UIPhrase.CharacterGrowth.improve_max);
        }
        else
        {
            //開啟強化介面
            Layout(eImprove.Anima_ImproveEq).SetActive(false);
            Layout(eEquipPage.Improve).SetActive(true);
            m_eState = eState.Improve;
            m_eReviewOrAtBody = ieEnterState;//resetReviewOrAtBody

            OnSettingImproveLayout(_improveEq);
        }
    }
    /// <summary>
    /// Equipment at max star only gets a hint. Otherwise the promote page opens, and the target
    /// mode is remembered for OnClick_Promote.
    /// </summary>
    void OnClick_IntoPromote(eState ieEnterState)
    {
        PlaySE("01_ClickInto");
        Equip _promoteEq = GetNowSelectedEquip(ieEnterState);

        if (_promoteEq.IsMaxStar())
        {
            HintViewMessge(eGameText.UIPhrase.CharacterGrowth.rank_up_max);
        }
        else
        {
            //開啟升階介面
            Layout(ePromote.Anima_PromoteEq).SetActive(false);
            Layout(eEquipPage.Promote).SetActive(true);
            m_eState = eState.Promote;
            m_eReviewOrAtBody = ieEnterState;//resetReviewOrAtBody

            OnSettingPromoteLayout(ieEnterState);
        }
    }
    /// <summary>
    /// Compares the slot's worn equipment with the list equipment under review. The preview is a
    /// new Equip built from the promote ID in the inherit data, at the reviewed level plus the
    /// inherited levels: level 8 with ImproveLv 3 gives 11.
    /// </summary>
    void OnClick_IntoInherit(eState ieState)
    {
        PlaySE("01_ClickInto");

        SetUILayerToBottom(Layout(eEquipPage.Inherit));
        Layout(eEquipPage.Inherit).SetActive(true);

        m_eState = eState.Inherit;
        Equip _wearEq = GetWearEquipOnTargetEqNotch();

        m_inheritNeedItem = m_eqModule.GetIneritSurplusItem(_wearEq, m_nowReviewEquip);
        m_inheritSurplusItems.SetInheritData(m_inheritNeedItem);

        // Coin cost shown is the promote cost plus the improve cost.
        ExtendFunction.SetText(Layout(eInherit.Txt_InheritCostMoney), (m_inheritNeedItem.PromoteCost + m_inheritNeedItem.ImproveCost).ToString());

        Equip _simulateEq = new Equip(m_inheritNeedItem.PromoteEqID, m_nowReviewEquip.equipLV + m_inheritNeedItem.ImproveLv);
        List<PropertyCompare> _lzt_simulateProperty = m_eqModule.CombineProperty(_wearEq, _simulateEq);

        m_inheritPropertyElmt.SetDateToElement(_lzt_simulateProperty);
        Layout(eInherit.Icon_CurrentEquip).GetComponent<EqIcon>().SetEquipIcon(_wearEq);
        Layout(eInherit.Icon_InheritEquip).GetComponent<EqIcon>().SetEquipIcon(_simulateEq);
    }
    /// <summary>
    /// Sub-pages are closed and the current part is saved before the part is forced to Max. The
    /// state is set to Breakdown before the list rebuild, so SetEquipLzt takes the breakdown
    /// branch, and the counter and preview start from zero.
    /// </summary>
    void OnClick_IntoBreakdown()
    {
        PlaySE("01_ClickInto");
        Layout(eEquipPage.Breakdown).SetActive(true);
        Layout(eBreakdown.UI_OffState_Breakdown).SetActive(true);
        CloseLayout_Improve_Promote_Compare();
        OpenBtn_PickUp_CloseOtherBtn();
        m_cacheEqPartBeforeEnterBkEq = eEquipPart_NowReview;
        SetMaxStateForEquipPart();
        m_eState = eState.Breakdown;
        SetOnSelectedEqToOff();
        OnUpdateScrollEquipOnBreakdown();
        m_bkItems_review.OnResetBkItemCounter(); //重置剩余素材清单
        UpdateEquipBreakdownCount();
    }

    /// <summary>
    /// The part filter lives on the filter view, which makes the view and the panel share one
    /// value.
    /// </summary>
    void SetNowReviewEquipPart(eEquipParts iePart) { m_view_Filter.eEqPart_NowReview = iePart; }
    eEquipParts eEquipPart_NowReview { get { return m_view_Filter.eEqPart_NowReview; } }
    /// <summary>
    /// Selecting a slot filters the list to that part and opens its info. Unselecting hides the
    /// info, clears the filter to all parts and drops the highlight. The list is rebuilt in both
    /// cases.
    /// </summary>
    void OnClick_EquipNotch(bool iIsOnState_UILightFrame, eEquipParts iEquipPart)
    {
        SetNowReviewEquipPart(iEquipPart);
        if (iIsOnState_UILightFrame)
        {
            m_sixEquipNotch.OnDisplayMajorInfo();
            m_sixEquipNotch.OnSettingInfo(GetEqNotch());
        }
        else
        {
            OnHideReviewEquipInfo();
            SetMaxStateForEquipPart();
            SetNowSelectedToNegative();
        }
        OnUpdateScrollEquip();
    }
    #endregion
    #region 更新強化件數、六大部位ICON、各部位裝備數量

    void OnUpdateTxt_FightingPower() { MainUI.OnSettingRoleFightingPower();}
    void OnUpdateTxt_EquipType() { ExtendFunction.SetText(Layout(eEquipPage.Txt_EquipType), m_view_Filter.GetLableTxt()); }
    /// <summary>
    /// Refreshes the equipment and fate tab dots on the main UI.
    /// </summary>
    void OnUpdateRedDot_Page()
    {
        MainUI.OnRedDotUpdate_EquipLable();
        MainUI.OnRedDotUpdate_FateLable();
    }
    void OnUpdateAllEquipNotch() { m_sixEquipNotch.OnUpdateEquipNotches(); }
    void OnUpdate_WearOrUnloadForSixEquipNotch() 
    {
        m_sixEquipNotch.OnUpdate_forEquip_UnloadAllEquips();
    }
    /// <summary>
    /// Turns a real, selected slot off before hiding the info panel; EMPTY is skipped.
    /// </summary>
    void OnHideReviewEquipInfo() 
    { 
        EquipNotch _reviewEqNotch = GetEqNotch();
        if (!_reviewEqNotch.IsEmptyNotch() && _reviewEqNotch.IsReviewThisEqNotch())
        {
            _reviewEqNotch.OffSelected();
        }
        m_sixEquipNotch.OnHideMajorInfo(); 
    }
    void OnUpdateMajorInfoEqProperty()
    {
        m_sixEquipNotch.OnUpdateMajorInfoEqProperty();
    }

    /// <summary>
    /// Updates the level mark on the improved equipment's cell if it is on screen, then the better
    /// marks of every visible cell.
    /// </summary>
    void OnUpdateImproveEqOnScroll(eState ieEnterState)
    {
        EquipElement _cacheEquipElement = GetEquipElement(ieEnterState);
        if (_cacheEquipElement)
        {
            _cacheEquipElement.OnImproveUpdate();
        }

        ForeachScrollIconToRefreshBetterEqState();
    }
    /// <summary>
    /// Updates the slot for the current part, then the fighting power text.
    /// </summary>
    void OnUpdateImproveEqOnEqNotch() {
        m_sixEquipNotch.OnUpdateImprove(GetNowEquipPart()); OnUpdateTxt_FightingPower(); }
    void OnUpdatePromoteEqOnScroll(eState ieEnterState)
    {
        EquipElement _cacheEquipElement = GetEquipElement(ieEnterState);
        if (_cacheEquipElement)
        {
            _cacheEquipElement.OnPromoteUpdate();
        }

        ForeachScrollIconToRefreshBetterEqState();
    }
    /// <summary>
    /// In Review state, remembers the selected cell's equipment before removing the given
    /// equipment, then looks up its new index after the refill so the highlight follows it.
    /// Selected at 5 with entries 1 and 3 removed gives 3. If it is gone, FindIndex gives -1.
    /// </summary>
    void OnRemoveEqOnScroll(eState ieEnterState, List<Equip>iLzt_NeedRemoveEq)
    {
        Equip _currentSelectedEq = null;
        if (ieEnterState == eState.Review) //當目前狀態已經存在目標的Element之後，按下移除，才取得目前的Icon物件
        {
            //Element 必定存在
            EquipElement _cacheEquipElement = GetEquipElement(ieEnterState);
            _currentSelectedEq = _cacheEquipElement.Equip;
        }

        foreach (Equip _eq in iLzt_NeedRemoveEq)
        {
            m_lzt_equipOnScroll.Remove(_eq);
        }

        RefillScrollCell();
        if(_currentSelectedEq != null)
        {
            SetCurrentReviewIdxOnScroll(m_lzt_equipOnScroll.FindIndex((iEq) => { return iEq == _currentSelectedEq; }));
        }
    }
    /// <summary>
    /// Slot, power text and power change pop-up after a worn promote.
    /// </summary>
    void OnUpdatePromoteEqOnEqNotch() 
    {
        m_sixEquipNotch.OnUpdatePromote(GetNowEquipPart());
        OnUpdateTxt_FightingPower();
        ShowRolePowerChange();
    }
    /// <summary>
    /// Wearing changes which list entries apply, so compare closes and the list is rebuilt.
    /// </summary>
    void OnUpdateWearEqOnScroll()
    {
        CloseCompareLayoutAndSetNowIdxToNegative();
        OnUpdateScrollEquip();
    }
    /// <summary>
    /// Puts the list equipment under review into its slot, then shows the power text and its
    /// change.
    /// </summary>
    void OnUpdateWearEqOnEqNotch() 
    {
        m_sixEquipNotch.OnUpdateWearEq(m_nowReviewEquip);
        OnUpdateTxt_FightingPower();
        ShowRolePowerChange();
    }
    /// <summary>
    /// Closes compare, rebuilds the list and shows the power change after an unload.
    /// </summary>
    void OnUpdateUnloadEqOnScroll() 
    {
        CloseCompareLayoutAndSetNowIdxToNegative();
        OnUpdateScrollEquip();
        OnUpdateTxt_FightingPower();
        ShowRolePowerChange();
    }
    /// <summary>
    /// Refreshes slots, list and all red dots after a single-role or all-role unload.
    /// </summary>
    void OnUpdateUnloadAllEqs() 
    {
        //Notch
        OnUpdate_WearOrUnloadForSixEquipNotch();

        //Scroll
        OnUpdateUnloadEqOnScroll();

        //MainUI
        OnUpdateRedDot_Page_AllRoleIcon();
    }
    /// <summary>
    /// Clears the slot of the current part.
    /// </summary>
    void OnUpdateUnloadEqOnEqNotch() { m_sixEquipNotch.OnUpdateUnloadOneEquip(GetNowEquipPart()); }
    void OnUpdateRedDot_EqNotch() { GetEqNotch().OnUpdateRedDot(); }
    /// <summary>
    /// Red dots for six slots and for the page tabs.
    /// </summary>
    void OnUpdateRedDot_AllEqNotchAndPage() 
    {
        m_sixEquipNotch.OnUpdateRedDot_AllEqNotch();
        OnUpdateRedDot_Page();
    }
    /// <summary>
    /// Red dots for the equipment tab and the current role's icon.
    /// </summary>
    void OnUpdateRedDot_Page_MyRoleIcon() 
    {
        MainUI.OnRedDotUpdate_EquipLable();
        MainUI.OnRedDotUpdate_CurrentRoleIcon();
    }
    /// <summary>
    /// Red dots for the page tabs and every role icon in the main UI scroll.
    /// </summary>
    void OnUpdateRedDot_Page_AllRoleIcon() 
    { 
        OnUpdateRedDot_Page();
        MainUI.OnRedDotUpdate_ScrollIcon();
    }

    /// <summary>
    /// Adds one to the breakdown count and redraws the count text.
    /// </summary>
    void OnIncreaseBkEqCounter()
    {
        m_bkEqCounter++;
        UpdateEquipBreakdownCount();
    }
    /// <summary>
    /// Called by the filter view's Confirm.
    /// </summary>
    void OnUpdateFilter() { OnUpdateScrollEquip(); }
    
    /// <summary>
    /// Refreshes bag counts, the breakdown list, red dots and the owned total after a breakdown.
    /// </summary>
    void OnUpdateBreakdownEvent()
    {
        m_bkItems_InBag.UpdateBkItemAmount();
        OnUpdateScrollEquipOnBreakdown();
        OnUpdateRedDot_Page_AllRoleIcon();
        UpdateEquipPageAmount();
    }
    void OnUpdateScrollEquip()
    {
        SetEquipLzt();
        RefillScrollCell();
    }
    void OnUpdateScrollEquipOnBreakdown()
    {
        SetEquipLzt();
        RefillScrollCell();
    }
    /// <summary>
    /// Sets the static better-mark switch for this page and clears the teaching IDs so they can be
    /// handed out again. The loaded cells are cleared when their count is not a multiple of 5: 12
    /// cells give a remainder of 2 and are cleared, while 10 are kept. It then sets the new count
    /// and refills.
    /// </summary>
    void RefillScrollCell()
    {
        EquipElement.IsShowEquipRiseUp = !IsOnBreakdownPage();
        m_EquipTeachingIDList.Clear();
        int _eqElementAmout = m_loopScrl_totalEquip.content.childCount;
        if (_eqElementAmout % 5 != 0)
        {
            m_loopScrl_totalEquip.ClearCells();
        }
        m_loopScrl_totalEquip.totalCount = m_lzt_equipOnScroll.Count;
        m_loopScrl_totalEquip.RefillCells();
        OnUpdateTxt_EquipType();
    }

    /// <summary>
    /// Visits only the cells that currently exist under content, not every list entry.
    /// </summary>
    void ForeachScrollIconToRefreshBetterEqState() 
    {
        foreach (Transform _child in m_loopScrl_totalEquip.content)
        {
            _child.GetComponent<EquipElement>().OnRefreshBetterEqState();
        }
    }
    /// <summary>
    /// Removes one from the breakdown count and redraws the count text.
    /// </summary>
    void OnDecreaseBkEqCounter()
    {
        m_bkEqCounter--;
        UpdateEquipBreakdownCount();
    }
    #endregion
    #region 更新裝備資訊Element

    #endregion
    #region OnUpdate裝備數量資訊

    /// <summary>
    /// Shows the total equipment count from EquipModule.
    /// </summary>
    void UpdateEquipPageAmount() { ExtendFunction.SetText(GetGO(Layout(eEquipPage.EquipNumTotal).transform, "Text"), m_eqModule.GetEquipAmount().ToString()); }
    /// <summary>
    /// Shows the breakdown count.
    /// </summary>
    void UpdateEquipBreakdownCount() { ExtendFunction.SetText(Layout(eBreakdown.Txt_CurrentChoose), m_bkEqCounter.ToString()); }

    #endregion
    #region 按鈕佈局
    /// <summary>
    /// Breakdown mode keeps only the filter button.
    /// </summary>
    void OpenBtn_PickUp_CloseOtherBtn()
    {
        CloseBtn_Breakdown_Unload_Pickup_AutoEquip();
        Layout(eEquipPage.Click_Pickup).SetActive(true);
    }
    /// <summary>
    /// Restores the four list buttons when breakdown ends.
    /// </summary>
    void OpenBtn_Breakdown_Unload_Pickup_AutoEquip()
    {
        Layout(eEquipPage.Click_IntoBreakdown).SetActive(true);
        Layout(eEquipPage.Click_UnloadEquips).SetActive(true);
        Layout(eEquipPage.Click_Pickup).SetActive(true);
        Layout(eEquipPage.Click_AutoEquip).SetActive(true);
    }
    void CloseBtn_Breakdown_Unload_Pickup_AutoEquip()
    {
        Layout(eEquipPage.Click_IntoBreakdown).SetActive(false);
        Layout(eEquipPage.Click_UnloadEquips).SetActive(false);
        Layout(eEquipPage.Click_Pickup).SetActive(false);
        Layout(eEquipPage.Click_AutoEquip).SetActive(false);
    }
    #endregion
    #region 按鈕點擊
    /// <summary>
    /// 更換封包邏輯，內容還是卸下全部裝備
    /// </summary>
    void OnClick_UnloadEquipsShowType()
    {
        // Offers cancel, unload this role and unload all roles. Cancel has no callback, so it only
        // closes the dialog.
        PlaySE("01_ClickInto");
        List<ManyBtnInfo> _lzt_BtnInfo = new List<ManyBtnInfo>();
        _lzt_BtnInfo.Add(new ManyBtnInfo()
        {
            btnName = GetGameText(eGameText.UIPhrase.Global.Cancel_text),
            btnColorType = ManyBtnInfo.ManyBtnInfoColorType.Gray,
        });
        _lzt_BtnInfo.Add(new ManyBtnInfo()
        {
            btnName = GetGameText(eGameText.DialogSentence.btn_unload_single_role),
            btnColorType = ManyBtnInfo.ManyBtnInfoColorType.Normal,
            ClickCallBack = OnClick_UnloadEquips_Role,
        });
        _lzt_BtnInfo.Add(new ManyBtnInfo()
        {
            btnName = GetGameText(eGameText.DialogSentence.btn_unload_all_role),
            btnColorType = ManyBtnInfo.ManyBtnInfoColorType.Normal,
            ClickCallBack = OnClick_UnloadEquips_AllRole,
        });
        GlobalUIModule.Ins.ManyBtn_TextDialog(false, GetGameText(eGameText.DialogSentence.title_unload_all_equip)
            , GetGameText(eGameText.DialogSentence.message_unload_all_equip), _lzt_BtnInfo);

    }

    /// <summary>
    /// Records power first so ShowRolePowerChange can show the difference after the response.
    /// </summary>
    void OnClick_UnloadEquips_Role()
    {
        PlaySE("05_ClickToUse2");
        SetTempRolePower();
        NetWork.RequestUnloadRoleEquips(NowOnSelectedRole(), OnUpdateUnloadAllEqs);
    }
    /// <summary>
    /// Only the selected role's power is recorded, so the change shown is for that role.
    /// </summary>
    void OnClick_UnloadEquips_AllRole()
    {
        PlaySE("05_ClickToUse2");
        SetTempRolePower();
        NetWork.RequestUnloadAllRoleEquips(OnUpdateUnloadAllEqs);
    }
    #endregion

    #region 外部提供開關
    /// <summary>
    /// These test page visibility, not the stored state.
    /// </summary>
    bool IsOnPromoteLayer() { return Layout(eEquipPage.Promote).activeSelf; }
    bool IsOnImproveLayer() { return Layout(eEquipPage.Improve).activeSelf; }
    bool IsOnCompareLayer() { return Layout(eEquipPage.Compare).activeSelf; }
    bool IsOnBreakdownLayer() { return Layout(eEquipPage.Breakdown).activeSelf; }
    //此方法保證可取得真實切換的UI
    public bool IsReviewSecondLayer() { return IsOnPromoteLayer() || IsOnImproveLayer(); }
    public bool IsReviewFirstLayer() { return IsOnCompareLayer() || IsOnBreakdownLayer(); }
    /// <summary>
    /// When both are open, promote closes first.
    /// </summary>
    public void CloseSecondLayer()
    {
        if (IsOnPromoteLayer()) { OnClickBack_Promote(); }
        else if (IsOnImproveLayer()) { OnClickBack_Improve(); }
    }
    /// <summary>
    /// When both are open, compare closes first.
    /// </summary>
    public void CloseOneLayer()
    {
        if (IsOnCompareLayer()) { OnClickBack_Compare(); }
        else if (IsOnBreakdownLayer()) { OnClickBack_Breakdown(); }
    }
    public void OnActiveUIView() { gameObject.SetActive(true); }
    #endregion

    #region 外部換角改變
    /// <summary>
    /// Entry point for the outer UI after a role switch.
    /// </summary>
    public void RefreshTransferView()
    {
        RefreshView();
    }
    /// <summary>
    /// 用以確認轉換之前之角色的功能。避免強制刷新ICON。
    /// </summary>
    public bool IsReviewRoleChange() { return NowOnSelectedRole() != GetNowReviewRole(); }

    /// <summary>
    /// Reloads role and slots every time. While breakdown is open, sub-pages and the list are left
    /// alone, so the breakdown picks are kept.
    /// </summary>
    void RefreshView()
    {
        OnSettingRoleWearEquipAndBaseInfo();
        OnUpdateMajorInfoEqProperty();
        if (!IsOnBreakdownPage())
        {
            CloseLayout_Improve_Promote_Compare();
            OnUpdateScrollEquip();
        }
    }
    #endregion
    #region 滾動列表判斷
    /// <summary>
    /// Maps the three teaching equipment IDs to their input IDs. It returns true only for the first
    /// unequipped cell of each ID in the current fill: two unequipped copies at indices 0 and 4
    /// give "01_04" for the first and false for the second.
    /// </summary>
    bool IsTargetTeachEq_NotBeEquipped(Equip iEq_OnScroll, out string iOutKey_TeachId)
    {
        iOutKey_TeachId = "-1";
        if (iEq_OnScroll.IsSameEquipID(RPS_Const.Teach_EquipImprove))
        {
            iOutKey_TeachId = "01_04";
        }
        else if (iEq_OnScroll.IsSameEquipID(RPS_Const.Teach_EquipBreakdown))
        {
            iOutKey_TeachId = "01_34";
        }
        else if (iEq_OnScroll.IsSameEquipID(RPS_Const.Teach_EquipPromote))
        {
            iOutKey_TeachId = "01_35";
        }

        bool _isTeachingEq = !iOutKey_TeachId.Equals("-1") && !iEq_OnScroll.IsEquipped;
        bool _needAdd = _isTeachingEq && !m_EquipTeachingIDList.Contains(iOutKey_TeachId);

        //如果符合需求時，需加入List中
        if (_needAdd) { m_EquipTeachingIDList.Add(iOutKey_TeachId); }

        return _isTeachingEq && _needAdd;
    }
    #endregion
    #region 滾動列表回呼事件
    /// <summary>
    /// A cell is highlighted when its index equals the stored review index. Teaching equipment gets
    /// its input ID; other cells get "-1" through SetEquipIcon.
    /// </summary>
    void OnScroll_EqElmtCreate(Transform iIcon, int iIdx)
    {
        EquipElement _equipElement = iIcon.GetComponent<EquipElement>();
        Equip _equip = m_lzt_equipOnScroll[iIdx];
        bool _isSelected = iIdx == m_nowIdx_ReviewEquip;

        string _teachResult;
        if (IsTeachingMode() && IsTargetTeachEq_NotBeEquipped(_equip, out _teachResult))
        {
            _equipElement.SetTeachEquipIcon(iIdx, _equip, _teachResult, _isSelected);
        }
        else
        {
            _equipElement.SetEquipIcon(iIdx, _equip, _isSelected);
        }
    }
    /// <summary>
    /// Row callback for the compare scroll.
    /// </summary>
    void OnCompareScrollPropertyUpdate(GameObject iElementGo, PropertyCompare iPropertyCompare)
    {
        iElementGo.GetComponent<ComparePropertyElement>().SetPropertyCompare(iPropertyCompare);
    }
    /// <summary>
    /// Row callback for the inherit list.
    /// </summary>
    void OnInheritPropertyUpdate(GameObject iElementGo, PropertyCompare iPropertyCompare)
    {
        iElementGo.GetComponent<InheritPropertElement>().SetCompareProperty(iPropertyCompare);
    }
    //======
    void OnUpdateBreakdownBtnState()
    {
        // The breakdown button is off while nothing is chosen.
        Layout(eBreakdown.UI_OffState_Breakdown).SetActive(m_bkEqCounter <= 0);
    }
    /// <summary>
    /// Moves the highlight from the previous cell to this one, then acts by page. Review opens
    /// compare; breakdown toggles the equipment's chosen state up to RPS_Const.EQUIPBROKEN_AMOUNT;
    /// improve and promote switch to this list equipment. Compare, if open, is redrawn at the end.
    /// </summary>
    void OnClick_ScrlEqIcon(int iLastClickIdx, EquipElement iCurrentElement)
    {
        PlaySE("04_ClickToUse1");
        SetCurrentReviewIdxOnScroll(iCurrentElement.Idx);
        m_nowReviewEquip = iCurrentElement.Equip;

        bool _isOnBkLayer = IsOnBreakdownPage();
        if (_isOnBkLayer)
        {
            // In breakdown only the selection mark moves; the chosen marks stay on every picked
            // equipment.
            OffSelectScrollObj(iLastClickIdx);
            iCurrentElement.OnSelectState();
        }
        else
        {
            OffSelectCheckScrollObj(iLastClickIdx);
            iCurrentElement.OnSelectAndCheckState();
        }

        if (m_eState == eState.Review)
        {
            Layout(eEquipPage.Compare).SetActive(true);
        }
        else if(_isOnBkLayer)
        {
            // Not yet chosen and under the limit: count, check and add to the preview. Already
            // chosen: reverse all three. Otherwise the limit was reached and a hint is shown.
            bool _isClickFirstTime = !m_nowReviewEquip.IsChosen;
            if (_isClickFirstTime && m_bkEqCounter < RPS_Const.EQUIPBROKEN_AMOUNT)
            {
                OnIncreaseBkEqCounter();
                iCurrentElement.OnCheckState();
                m_bkItems_review.AddBreakdownEquip(m_nowReviewEquip);
                Layout(eBreakdown.UI_OffState_Breakdown).SetActive(false);
            }
            else if (m_nowReviewEquip.IsChosen)
            {
                OnDecreaseBkEqCounter();
                iCurrentElement.OffCheckState();
                m_bkItems_review.RemoveBreakdownEquip(m_nowReviewEquip);
                OnUpdateBreakdownBtnState();
            }
            else 
            {
                HintViewMessge(eGameText.UIPhrase.CharacterGrowth.tip_cant_breakdown);
            }
            
        }
        else if (m_eState == eState.Improve)
        {
            // From here on the improve acts on the list equipment, not the worn one.
            m_eReviewOrAtBody = eState.Review;
            OnSettingImproveLayout(m_nowReviewEquip);
        }
        else if (m_eState == eState.Promote)
        {
            m_eReviewOrAtBody = eState.Review;
            OnSettingPromoteLayout();
        }

        if (IsOnCompareLayout())
        {
            // Worn equipment in the list is treated as AtBody, so the compare actions target the
            // slot.
            m_eReviewOrAtBody = (m_nowReviewEquip.IsEquipped ? eState.AtBody : eState.Review);
            OnSettingCompareLayout();
        }
    }
    /// <summary>
    /// Stores the highlighted data index; the scroll callback compares against it.
    /// </summary>
    void SetCurrentReviewIdxOnScroll(int iIdx) { m_nowIdx_ReviewEquip = iIdx; }

    /// <summary>
    /// 找尋穿戴裝備在目前背包裡的索引
    /// </summary>
    /// <returns></returns>
    int GetIdx_EqOnBody()
    {
        // Counts filled slots and uses that count as the search range for the worn equipment.
        int _assignRange = 0;
        Equip[] _lzt_WearedEqInBag = NowOnSelectedRole().WearedEquips;
        foreach (Equip _equip in _lzt_WearedEqInBag)
        {
            if (_equip != null) { _assignRange++; }
        }
        return FindIdx_EqOnBody(_assignRange);
    }
    /// <summary>
    /// Searches the first min(range + 3, list length) entries for the worn equipment of the current
    /// part. Four worn items search the first 7 entries; a list of 5 caps it at 5. It returns -1
    /// when not found.
    /// </summary>
    int FindIdx_EqOnBody(int iRange = 1)
    {
        Equip _wearEquip = GetWearEq_ReviewPart();

        iRange += 3;
        int _scrollEqAmout = m_lzt_equipOnScroll.Count;
        if (iRange > _scrollEqAmout) { iRange = _scrollEqAmout; }
        return m_lzt_equipOnScroll.FindIndex(0, iRange, (iEquip) => { return iEquip == _wearEquip; });
    }
    /// <summary>
    /// 正常來說，第一個裝備ICON存在的情況下不會發生-1；但存在特殊情況(裝備全部穿戴之後)
    /// </summary>
    /// <returns></returns>
    int GetEqIdx_AtBodyOrAtScroll(eState ieEnterState)
    {
        // For AtBody with a part filter, teaching mode searches the first 4 entries and otherwise
        // uses index 0. With all parts it searches only when the worn equipment is not the one
        // under review. In every other case it keeps the stored index.
        int _targetIdx = m_nowIdx_ReviewEquip;
        if (ieEnterState == eState.AtBody)
        {
            if (!IsReviewAllEqs())
            {
                _targetIdx = IsTeachingMode() ? FindIdx_EqOnBody(1) : 0;
            }
            else
            {
                if (!IsNowReviewEq_ImproveOrPromote(GetNowSelectedEquip(ieEnterState)))
                {
                    _targetIdx = GetIdx_EqOnBody();
                }
            }
        }
        return _targetIdx;
    }
    /// <summary>
    /// Finds the on-screen object for the computed index and returns its EquipElement.
    /// </summary>
    EquipElement GetEquipElement(eState ieEnterState) 
    { 
        ScrollObjectOnScreen _obj = GetObjOnScroll(GetEqIdx_AtBodyOrAtScroll(ieEnterState));
        return _obj.GetComponent<EquipElement>();
    }
    /// <summary>
    /// 傳遞要檢查的Idx值
    /// </summary>
    ScrollObjectOnScreen GetObjOnScroll(int iIdx) { return m_loopScrl_totalEquip.GetDataIndexObject(iIdx); }
    /// <summary>
    /// 關閉點選的裝備效果
    /// </summary>
    /// <param name="iIdx"></param>
    void OffSelectScrollObj(int iIdx) 
    {
        // Clears the selection mark only when that index has a cell on screen.
        ScrollObjectOnScreen _scrollObjOnScreen = GetObjOnScroll(iIdx);
        if (_scrollObjOnScreen.IsExistOnScreen())
        {
            _scrollObjOnScreen.GetComponent<EquipElement>().OffSelectState();
        }
    }
    void OffSelectCheckScrollObj(int iIdx)
    {
        // Clears both marks only when that index has a cell on screen.
        ScrollObjectOnScreen _scrollObjOnScreen = GetObjOnScroll(iIdx);
        if (_scrollObjOnScreen.IsExistOnScreen())
        {
            _scrollObjOnScreen.GetComponent<EquipElement>().OffSelectAndCheckState();
        }
    }
    #endregion
    #region 比較群組狀態
    /// <summary>
    /// Compare-group buttons shown and hidden as a block.
    /// </summary>
    void OnCloseGroup_CompareEqFunc() { Layout(eCompare.Group_ClickCompareEqFunc).SetActive(false); }
    void OnOpenGroup_Compare() { Layout(eCompare.Group_ClickCompareEqFunc).SetActive(true); }
    void OnCloseGroup_CurrenEqFunc() { Layout(eCompare.Group_ClickCurrentEqFunc).SetActive(false); }
    /// <summary>
    /// Both groups showing means both equipment exist, so the compared group's Equip button shows;
    /// otherwise the single Equip button does. Whichever is visible gets input ID "01_05" and the
    /// other gets "-1".
    /// </summary>
    void OnSwitchCompareEqBtn()
    {
        //跟隨group的active狀態
        ClickObj_Equip(eCompare.Group_ClickCompareEqFunc).SetActive(Layout(eCompare.Group_ClickCurrentEqFunc).activeSelf);
        ClickObj_SingleEquip().SetActive(!ClickObj_Equip(eCompare.Group_ClickCompareEqFunc).activeSelf);

        ClickObj_Equip(eCompare.Group_ClickCompareEqFunc).GetComponent<BtnClickEvent>().InputID = ClickObj_Equip(eCompare.Group_ClickCompareEqFunc).activeSelf? "01_05":"-1";
        ClickObj_SingleEquip().GetComponent<BtnClickEvent>().InputID = ClickObj_SingleEquip().activeSelf? "01_05" : "-1";
    }
    /// <summary>
    /// Worn group with Inherit and Unload hidden, used when both equipment are shown.
    /// </summary>
    void OnOpenGroup_CurrenEqInheritState()
    {
        Layout(eCompare.Group_ClickCurrentEqFunc).SetActive(true);
        ClickObj_IntoInherit(eCompare.Group_ClickCurrentEqFunc).SetActive(false);
        ClickObj_UnloadEquip(eCompare.Group_ClickCurrentEqFunc).SetActive(false);
        
    }
    /// <summary>
    /// Worn group with Unload shown, used when nothing is being compared against the worn
    /// equipment.
    /// </summary>
    void OnOpenGroup_CurrenEqUnloadState()
    {
        Layout(eCompare.Group_ClickCurrentEqFunc).SetActive(true);
        ClickObj_IntoInherit(eCompare.Group_ClickCurrentEqFunc).SetActive(false);
        ClickObj_UnloadEquip(eCompare.Group_ClickCurrentEqFunc).SetActive(true);
    }
    #endregion
    #region 緩存取得
    /// <summary>
    /// 返回目前控制的裝備位置
    /// </summary>
    /// <returns></returns>
    eEquipParts GetNowEquipPart() { return IsReviewAllEqs() ? ((m_nowReviewEquip == null) ? eEquipParts.Max : m_nowReviewEquip.eEquipPart) : eEquipPart_NowReview; }
    /// <summary>
    /// GetNowEquipPart, above, uses the reviewed equipment's part in all-parts mode, or Max when
    /// none is under review, which makes this return EquipNotch.EMPTY. With a part filter it uses
    /// that part.
    /// </summary>
    EquipNotch GetEqNotch() { return m_sixEquipNotch.GetEquipNotch(GetNowEquipPart()); }
    /// <summary>
    /// Worn equipment of the current part's slot; null for EMPTY or an empty slot.
    /// </summary>
    Equip GetWearEquipOnTargetEqNotch()
    {
        EquipNotch _cachEquipNotch = GetEqNotch();
        return _cachEquipNotch.GetWearEquip();
    }
    /// <summary>
    /// The compared equipment comes back as null when the equipment under review is the worn one
    /// itself, so compare then shows only one side.
    /// </summary>
    Equip GetWearEquipOnTargetEqNotch(out Equip iOut_CompareEquip)
    {
        Equip _wearEq = GetWearEquipOnTargetEqNotch();
        iOut_CompareEquip = (_wearEq == m_nowReviewEquip) ? null : m_nowReviewEquip;

        return _wearEq;
    }
    #endregion
    #region 比較畫面設置
    /// <summary>
    /// 取得目前UI比較畫面的共用選項依狀態重新設置
    /// 當往右裝備存在時才成立
    /// </summary>
    void OnUpdateGroupBtnState(Equip iLeftEquip, Equip iRightEquip)
    {
        // With a right side, the compare buttons show, and the worn group shows only when the left
        // side exists. Without a right side, only the worn group shows, with Unload.
        if (iRightEquip != null)
        {
            OnOpenGroup_Compare();
            if (iLeftEquip != null)//當裝備皆存在，可繼承
            {
                OnOpenGroup_CurrenEqInheritState();
            }
            else //箭頭左裝備不存在，不可繼承，僅為穿戴
            {
                OnCloseGroup_CurrenEqFunc();
            }
            OnSwitchCompareEqBtn();            
        }
        else
        {
            OnCloseGroup_CompareEqFunc();
            OnOpenGroup_CurrenEqUnloadState();
        }
    }
    /// <summary>
    /// Loads both sides, sets the buttons, then draws icons and rows.
    /// </summary>
    void OnSettingCompareLayout()
    {
        Equip _rightEquip;
        Equip _leftEquip = GetWearEquipOnTargetEqNotch(out _rightEquip);

        OnUpdateGroupBtnState(_leftEquip, _rightEquip);
        Layout(eCompare.CurrentEquip).GetComponent<EqIcon>().SetEquipIcon(_leftEquip);
        Layout(eCompare.CompareEquip).GetComponent<EqIcon>().SetEquipIcon(_rightEquip);
        OnUpdateCompareProperty();
    }
    /// <summary>
    /// Merges the numeric properties of both sides, then appends one skill row when either side has
    /// a passive skill, filling the description for each side that has one.
    /// </summary>
    void OnUpdateCompareProperty()
    {
        Equip _rightEquip;
        Equip _leftEquip = GetWearEquipOnTargetEqNotch(out _rightEquip);
        List<PropertyCompare> _lzt_Content = m_eqModule.CombineProperty(_leftEquip, _rightEquip);
        PropertyCompare _cacheTypeCompare = null;
        if (_leftEquip != null && _leftEquip.IsExistPassiveSkill())
        {
            _cacheTypeCompare = new PropertyCompare();
            _cacheTypeCompare.SetCurrentSkillDes(_leftEquip.ToSkillDes());
        }
        if (_rightEquip != null && _rightEquip.IsExistPassiveSkill())
        {
            if (_cacheTypeCompare == null) { _cacheTypeCompare = new PropertyCompare(); }
            _cacheTypeCompare.SetNewSkillDes(_rightEquip.ToSkillDes());
        }

        if (_cacheTypeCompare != null) { _lzt_Content.Add(_cacheTypeCompare); }
        m_comparePropertyElmt.SetDateToElement(_lzt_Content);
    }
    #endregion
    #region 強化佈局
    /// <summary>
    /// Draws the improve page for one level up: bag count, current and next level, cost, and the
    /// preview of properties. At max level the cost item is hidden and the cost shows dashes.
    /// </summary>
    void OnSettingImproveLayout(Equip iReviewEquip)
    {
        Item _improveDust = GetItem_ImproveDust();
        Equip _improveEq = iReviewEquip.GetEq_ImproveOne();

        ExtendFunction.SetText(Layout(eImprove.Txt_ImproveDustAmountInBag), _improveDust.amount.ToString());
        Layout(eImprove.Icon_ImproveEquip).GetComponent<EqIcon>().SetEquipIcon(iReviewEquip);
        ExtendFunction.SetText(Layout(eImprove.Txt_CurrentLv), eGameText.UIPhrase.Global.plusOne_text, iReviewEquip.equipLV);
        ExtendFunction.SetText(Layout(eImprove.Txt_ImproveLv), eGameText.UIPhrase.Global.plusOne_text, _improveEq.equipLV);
        // The dust group hides and the max tip shows at max level.
        Layout(eImprove.Group_ImproveDust).SetActive(!iReviewEquip.IsMaxLv());
        Layout(eImprove.UI_Tip_MaxLv).SetActive(iReviewEquip.IsMaxLv());
        if (Layout(eImprove.UI_Tip_MaxLv).activeSelf)
        {
            ExtendFunction.SetText(Layout(eImprove.Txt_ImproveCost), eGameText.UIPhrase.Global.dashdash);
        }
        else
        {
            // One-level cost; its coin part fills the cost text and its item part fills the icon
            // number.
            ImproveCost _reqImproveCost = iReviewEquip.GetEnhanceConsume();
            ExtendFunction.SetText(Layout(eImprove.Txt_ImproveCost), _reqImproveCost.Cost_Coin.ToString());
            CacheItemIcon_SubUI _cachItemIcon = GetCacheItemIcon_ImproveDust();
            _cachItemIcon.SetItem(_improveDust, (iItemIcon) =>
            {
                iItemIcon.SetNum(_reqImproveCost.Cost_Dust);
                // Adds the material source click once, after checking for an existing
                // BtnClickEvent.
                if (iItemIcon.gameObject.GetComponent<BtnClickEvent>() == null)
                {
                    iItemIcon.gameObject.AddComponent<BtnClickEvent>().OnBtnClickCall = () =>
                    {
                        eUIName _uiName = eUIName.Global_GetMaterial;
                        LoadingViewModule.Ins.Loading(true);
                        UIPrefabCreatorModule.Ins.CreateUI_OnStack<Global_MainUI_GetMaterial>(_uiName.ToString(), (iUIView_GetMaterial) =>
                        {
                            LoadingViewModule.Ins.Loading(false);
                        }, _improveDust.itemID);
                    };
                }
             });
        }
        //強化ICON
        bool _isCantEnhance = IsCantImprove(iReviewEquip);
        // Any state other than None greys out both the improve and one-key buttons.
        Layout(eImprove.UI_OffImprove).SetActive(_isCantEnhance);
        Layout(eImprove.UI_OffImprove_OneKey).SetActive(_isCantEnhance);

        //裝備屬性
        List<PropertyType> _oldProperty = m_eqModule.GetEquipPropValues(iReviewEquip);
        // Row i of this list is paired with row i of the current list, so both lists must share
        // order and length.
        List<PropertyType> _enhanceProperty = m_eqModule.GetEquipPropValues(_improveEq);
        System.Text.StringBuilder _strBder_Name = new System.Text.StringBuilder();
        System.Text.StringBuilder _strBder_NowAbility = new System.Text.StringBuilder();
        System.Text.StringBuilder _strBder_PromoteAbility = new System.Text.StringBuilder();
        string _per = GetGameText(eGameText.UIPhrase.Global.percent);

        int _amout = _oldProperty.Count;
        for (byte i = 0; i < _amout; i++)
        {
            PropertyType _property = _oldProperty[i];
            if (i != 0)
            {
                _strBder_Name.Append("\n");
                _strBder_NowAbility.Append("\n");
                _strBder_PromoteAbility.Append("\n");
            }
            _strBder_Name.Append(_property.Name);
            if (_property.IsPercentage)
            {
                _strBder_NowAbility.AppendFormat(_per, _property.Value);
                _strBder_PromoteAbility.AppendFormat(_per, _enhanceProperty[i].Value);
            }
            else
            {
                _strBder_NowAbility.Append(_property.Value);
                _strBder_PromoteAbility.Append(_enhanceProperty[i].Value);
            }
        }

        ExtendFunction.SetText(Layout(eImprove.Txt_PropertyName), _strBder_Name.ToString());
        ExtendFunction.SetText(Layout(eImprove.Txt_PropertyValue), _strBder_NowAbility.ToString());
        ExtendFunction.SetText(Layout(eImprove.Txt_PropertyValue_Promote), _strBder_PromoteAbility.ToString());

        //設置箭頭數量
        int _iconListAmount = Layout(eImprove.Arrow).transform.childCount - 1;
        // One more arrow than there are rows is shown: 3 rows show arrows 0 to 3.
        int _showPoint = _amout + 1;
        for (int i = _iconListAmount; i >= 0; i--)
        {
            Layout(eImprove.Arrow).transform.GetChild(i).gameObject.SetActive((i < _showPoint));
        }

        // The skill text shows only when the equipment has a passive skill.
        Layout(eImprove.Txt_PassiveSkill_Des).SetActive(iReviewEquip.IsExistPassiveSkill());
        if (Layout(eImprove.Txt_PassiveSkill_Des).activeSelf)
        {
            ExtendFunction.SetText(Layout(eImprove.Txt_PassiveSkill_Des),iReviewEquip.ToSkillDes());
        }
    }
    #endregion
    #region 升階佈局
    /// <summary>
    /// Draws the promote page for the chosen target. At max star it shows dashes and the tip;
    /// otherwise it shows cost and requirements. Star rows, property preview and the button state
    /// follow.
    /// </summary>
    void OnSettingPromoteLayout(eState ieState)
    {
        Equip _promoteEq = GetNowSelectedEquip(ieState);

        Layout(ePromote.Root_PromoteItems).SetActive(!_promoteEq.IsMaxStar());
        Layout(ePromote.UI_Tip_MaxRoleStar).SetActive(_promoteEq.IsMaxStar());
        if (Layout(ePromote.UI_Tip_MaxRoleStar).activeSelf)
        {
            ExtendFunction.SetText(Layout(ePromote.Txt_PromoteCost), eGameText.UIPhrase.Global.dashdash);
        }
        else
        {
            ExtendFunction.SetText(Layout(ePromote.Txt_PromoteCost), _promoteEq.GetPromoteCost().ToString());
            m_promoteItems.SetPromoteEquip(_promoteEq);
        }
        

        

        Layout(ePromote.Icon_PromoteEquip).GetComponent<EqIcon>().SetEquipIcon(_promoteEq);

        List<PropertyType> _lztOld = m_eqModule.GetEquipPropValues(_promoteEq);
        // The loop length comes from the next-star list and reads the current list at the same
        // index, so both lists need matching order.
        List<PropertyType> _lztNew = m_eqModule.GetNextStarPropValues(_promoteEq);

        System.Text.StringBuilder _strBder_Name = new System.Text.StringBuilder();
        System.Text.StringBuilder _strBder_NowAbility = new System.Text.StringBuilder();
        System.Text.StringBuilder _strBder_PromoteAbility = new System.Text.StringBuilder();
        string _per = GetGameText(eGameText.UIPhrase.Global.percent);

        int _amout = _lztNew.Count;
        for (byte i = 0; i < _amout; i++)
        {
            PropertyType _property = _lztOld[i];
            if (i != 0)
            {
                _strBder_Name.Append("\n");
                _strBder_NowAbility.Append("\n");
                _strBder_PromoteAbility.Append("\n");
            }
            _strBder_Name.Append(_property.Name);
            if (_property.IsPercentage)
            {
                _strBder_NowAbility.AppendFormat(_per, _property.Value);
                _strBder_PromoteAbility.AppendFormat(_per, _lztNew[i].Value);
            }
            else
            {
                _strBder_NowAbility.Append(_property.Value);
                _strBder_PromoteAbility.Append(_lztNew[i].Value);
            }
        }

        ExtendFunction.SetText(Layout(ePromote.Txt_PropertyName), _strBder_Name.ToString());
        ExtendFunction.SetText(Layout(ePromote.Txt_PropertyValue), _strBder_NowAbility.ToString());
        ExtendFunction.SetText(Layout(ePromote.Txt_PropertyValue_Promote), _strBder_PromoteAbility.ToString());

        //設置箭頭數量
        int _iconListAmount = Layout(ePromote.Arrow).transform.childCount - 1;
        int _showPoint = _amout + 1;
        for (int i = _iconListAmount; i >= 0; i--)
        {
            Layout(ePromote.Arrow).transform.GetChild(i).gameObject.SetActive((i < _showPoint));
        }

        //設置亮度提示
        int _starListAmount = Layout(ePromote.Star_Current).transform.childCount - 1;
        // Current stars light the first Star children and the preview lights one more: 2 stars
        // light 2 and 3. At max star both rows light the same count.
        int _startNum = _promoteEq.IsMaxStar() ?_promoteEq.Star: _promoteEq.Star + 1;
        for (int i = _starListAmount; i >= 0; i--)
        {
            //亮度提示
            Layout(ePromote.Star_Current).transform.GetChild(i).gameObject.SetActive((i < _promoteEq.Star));
            Layout(ePromote.Star_Promote).transform.GetChild(i).gameObject.SetActive((i < _startNum));
        }

        // Stored for OnClick_Promote. The button is greyed when items, the star cap or coins fail.
        m_isCanPromote = m_eqModule.IsEnoughItemToPromote(_promoteEq);
        Layout(ePromote.Click_Promote_Off).SetActive(!m_isCanPromote || _promoteEq.IsMaxStar() || !IsPlayerCoinsEnoughToPromote(_promoteEq));

        Layout(ePromote.Txt_PassiveSkill_Des).SetActive(_promoteEq.IsExistPassiveSkill());
        if (Layout(ePromote.Txt_PassiveSkill_Des).activeSelf)
        {
            ExtendFunction.SetText(Layout(ePromote.Txt_PassiveSkill_Des), _promoteEq.ToSkillDes());
        }
    }
    /// <summary>
    /// Overload bound to Review, used when a list click switches the promote target.
    /// </summary>
    void OnSettingPromoteLayout()
    {
        OnSettingPromoteLayout(eState.Review);
    }

    #endregion
    #region 分解佈局
    /// <summary>
    /// Nothing chosen gives a hint. Otherwise the module's chosen list goes through the epic/legend
    /// check and then the request. Success resets the count, the preview and the button, then
    /// refreshes counts and the list.
    /// </summary>
    void OnClick_Breakdown()
    {
        PlaySE("13_EquipBreakDown");
        if (m_bkEqCounter <= 0)
        {
            HintViewMessge(GetGameText(eGameText.DialogSentence.message_choose_break_equip));
        }
        else
        {
            List<Equip> _lzt_Breakdown_Batch_Eq = GetOnChosenBkEquip();
            OnCheckBreakdownEquip(_lzt_Breakdown_Batch_Eq, () =>
            {
                NetWork.RequestEquipsBreakdown(_lzt_Breakdown_Batch_Eq, () =>
                    {
                        m_bkEqCounter = 0;
                        UpdateEquipBreakdownCount();
                        OnUpdateBreakdownBtnState();
                        m_bkItems_review.OnResetBkItemCounter();
                        OnUpdateBreakdownEvent();
                    });
            });
        }
    }
    //其餘功能
    void OnClick_Breakdown_Batch()
    {
        // Opens the batch quality picker.
        PlaySE("01_ClickInto");
        m_view_breakdownFilter.OnSettingLayout();
    }
    /// <summary>
    /// Asks for confirmation when the list holds Gold or Purple equipment. Cancel runs the optional
    /// cancel action; otherwise the request runs at once.
    /// </summary>
    void OnCheckBreakdownEquip(List<Equip> iLzt_BreakdownEquips, System.Action iExecuteEvent, System.Action iCancelEvent = null)
    {
        if (IsExistEpicOrLegendEq(iLzt_BreakdownEquips))
        {
            GlobalUIModule.Ins.TwoBtnOKorNot_TextDialog(GetGameText(eGameText.DialogSentence.title_breakdown), GetGameText(eGameText.DialogSentence.message_breakdown_epic_equip), iExecuteEvent, iCancelEvent);
        }
        else
        {
            iExecuteEvent();
        }
    }
    //提供分解的功能extension
    void OnRequest_BreakdownBatch(List<Equip> iLzt_Breakdown_Batch_Equips)
    {
        // Sends the whole batch. Before sending, it records which batch equipment were also chosen
        // on the list, and after success removes each of them from the count and the preview. A
        // cancelled confirmation clears the picker's list, and the picker closes either way.
        OnCheckBreakdownEquip(iLzt_Breakdown_Batch_Equips, () =>
        {
            //提供外界資訊進行分解
            //找尋有被選中的
            List<Equip> _lzt_BeSelected_Eq = iLzt_Breakdown_Batch_Equips
            .FindAll((iEq) => { return iEq.IsChosen; });
            NetWork.RequestEquipsBreakdown(iLzt_Breakdown_Batch_Equips, () =>
            {
                int _removeAmount = _lzt_BeSelected_Eq.Count;
                if (_removeAmount > 0)
                {
                    for (int i = 0; i < _removeAmount; i++)
                    {
                        OnDecreaseBkEqCounter();
                        m_bkItems_review.RemoveBreakdownEquip(_lzt_BeSelected_Eq[i]);

                        OnUpdateBreakdownBtnState();
                    }
                }
                OnUpdateBreakdownEvent();
            });
        }, m_view_breakdownFilter.OnClearCacheBreakEq);
        m_view_breakdownFilter.CloseWindowView();
    }
    #endregion
    #region 繼承
    /// <summary>
    /// An inherit that gains no levels and no stars asks for confirmation first.
    /// </summary>
    void OnClick_Inherit()
    {
        PlaySE("05_ClickToUse2");

        if (m_inheritNeedItem.ImproveLv > 0 || m_inheritNeedItem.PromoteStar > 0)
        {
            OnRequestInherit();
        }
        else
        {
            GlobalUIModule.Ins.TwoBtnOKorNot_TextDialog(GetGameText(eGameText.DialogSentence.title_equip_worse), GetGameText(eGameText.DialogSentence.message_equip_worse), () =>
            {
                OnRequestInherit();
            });
        }
    }
    /// <summary>
    /// Records power, sends the worn and reviewed equipment, then updates the slot, list and red
    /// dots and hides the inherit page.
    /// </summary>
    void OnRequestInherit()
    {
        Equip _wearEq = GetWearEquipOnTargetEqNotch();
        SetTempRolePower();
        NetWork.RequestInheritEquip(NowOnSelectedRole(), _wearEq, m_nowReviewEquip, () =>
        {
            OnUpdateWearEqOnEqNotch();
            OnUpdateWearEqOnScroll();
            OnUpdateRedDot_Page_AllRoleIcon();
            Layout(eEquipPage.Inherit).SetActive(false);
        });
    }
    #endregion
    #region 穿戴功能
    /// <summary>
    /// Nothing better to wear gives a hint. After wearing, it refreshes slots, list, dots and
    /// power, then shows any destinies that the worn set activates.
    /// </summary>
    void OnClick_WearAutoBestEquips()
    {
        PlaySE("05_ClickToUse2");
        List<Equip> _lzt_bestEquips = GetBestEquips();

        if (_lzt_bestEquips.Count > 0)
        {
            SetTempRolePower();
            NetWork.RequestWearBestEquip(_lzt_bestEquips, NowOnSelectedRole(), () =>
            {
                OnUpdate_WearOrUnloadForSixEquipNotch();
                OnUpdateWearEqOnScroll();
                OnUpdateRedDot_Page_AllRoleIcon();

                OnUpdateTxt_FightingPower();
                ShowRolePowerChange();

                //進行新功能判斷
                GlobalUIModule.Ins.ShowNewDestiny(Singleton<Role_NewDestinyModule>.Ins.GetActiveRoleDestinyBy(NowOnSelectedRole(), _lzt_bestEquips));
            });
        }
        else
        {
            HintViewMessge(GetGameText(eGameText.DialogSentence.message_wear_best_equips));
        }
    }
    void OnClick_Filter()
    {
        PlaySE("01_ClickInto");
        m_view_Filter.OnSettingLayout();
    }
    /// <summary>
    /// The bound state is not used; wearing always uses the list equipment under review.
    /// </summary>
    void OnClick_WearEquip(eState ieState) 
    {
        PlaySE("05_ClickToUse2");
        OnReqWearEquip();
    }

    void OnReqWearEquip()
    {
        //目前網路互動為正常變更後，繪製為StartPage，因此先快取變更資訊。
        RoleMain _now_OnSelectedRole = NowOnSelectedRole();
        // Roles below the equipment's required level get a hint carrying that level.
        if (_now_OnSelectedRole.Level < m_nowReviewEquip.EquipDataSetting.RequireLv())
        {
            HintViewMessge(string.Format(GetGameText(eGameText.DialogSentence.message_equip_lv_needed), m_nowReviewEquip.EquipDataSetting.RequireLv()));
        }
        else
        {
            SetTempRolePower();
            // Uses the role cached above, so the destiny check after the response runs for the
            // role that made the request.
            NetWork.RequestWearEquip(m_nowReviewEquip, _now_OnSelectedRole, () =>
            {
                //Notch
                OnUpdateWearEqOnEqNotch();

                //Scroll
                OnUpdateWearEqOnScroll();

                OnUpdateRedDot_Page_AllRoleIcon();

                //檢查新功能
                GlobalUIModule.Ins.ShowNewDestiny(Singleton<Role_NewDestinyModule>.Ins.GetActiveRoleDestinyBy(_now_OnSelectedRole, new List<Equip>(){ m_nowReviewEquip }));
            });
        }
    }
    /// <summary>
    /// Unloads the worn equipment of the current part, then refreshes slot, list and dots.
    /// </summary>
    void OnClick_UnloadEquip(eState ieState)
    {
        PlaySE("05_ClickToUse2");
        SetTempRolePower();
        NetWork.RequestUnloadOneEquip(GetWearEquipOnTargetEqNotch(), NowOnSelectedRole(), () =>
        {
            //Notch
            OnUpdateUnloadEqOnEqNotch();

            //scroll
            OnUpdateUnloadEqOnScroll();

            OnUpdateRedDot_Page_AllRoleIcon();
        });
    }
    #endregion
    #region 強化功能
    /// <summary>
    /// Sends a one-level improve for the target recorded when the page opened or last switched.
    /// </summary>
    void OnClick_Improve()
    {
        PlaySE("12_EquipEnhance");
        //需要傳遞，操作嘗試要強化的裝備
        Equip _improveEquip = GetNowSelectedEquip(m_eReviewOrAtBody);

        //檢查強化需求
        OnCheckIsShowHintMessge_forImproveEq(_improveEquip, () =>
        {
            OnReqImproveEquip(m_eReviewOrAtBody, _improveEquip, 1);
        });
    }
    /// <summary>
    /// Passes the target mode as an int to the one-key window.
    /// </summary>
    void OnClick_Improve_oneKey()
    {
        PlaySE("01_ClickInto");
        m_view_OneKeyToImproveBest.ShowReviewWindow((int)m_eReviewOrAtBody);
    }

    /// <summary>
    /// The action runs only when the check shows no hint, meaning the state is None.
    /// </summary>
    void OnCheckIsShowHintMessge_forImproveEq(Equip iImproveEquip, System.Action iAfterCheckEvent)
    {
        //目前依狀態條件，返回錯誤代號
        if (!IsShowHintMessge_OnImproveEquip(iImproveEquip))
        {
            iAfterCheckEvent();
        }
    }

    /// <summary>
    /// 上面驗證通過之後傳遞
    /// </summary>
    /// <param name="iImproveEquip"></param>
    /// <param name="iImporveLv"></param>
    void OnReqImproveEquip(eState ieEnterState, Equip iImproveEquip, int iImporveLv)
    {
        // Power is recorded only for worn equipment, since only that changes the role's power.
        bool _isFocusAtBody = ieEnterState == eState.AtBody;
        if (_isFocusAtBody) { SetTempRolePower(); }

        // The flag tells whether the improved equipment became the best for its part; it decides
        // which red dots refresh.
        NetWork.RequestEquipImprove(iImproveEquip, iImporveLv, (iIsBecomeBestEq) =>
        {
            OnLoading();
            // Rebind restarts an animation that is already playing; otherwise activating the
            // object plays it.
            if(Layout(eImprove.Anima_ImproveEq).activeSelf)
            {
                Layout(eImprove.Anima_ImproveEq).GetComponent<Animator>().Rebind();
            }
            else
            {
                Layout(eImprove.Anima_ImproveEq).SetActive(true);
            }

            if (_isFocusAtBody)
            {
                //判斷是否需要更換強化Icon中的等級顯示
                OnUpdateImproveEqOnEqNotch();
            }
            else
            {
                OnUpdateRedDot_Page_AllRoleIcon();
            }

            //比較畫面也需更新Icon
            if (IsOnCompareLayout())
            {
                // Compare shows worn equipment on the left and list equipment on the right, so the
                // side to refresh follows the target.
                Layout((_isFocusAtBody) ? eCompare.CurrentEquip : eCompare.CompareEquip).GetComponent<EqIcon>().OnUpdateImprove();
                OnUpdateCompareProperty();
            }

            //換角紅點
            if (iIsBecomeBestEq)
            {
                //是否為目前角色的裝備

                if (_isFocusAtBody)
                {
                    // Worn equipment that became best refreshes the role dots; list equipment
                    // refreshes the dot of its part's slot.
                    OnUpdateRedDot_Page_MyRoleIcon();
                }
                else
                {
                    m_sixEquipNotch.OnUpdateRedDotBy(iImproveEquip.eEquipPart);
                }
            }

            // List, page and one-key window are redrawn. The effect UI then turns the loading view
            // off and, for worn equipment, shows the power change.
            OnUpdateImproveEqOnScroll(ieEnterState);
            OnSettingImproveLayout(iImproveEquip);

            if (m_view_OneKeyToImproveBest.IsActive()) { m_view_OneKeyToImproveBest.OnSettingLayout(); }
            OnImproveEffectUI(_isFocusAtBody, OffLoading);
        });
    }

    /// <summary>
    /// Shows the hint for a blocked state and returns true. Lack of coins opens the coin shop
    /// instead of a hint.
    /// </summary>
    bool IsShowHintMessge_OnImproveEquip(Equip iWannaImproveEquip)
    {
        switch (GetEnum_EqEnhanceState(iWannaImproveEquip))
        {
            case eEqEnhanceState.None:
                return false;
            case eEqEnhanceState.NotEnough_BySetting:
                HintViewMessge(eGameText.UIPhrase.CharacterGrowth.improve_to_limit_lv);
                break;
            case eEqEnhanceState.NotEnough_PlayerLv:
                HintViewMessge(eGameText.UIPhrase.CharacterGrowth.improve_max);
                break;
            case eEqEnhanceState.NotEnough_ImproveDust:
                HintViewMessge(GetGameText(eGameText.DialogSentence.message_powder_not_enough));
                break;
            case eEqEnhanceState.enhanceLv_Max:
                HintViewMessge(GetGameText(eGameText.DialogSentence.message_equip_lv_max));
                break;
            case eEqEnhanceState.NotEnough_Coin:
                VipModule.Ins.OpenBuyCurrencyWindow(eCurrencyType.Coin);
                break;
        }
        return true;
    }
    /// <summary>
    /// 判別傳入的兩個值哪個強化需求大還是相同。
    /// 1.強化等級阻礙 > 2.玩家等級阻礙 > 3.強化道具優先消耗。
    /// </summary>
    /// <param name="iEquip"></param>
    /// <returns></returns>
    eEqEnhanceState GetEnum_EqEnhanceState(Equip iEquip)
    {
        // Checks in this order: setting limit, player level, then the one-level cost. A dust cost
        // equal to int.MaxValue means max level. With dust 30 needed and 20 in the bag, the result
        // is NotEnough_ImproveDust even if coins are also short.
        eEqEnhanceState _returnState= eEqEnhanceState.None;
        if (!iEquip.IsLvImporveToSettingLimit())
        {
            _returnState = eEqEnhanceState.NotEnough_BySetting;
        }
        else if (!iEquip.IsPlayerLvEnoughImprove())
        {
            _returnState = eEqEnhanceState.NotEnough_PlayerLv;
        }
        else
        {
            ImproveCost _reqImproveCost = iEquip.GetEnhanceConsume();
            if (_reqImproveCost.Cost_Dust == int.MaxValue)
            {
                _returnState = eEqEnhanceState.enhanceLv_Max;
            }
            else if (_reqImproveCost.Cost_Dust > GetItem_ImproveDust().amount)
            {
                _returnState = eEqEnhanceState.NotEnough_ImproveDust;
            } 
            else if (PlayerModule.Ins.IsCoinNotEnoughToPay(_reqImproveCost.Cost_Coin))
            {
                _returnState = eEqEnhanceState.NotEnough_Coin;
            }
        }
        return _returnState;
    }
    #endregion
    #region 升階功能
    /// <summary>
    /// 取代強化道具判斷每個上限而進行顯示提示
    /// </summary>
    void OnClick_Promote()
    {
        // Checks items, then the star cap, then coins. A coin shortfall opens the shop and an item
        // shortfall shows a hint.
        PlaySE("10_MagnitudeUpgrade");
        //Condition check
        if (m_isCanPromote)
        {
            // Target picked by the mode recorded when the page opened or last switched.
            Equip _wannaPromoteEquip = GetNowSelectedEquip(m_eReviewOrAtBody);
            if (!_wannaPromoteEquip.IsMaxStar())
            {
                if (IsPlayerCoinsEnoughToPromote(_wannaPromoteEquip))
                {
                    CheckIsShowDialogueForConsumeEq(() =>
                    {
                        // Power is recorded only for worn equipment.
                        bool _isFocusAtBody = m_eReviewOrAtBody == eState.AtBody;
                        if (_isFocusAtBody) { SetTempRolePower(); }

                        // Sends the equipment and the current consume list; the callback flag says
                        // whether it became best.
                        NetWork.RequestEquipPromote(_wannaPromoteEquip, m_promoteItems.GetLzt_ConsumeEq(), (iIsBecomeBestEq) =>
                        {
                            OnLoading();
                            //Animation
                            if (Layout(ePromote.Anima_PromoteEq).activeSelf)
                            {
                                Layout(ePromote.Anima_PromoteEq).GetComponent<Animator>().Rebind();
                            }
                            else
                            {
                                Layout(ePromote.Anima_PromoteEq).SetActive(true);
                            }
                            if (_isFocusAtBody)
                            {
                                OnUpdatePromoteEqOnEqNotch();
                            }
                            else
                            {
                                OnUpdateRedDot_Page_AllRoleIcon();
                            }
                            //比較畫面也需更新Icon
                            if (IsOnCompareLayout()) { OnSettingCompareLayout(); }

                            //角色紅點
                            if (iIsBecomeBestEq)
                            {
                                if (_isFocusAtBody)
                                {
                                    OnUpdateRedDot_Page_MyRoleIcon();
                                }
                                else
                                {
                                    m_sixEquipNotch.OnUpdateRedDotBy(_wannaPromoteEquip.eEquipPart);
                                }
                            }
                            // The promoted cell's mark and the page are redrawn before the
                            // consumed equipment are removed from the list and the effect UI
                            // plays.
                            OnUpdatePromoteEqOnScroll(m_eReviewOrAtBody);
                            OnSettingPromoteLayout(m_eReviewOrAtBody);
                            OnRemoveEqOnScroll(m_eReviewOrAtBody, m_promoteItems.GetLzt_ConsumeEq());
                            OnPromoteEffectUI(_isFocusAtBody, OffLoading);
                        });
                    });
                }
                else 
                {
                    VipModule.Ins.OpenBuyCurrencyWindow(eCurrencyType.Coin);
                }
            }
            else
            {
                HintViewMessge(eGameText.UIPhrase.CharacterGrowth.rank_up_max);
            }
        }
        else
        {
            HintViewMessge(GetGameText(eGameText.DialogSentence.message_rank_up_material_enough));
        }
    }

    //-----------------
    Global_MainUI_StarOrStrengthSuccess m_effectUI;
    /// <summary>
    /// Resource names for the improve and promote success effects.
    /// </summary>
    void OnImproveEffectUI(bool iIsShowRolePowerChange, System.Action iCreateOverCallBack) { OnCreateOrUpdateEffectUI("Global_Strengthen", iIsShowRolePowerChange, iCreateOverCallBack); }
    void OnPromoteEffectUI(bool iIsShowRolePowerChange, System.Action iCreateOverCallBack) { OnCreateOrUpdateEffectUI("Global_StarUP", iIsShowRolePowerChange, iCreateOverCallBack); }
    /// <summary>
    /// The first call creates the effect UI and, when asked, shows the power change from its
    /// animation event. Later calls reuse it with a delayed close and show the change at once. The
    /// callback always runs, which turns the loading view off.
    /// </summary>
    void OnCreateOrUpdateEffectUI(string iResource, bool iIsShowRolePowerChange, System.Action iCreateOverCallBack)
    {
        // The Unity null check is also true when the stored effect UI was destroyed, so a new one
        // is created then.
        if (!m_effectUI)
        {
            //如果特效不存在，創建。
            UIPrefabCreatorModule.Ins.CreateUI_OnStack<Global_MainUI_StarOrStrengthSuccess>(iResource, (iUIView) => 
            {
                m_effectUI = iUIView;
                iCreateOverCallBack();
                if (iIsShowRolePowerChange)
                {
                    iUIView.OnAnimaWayEvent(ShowRolePowerChange);
                }
            });
        }
        else
        {
            //顯示戰鬥力。
            iCreateOverCallBack();
            // Reuses the existing effect and schedules its close.
            m_effectUI.OnDelayClose();
            if (iIsShowRolePowerChange)
            {
                ShowRolePowerChange();
            }
        }
    }
    #endregion
    #endregion
}
