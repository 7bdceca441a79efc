/*
 * Shows the result of a sweep. Awake resolves the buttons and objects by name and writes the
 * sweep-again label, and Start wires the two buttons. SetSweepAccount fills the scroll list
 * through N_ShowReward, which adds one reward cell per sweep every 0.2 seconds. It then adds a
 * merged summary cell when StageModule's result list holds an extra entry, followed by the
 * completion effect. Finally it clears the alpha loading view and calls back. The again button
 * asks the active SectionReady_OB to sweep again and closes this view, while the close button only
 * closes it.
 */
using com.teldatia.game.protobuf;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 關卡掃蕩獲得獎勵UI介面
/// </summary>
public class Stage_ConfirmCancelBox_UIView : MainUIBase
{
    /// <summary>
    /// The values index m_btnList, so the names given in Awake must stay in this order.
    /// </summary>
    private enum eSweepReward_BtnGroup
    {
        None = -1,
        Btn_SweepAgain = 0,
        Btn_SweepClose,
        Max
    }

    /// <summary>
    /// The values index m_gameObjectList, which Awake fills from a name list in the same order. For
    /// example, Obj_Sweep8 is index 6, the object named 8.
    /// </summary>
    private enum eSweepReward_ObjGroup
    {
        None = -1,
        Txt_Number = 0,
        Txt_TipTxt,
        Obj_Tip,
        Obj_SweepScrollView,
        Obj_SweepContent,
        Obj_Sweep4,
        Obj_Sweep8,
        Obj_Sweep12,
        Obj_SweepComplete,
        Max
    }

    private GameObject[] m_btnList;
    private GameObject[] m_gameObjectList;

    private StageModule m_stageModule;

    #region MonoBehaviour
    private void Awake()
    {
        m_btnList = GetGOs(new string[] { "Again_Btn", "Close_Btn" });
        m_gameObjectList = GetGOs(new string[] { "TtileSweep_Text", "tip_text", "tip", "Bg_Mask", "content", "4", "8", "12", "Anima_Level_SweepSuccess" });
        m_stageModule = Singleton<StageModule>.Ins;

        int _sweepTime;

        // Daily and Activity ten-sweeps use the area's arealimit as the count. Every other case
        // uses the sweepType enum value itself as the count shown on the again button.
        if ((m_stageModule.nowStageDifficulty == eStageDifficulty.Daily || m_stageModule.nowStageDifficulty == eStageDifficulty.Activity) && m_stageModule.sweepType == StageModule.eSweepType.Ten)
        {
            _sweepTime = m_stageModule.nowDailySection.areaID.arealimit;
        }
        else
        {
            _sweepTime = (int)m_stageModule.sweepType;
        }
        GetGO(m_btnList[(int)eSweepReward_BtnGroup.Btn_SweepAgain].transform, "Again_Text").GetComponent<Text>().text = (string.Format(GetGameText(eGameText.UIPhrase.Stage.sweep_again), _sweepTime.ToString()));
    }

    private void Start()
    {
        for (int i = 0; i < (int)eSweepReward_BtnGroup.Max; i++)
        {
            // Each button passes its own enum value to OnBtnClick. UIInitEnd is called only after
            // both buttons are wired.
            m_btnList[i].AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj<eSweepReward_BtnGroup>((eSweepReward_BtnGroup)i, OnBtnClick, "-1");
        }

        UIInitEnd();
    }
    #endregion
    #region Override
    public override void OnCreateUISend(params object[] iObject)
    {
    }
    public override void OnUpdateUI(Type iDestroyUIClassType, params object[] iObject)
    {
    }
    public override void OnEscKeyCalled()
    {
        DesrtoyUIView_MySelf();
    }
    public override void OnUIMessage(params object[] iObject)
    {
    }
    public override void OnDirectlyCloseThisUI()
    {
        Destroy(gameObject);
    }
    #endregion
    #region UIView介面
    public void SetSweepAccount(Action iCallBack)
    {
        // The module's result list is padded in place with empty results until it has one entry
        // per sweep, so N_ShowReward can index up to sweepTimes - 1. Entries beyond sweepTimes are
        // kept and become the summary cell.
        int _sweepTimes = m_stageModule.sweepTimes;
        m_gameObjectList[(int)eSweepReward_ObjGroup.Txt_Number].GetComponent<Text>().text = (string.Format(GetGameText(eGameText.UIPhrase.Stage.sweep_count), _sweepTimes.ToString()));
        List<GetObjClass> _sweepSectionResList = m_stageModule.sweepSectionResList;

        while (_sweepSectionResList.Count < _sweepTimes)
        {
            _sweepSectionResList.Add(new GetObjClass());
        }

        StartCoroutine(N_ShowReward(_sweepSectionResList, iCallBack));
    }
    #endregion
    #region fun
    /// <summary>
    /// Picks the cell template by total reward count. Up to 4 uses Obj_Sweep4, 5 to 8 uses
    /// Obj_Sweep8, and more than 8 uses Obj_Sweep12, so 6 rewards give Obj_Sweep8.
    /// </summary>
    private GameObject GetRewardCell(int iCount)
    {
        if (iCount > 8)
        {
            return m_gameObjectList[(int)eSweepReward_ObjGroup.Obj_Sweep12];
        }

        if (iCount > 4)
        {
            return m_gameObjectList[(int)eSweepReward_ObjGroup.Obj_Sweep8];
        }

        return m_gameObjectList[(int)eSweepReward_ObjGroup.Obj_Sweep4];
    }

