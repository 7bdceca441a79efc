/*
 * Holds the player's month-card states, ordered by the settings table's listOrder, and answers
 * red-dot and day queries from them. SetMonthInfo appends server entries that match a configured
 * card, so RestMonthInfoClassList must run before a fresh load or entries accumulate. SetIsReceive
 * and SetIsActivity change flags on the stored entries.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using com.teldatia.game.protobuf;

public class MonthCardModule : DataModuleBase
{
    private List<MonthInfoClass> m_monthInfoClassList = new List<MonthInfoClass>();

    #region  功能實作
    public void SetMonthInfo(List<MonthInfoClass> iMonthInfoList)
    {
        List<MonthCardData> _dataList = Singleton<SettingsModule>.Ins.GetSettingsData<MonthCardData>().OrderBy((MonthCardData x) => { return x.listOrder; }).ToList();

        foreach (var _data in _dataList)
        {
            // Server entries with no matching configured card are skipped, and so are configured
            // cards the server did not send.
            MonthInfoClass _mic = iMonthInfoList.FirstOrDefault((MonthInfoClass _iData) =>
            {
                return _iData.monthInfoID == _data.monthCardID;
            });

            if (null != _mic)
            {
                m_monthInfoClassList.Add(_mic);
            }
        }

    }

    public List<MonthInfoClass> GetMonthInfoClassList()
    {
        return m_monthInfoClassList;
    }

    public void RestMonthInfoClassList()
    {
        m_monthInfoClassList.Clear();
    }

    public MonthCardData GetMonthCardData(int iMonthCardID)
    {
        var _monthCardDatas = Singleton<SettingsModule>.Ins.GetSettingsData<MonthCardData>().ToList();

        return _monthCardDatas.FirstOrDefault((MonthCardData _iData) =>
        {
            return _iData.monthCardID == iMonthCardID;
        });
    }

    public void SetIsReceive(int iMonthCardID)
    {
        // Expects a loaded entry with this ID. With none, FirstOrDefault returns null and setting
        // the field throws NullReferenceException.
        m_monthInfoClassList.FirstOrDefault((MonthInfoClass _iData) =>
        {
            return _iData.monthInfoID == iMonthCardID;
        }).isReceive = 1;
    }

    public void SetIsActivity(int iMonthCardID)
    {
        m_monthInfoClassList.FirstOrDefault((MonthInfoClass _iData) =>
        {
            return _iData.monthInfoID == iMonthCardID;
        }).isActivity = 1;
    }

    public eRedDotState IsCanReceiveStauts()
    {
        // On when at least one card is activated but not yet received.
        int _tempCanReceiveListCount = m_monthInfoClassList.FindAll((MonthInfoClass _iData) =>
        {
            return _iData.isActivity == 1 && _iData.isReceive == 0;
        }).Count;

        return _tempCanReceiveListCount > 0 ? eRedDotState.On : eRedDotState.Off;
    }

    public int GetCanReceiveMaxDay()
    {
        int _tempMaxDay = 0;
        List<MonthInfoClass> _tempCanReceiveList = m_monthInfoClassList.FindAll((MonthInfoClass _iData) =>
        {
            return _iData.isActivity == 1;
        });

        if (null != _tempCanReceiveList && _tempCanReceiveList.Count > 0)
        {
            // Largest days value among activated cards; for example, activated cards with 30 and 7
            // days give 30. The result is 0 when no card is activated.
            _tempMaxDay = _tempCanReceiveList.OrderByDescending((MonthInfoClass x) => { return x.days; }).ToList()[0].days;
        }

        return _tempMaxDay;
    }

    #endregion
}
