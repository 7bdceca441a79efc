using System;
using UnityEngine;

/// <summary>
/// An area's star chest: it shows whether its star reward can be taken, and a click hands that
/// state to the owner's callback.
/// </summary>
public class BtnChest : MonoBehaviour
{
    private StageAreaData m_areaData;
    private StageModule.eStarChestLv m_chestLv;
    private Action<bool> m_onClickCallback;

    public void Init(StageAreaData iAreaData, StageModule.eStarChestLv ieChestLv, Action<bool> iOnClickCallback)
    {
        m_areaData = iAreaData;
        m_chestLv = ieChestLv;
        m_onClickCallback = iOnClickCallback;
        ExtendFunction.GetorAddComponent<BtnClickEvent>(gameObject).OnBtnClickCall = OnClick_Chest;
    }

    /// <summary>此寶箱的獎勵狀態 (receiveStarReward 中的 StageModule.eMapRewardType)</summary>
    private StageModule.eMapRewardType GetRewardType()
    {
        int _idx = (int)m_chestLv;
        if (m_areaData == null || _idx >= m_areaData.receiveStarReward.Count)
        {
            return StageModule.eMapRewardType.None;
        }
        return (StageModule.eMapRewardType)m_areaData.receiveStarReward[_idx];
    }

    private void OnClick_Chest()
    {
        if (m_onClickCallback != null)
        {
            m_onClickCallback(GetRewardType() == StageModule.eMapRewardType.CanReceive);
        }
    }
}