    public int GetObjClassAllObjectCount(GetObjClass iGetObjClass)
    {
        // Counts list entries, not amounts, across items, equipment, gems, roles and costumes.
        int _Count = 0;
        _Count += iGetObjClass.itemList.Count;
        _Count += iGetObjClass.equipList.Count;
        _Count += iGetObjClass.gemList.Count;
        _Count += iGetObjClass.roleList.Count;
        _Count += iGetObjClass.costumeList.Count;
        return _Count;
    }

    private IEnumerator N_ShowReward(List<GetObjClass> iSweepSectionResList, Action iCallBack)
    {
        yield return null;

        int _sweepTimes = m_stageModule.sweepTimes;

        for (int _i = 0; _i < _sweepTimes; _i++)
        {
            // Each sweep gets a cell numbered from 1, followed by a 0.2-second pause. After the
            // pause the scroll view is set to the bottom so the newest cell is visible.
            GameObject _gameObject = Instantiate(GetRewardCell(GetObjClassAllObjectCount(iSweepSectionResList[_i])));
            Utility.AddChild(_gameObject, m_gameObjectList[(int)eSweepReward_ObjGroup.Obj_SweepContent], false);
            _gameObject.SetActive(true);
            SweepRewardCell_SubUI _sweepRewardCell_SubUI = _gameObject.AddComponent<SweepRewardCell_SubUI>();
            _sweepRewardCell_SubUI.Init(_i + 1, iSweepSectionResList[_i]);
            yield return new WaitForSeconds(0.2f);
            m_gameObjectList[(int)eSweepReward_ObjGroup.Obj_SweepScrollView].GetComponent<ScrollRect>().verticalNormalizedPosition = 0f;
        }

        // An entry after the last sweep is the summary. Items sharing an itemID are merged into
        // the first such entry by adding amounts, so entries of one ID with 3 and 2 become one
        // entry with 5. Only itemList is merged, and the merged list replaces it in place.
        if (iSweepSectionResList.Count > _sweepTimes)
        {
            GetObjClass _lastGetObjClass = iSweepSectionResList[_sweepTimes];
            List<ItemClass> _itemClassList = new List<ItemClass>();
            foreach (var item in _lastGetObjClass.itemList)
            {
                ItemClass _itemClass = _itemClassList.FirstOrDefault(x => x.itemID == item.itemID);
                if (_itemClass == null)
                {
                    _itemClassList.Add(item);
                    continue;
                }
                _itemClass.itemAmount += item.itemAmount;
            }
            _lastGetObjClass.itemList.Clear();
            _lastGetObjClass.itemList.AddRange(_itemClassList);
            GameObject _gameObject = Instantiate(GetRewardCell(GetObjClassAllObjectCount(_lastGetObjClass)));
            Utility.AddChild(_gameObject, m_gameObjectList[(int)eSweepReward_ObjGroup.Obj_SweepContent], false);
            _gameObject.SetActive(true);
            SweepRewardCell_SubUI _sweepRewardCell_SubUI = _gameObject.AddComponent<SweepRewardCell_SubUI>();
            // The summary cell uses the Init overload that takes no sweep number.
            _sweepRewardCell_SubUI.Init(iSweepSectionResList[_sweepTimes]);
        }

        // The completion effect is cloned last so that it sits at the end of the list, and the
        // scroll view is then set to the bottom once more.
        GameObject _Obj_SweepComplete = Instantiate(m_gameObjectList[(int)eSweepReward_ObjGroup.Obj_SweepComplete]);
        Utility.AddChild(_Obj_SweepComplete, m_gameObjectList[(int)eSweepReward_ObjGroup.Obj_SweepContent], false);
        _Obj_SweepComplete.SetActive(true);
        m_gameObjectList[(int)eSweepReward_ObjGroup.Obj_SweepScrollView].GetComponent<ScrollRect>().verticalNormalizedPosition = 0f;

        // The loading view is cleared and the broadcast shown only after every cell exists, and
        // iCallBack runs last.
        Singleton<LoadingViewModule>.Ins.AlphaLoading(false);

        Singleton<BroadcastResNetWorkModule>.Ins.ShowBroadcast();
        if (iCallBack != null)
        {
            iCallBack();
        }
    }

