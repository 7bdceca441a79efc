/*
 * Shows the boss held in YimoBattleModule.NowBossData: its render-texture camera, its name and
 * level text, and one button slot per part. Awake finds the child objects by name. InitBossInfo
 * then stores the click callback, creates the camera once or turns the existing one back on, and
 * calls UpdateBossInfo. UpdateBossInfo reads the boss again on every call and rewrites the texts
 * and each part's slot, so it can be called again to refresh the panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 逸魔主畫面的魔王區：3D 魔王鏡頭、魔王名稱等級與各部位的血量按鈕。
/// 部位按鈕依部位的 partUIPosition 放在 Root_Part 底下的第幾個子物件。
/// </summary>
public class YimoBossInfo_SubUI : SubUIBase
{
    /// <summary>
    /// Filled only by the CreateRTCamera callback. Until that callback runs, the field stays null
    /// and UpdateBossInfo skips the camera.
    /// </summary>
    private GameObject m_threeDSceneCamera;
    /// <summary>
    /// Part buttons invoke this, so InitBossInfo must run before any part can be clicked.
    /// </summary>
    private Action<YimoBossPartMember> m_onClickPart;

    private GameObject m_txt_BossName;
    private GameObject m_txt_BossLv;
    private GameObject m_root_Part;

    /// <summary>魔王的 RT 鏡頭，進入編隊前由主畫面關閉</summary>
    public GameObject ThreeDSceneCamera
    {
        get { return m_threeDSceneCamera; }
    }

    void Awake()
    {
        // These lookups happen once, and UpdateBossInfo and SetPart rely on them, so Awake must
        // come before any refresh.
        m_txt_BossName = GetGO(transform, "Text_BossName");
        m_txt_BossLv = GetGO(transform, "Text_BossLv");
        m_root_Part = GetGO(transform, "Root_Part");
    }

    public void InitBossInfo(Action<YimoBossPartMember> iOnClickPart)
    {
        m_onClickPart = iOnClickPart;

        YimoBossMember _boss = Singleton<YimoBattleModule>.Ins.NowBossData;
        // A camera is requested only when none exists yet and a boss is present. Later calls reuse
        // the stored camera.
        if (m_threeDSceneCamera == null && _boss != null)
        {
            Singleton<UIPrefabCreatorModule>.Ins.CreateRTCamera(_boss.BossData.uiRTCamera, (GameObject iCameraGO) =>
            {
                m_threeDSceneCamera = iCameraGO;
                m_threeDSceneCamera.SetActive(true);
            });
        }
        else if (m_threeDSceneCamera != null)
        {
            m_threeDSceneCamera.SetActive(true);
        }

        UpdateBossInfo();
    }

    public void UpdateBossInfo()
    {
        YimoBossMember _boss = Singleton<YimoBattleModule>.Ins.NowBossData;
        if (_boss == null)
        {
            return;
        }

        // Turns the camera back on if it was switched off while this panel stayed open.
        if (m_threeDSceneCamera != null && !m_threeDSceneCamera.activeSelf)
        {
            m_threeDSceneCamera.SetActive(true);
        }

        ExtendFunction.SetText(m_txt_BossName, _boss.BossData.bossName);
        // The lv_text phrase serves as a format string, with BossNowLv filled into its
        // placeholder.
        ExtendFunction.SetText(m_txt_BossLv, string.Format(GetGameText(eGameText.UIPhrase.Global.lv_text), Singleton<YimoBattleModule>.Ins.BossNowLv));

        // Only slots for parts in this list are activated. Other slots keep their current state.
        foreach (YimoBossPartMember _part in _boss.Parts)
        {
            SetPart(_part);
        }
    }

    private void SetPart(YimoBossPartMember iPart)
    {
        // A negative partUIPosition means the part has no slot. Otherwise it must be below
        // Root_Part's child count, or GetChild fails.
        if (m_root_Part == null || iPart.PartData.partUIPosition < 0)
        {
            return;
        }

        GameObject _partGo = m_root_Part.transform.GetChild(iPart.PartData.partUIPosition).gameObject;
        _partGo.SetActive(true);
        ExtendFunction.SetText(GetGO(_partGo.transform, "Text_Name"), iPart.PartData.partName);

        GameObject _hpGo = GetGO(_partGo.transform, "Img_Hp");
        if (_hpGo != null)
        {
            // The fill comes from YimoHpRate, so a stored rate of 2500 gives 0.25.
            SetImageFillment(_hpGo.GetComponent<Image>(), iPart.YimoHpRate);
        }

        GameObject _brokenGo = GetGO(_partGo.transform, "Broken");
        if (_brokenGo != null)
        {
            _brokenGo.SetActive(iPart.IsBroken);
        }

        // 已打壞的部位不能再挑戰
        _partGo.GetorAddComponent<BtnClickEvent>().OnBtnClickCall = () =>
        {
            // The handler is assigned rather than added, so each refresh replaces the old one with
            // the latest part object.
            if (iPart.IsBroken)
            {
                return;
            }
            PlaySE("01_ClickInto");
            m_onClickPart(iPart);
        };
    }
}