    private IEnumerator ShowReward(List<GetObjClass> iSweepSectionResList, Action iCallBack)
    {

        int _i = 0;
        int _sweepTimes = m_stageModule.sweepTimes;

        while (_i < _sweepTimes)
        {
            GameObject _gameObject = Instantiate(GetRewardCell(GetObjClassAllObjectCount(iSweepSectionResList[_i])));
            Utility.AddChild(_gameObject, m_gameObjectList[(int)eSweepReward_ObjGroup.Obj_SweepContent], false);
            _gameObject.SetActive(true);
            SweepRewardCell_SubUI _sweepRewardCell_SubUI = _gameObject.AddComponent<SweepRewardCell_SubUI>();
            _sweepRewardCell_SubUI.Init(_i + 1, iSweepSectionResList[_i]);
            _i++;
            m_gameObjectList[(int)eSweepReward_ObjGroup.Obj_SweepScrollView].GetComponent<ScrollRect>().verticalNormalizedPosition = 0f;
            yield return new WaitForSeconds(0.2f);
        }
        m_gameObjectList[(int)eSweepReward_ObjGroup.Obj_SweepScrollView].GetComponent<ScrollRect>().verticalNormalizedPosition = 0f;


        GameObject _Obj_SweepComplete = Instantiate(m_gameObjectList[(int)eSweepReward_ObjGroup.Obj_SweepComplete]);
        Utility.AddChild(_Obj_SweepComplete, m_gameObjectList[(int)eSweepReward_ObjGroup.Obj_SweepContent], false);
        _Obj_SweepComplete.SetActive(true);

        yield return new WaitForSeconds(0.2f);
        m_gameObjectList[(int)eSweepReward_ObjGroup.Obj_SweepScrollView].GetComponent<ScrollRect>().verticalNormalizedPosition = 0f;



        if (iSweepSectionResList.Count > _sweepTimes)
        {
            GetObjClass _lastGetObjClass = iSweepSectionResList[_sweepTimes];
            List<ItemClass> _itemClassList = new List<ItemClass>();
            foreach (var item in _lastGetObjClass.itemList)
            {
                ItemClass _itemClass = _itemClassList.FirstOrDefault(x => x.itemID == item.itemID);
                if (_itemClass == null)
                {
                    _itemClassList.Add(item);
                    continue;
                }
                _itemClass.itemAmount += item.itemAmount;
            }
            _lastGetObjClass.itemList.Clear();
            _lastGetObjClass.itemList.AddRange(_itemClassList);
            GameObject _gameObject = Instantiate(GetRewardCell(GetObjClassAllObjectCount(_lastGetObjClass)));
            Utility.AddChild(_gameObject, m_gameObjectList[(int)eSweepReward_ObjGroup.Obj_SweepContent], false);
            _gameObject.SetActive(true);
            SweepRewardCell_SubUI _sweepRewardCell_SubUI = _gameObject.AddComponent<SweepRewardCell_SubUI>();
            _sweepRewardCell_SubUI.Init(iSweepSectionResList[_sweepTimes]);
        }

        yield return new WaitForSeconds(0.2f);

        m_gameObjectList[(int)eSweepReward_ObjGroup.Obj_SweepScrollView].GetComponent<ScrollRect>().verticalNormalizedPosition = 0f;

        Singleton<LoadingViewModule>.Ins.AlphaLoading(false);

        Singleton<BroadcastResNetWorkModule>.Ins.ShowBroadcast();

        yield return null;
    }
    #endregion

    #region Event
    private void OnBtnClick(bool iBtnStatus, eSweepReward_BtnGroup iEnumOnBtnClick)
    {
        switch (iEnumOnBtnClick)
        {

            // Sweep again turns on the loading view, sends SweepAgain to the active
            // SectionReady_OB and then closes this view.
            case eSweepReward_BtnGroup.Btn_SweepAgain:
                Singleton<SoundModule>.Ins.PlaySE("01_ClickInto", "");
                Singleton<LoadingViewModule>.Ins.Loading(true);
                Singleton<UIViewMessage>.Ins.SendUIMessageToActiveUI_AsyncOneToOne<SectionReady_OB>(StageModule.eStageUIMessageType.SweepAgain);
                DesrtoyUIView_MySelf();
                break;
            case eSweepReward_BtnGroup.Btn_SweepClose:
                Singleton<SoundModule>.Ins.PlaySE("02_ClickBack", "");
                DesrtoyUIView_MySelf();
                break;
            default:
                break;
        }
    }
    #endregion

    /// <summary>
    /// Makes the tip container visible and writes the text into it. Nothing in this class hides the
    /// tip again.
    /// </summary>
    public void SetTip(string iTipTxt)
    {
        m_gameObjectList[(int)eSweepReward_ObjGroup.Obj_Tip].SetActive(true);
        m_gameObjectList[(int)eSweepReward_ObjGroup.Txt_TipTxt].GetComponent<Text>().text = iTipTxt;
    }

}
