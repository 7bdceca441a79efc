/*
 * A skill icon built from three asynchronously loaded parts: the main picture, the skill-type
 * badge and the attack-type marker. InitSkillIcon clears three ready flags and starts all three
 * loads; each finished part sets its flag and calls CheckAllSubLoadReady_AndOutCallBack, which
 * fires the outer callback only once all three are ready. The picture and type loads tag each
 * request with its asset ID and destroy any result that no longer matches the latest request, so a
 * quick re-init does not attach an old picture. It also attaches a long-press tip.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SkillIcon : IconBase
{
    // ===== Temp Data Value =====
    private GameObject m_iconPictureRoot                     = null;
    private GameObject m_iconSkillTypeRoot                   = null;
    private GameObject m_iconSkillUsageRoot                  = null;
    /// <summary>
    /// Latest requested IDs; load results are compared with these, ignoring case.
    /// </summary>
    private string     m_last_IconAssetID                    = string.Empty;
    private string     m_last_SkillTypeIconAssetID           = string.Empty;

    // ===== Other =====
    private Skill               m_skill                      = null;
    /// <summary>
    /// One flag per loaded part; CheckAllSubLoadReady_AndOutCallBack needs all three set.
    /// </summary>
    private bool                m_iconReady                  = false;
    private System.Action<Skill, SkillIcon> m_outCallBack    = null;
    private bool                m_iconUsageTypeReady         = false;
    private bool                m_iconTypeReady              = false;
    /// <summary>
    /// Each value needs a case in SetAllControls_Close, or the default branch logs an error.
    /// </summary>
    private enum eSkillControls
    {
        Lv,        //小圖版面左下角等級文字，
        Lock       //技能鎖定圖標，
    }

    void Awake()
    {
        m_iconPictureRoot = GetGO(transform, "icon_img_root");
        m_iconSkillTypeRoot = GetGO(transform, "icon_type_root");
        m_iconSkillUsageRoot = GetGO(transform, "icon_type_root");

        SetAllControls_Close();
    }

    private void SetAllControls_Close()
    {
        foreach (var item in Enum.GetValues(typeof(eSkillControls)))
        {
            switch ((eSkillControls)item)
            {
                case eSkillControls.Lv:
                    GetGO("LvText").gameObject.SetActive(false);
                    break;
                case eSkillControls.Lock:
                    GetGO("LockSkill").gameObject.SetActive(false);
                    break;
                default:
                    Debug.LogError(item + "尚未定義關閉的實做方法");
                    break;
            }
        }
    }

    private void ChangeIconPicture(string iIconAssetID, System.Action iCallback)
    {
        // "-1" marks a missing picture: the part counts as ready without loading, but only when a
        // callback was given.
        if (iIconAssetID == "-1")
        {
            Debug.LogError("要讀取的資源圖不存在" + iIconAssetID);
            if (iCallback != null)
            {
                m_iconReady = true;
                iCallback();
            }
            return;
        }

        // Stored before the async load, so an earlier request still pending is seen as old when it
        // finishes.
        m_last_IconAssetID = iIconAssetID;

        Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab_withCustomObj(
            iIconAssetID,
            iIconAssetID,
            (GameObject iNewIconPicture,string iCustomStr) =>
            {
                // Attaches only if the result matches the latest request; otherwise, or with no
                // root, the loaded object is destroyed.
                if (m_iconPictureRoot != null && iCustomStr.ToLower() == m_last_IconAssetID.ToLower())
                {
                    Utility.AddChild_OnlyMe(iNewIconPicture, m_iconPictureRoot);
                    if (iCallback != null)
                    {
                        m_iconReady = true;
                        iCallback();
                    }
                }
                else
                {
                    UnityEngine.Object.Destroy(iNewIconPicture);
                }
            }
            );
    }

    private void CheckAllSubLoadReady_AndOutCallBack()
    {
        // For example, with picture and type ready but the attack marker still loading, nothing
        // happens; the third completion fires the callback.
        if (m_iconReady == true &&
            m_iconTypeReady == true &&
            m_iconUsageTypeReady == true &&
            m_outCallBack != null)
        {
            // Hides the level and lock controls each time, so SetLv or SetLockStatus calls made
            // before this point are undone; set them in or after the outer callback.
            SetAllControls_Close();
            m_outCallBack(m_skill, this);
        }
    }

    private void SetAllSubLoadStatusFalse()
    {
        m_iconReady = false;
        m_iconTypeReady = false;
        m_iconUsageTypeReady = false;
    }

    public void InitSkillIcon(Skill iSkill,
                              RoleMain iRoleMain,
                              Action<Skill, SkillIcon> iOutCallBack = null)
    {
        // Only logs; the iSkill.SkillData access below then throws on null.
        if (iSkill == null) { Debug.LogError("技能元件，Init傳入資料是Null"); }
        m_outCallBack = iOutCallBack;
        m_skill = iSkill;

        // Cleared before any load starts, so flags from an earlier init cannot satisfy the ready
        // check.
        SetAllSubLoadStatusFalse();
        // Reads m_skill, so it must follow the assignment above.
        SetActive_SpecialSkillAnima();

        CheckAndSet_IconDebugText(iSkill.SkillData.skillID.ToString(),
                                  iSkill.SkillData.skillIcon);

        ChangeIconPicture(iSkill.SkillData.skillIcon, 
                          CheckAllSubLoadReady_AndOutCallBack);

        ChangeSkillTypePicture(iSkill,
                               CheckAllSubLoadReady_AndOutCallBack);

        ChangeSkillUsageTypePicture(iSkill,
                                    CheckAllSubLoadReady_AndOutCallBack);

        // 設置長按小窗
        ExtendFunction.GetorAddComponent<Global_MainUI_LongPress_Tip>(this.gameObject).
            SetData(iSkill, iRoleMain);
    }

    private void ChangeSkillTypePicture(Skill iSkill, System.Action iCallback)
    {
        // Stays "-1" for skill types not listed below, and no badge is loaded.
        string _assetID = "-1";

        switch (iSkill.SkillType)
        {
            case SkillEnum.eSkillType.active://主動技能，類型：A主動技
                _assetID = "Skill_type_A";
                break;
            case SkillEnum.eSkillType.loop://迴圈，類型：L主動技
                _assetID = "Skill_type_L";
                break;
            case SkillEnum.eSkillType.passive1://被動一技能，類型：P被動技
            case SkillEnum.eSkillType.passive2://被動二技能，類型：P被動技
                _assetID = "Skill_type_P";
                break;
            // step2, awake and awakeSub all use the Ex badge.
            case SkillEnum.eSkillType.step2://1分81秒覺醒技能，類型：EX被動技
            case SkillEnum.eSkillType.awake://覺醒技能，類型：EX被動技
            case SkillEnum.eSkillType.awakeSub:
                _assetID = "Skill_type_Ex";
                break;
        }

        // Unlisted types count as ready at once, when a callback was given.
        if (_assetID == "-1")
        {
            if (iCallback != null)
            {
                m_iconTypeReady = true;
                iCallback();
            }
            return;
        }

        m_last_SkillTypeIconAssetID = _assetID;

        Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab_withCustomObj(
            _assetID, 
            _assetID,
            (GameObject iNewIconPicture,string iCustomStr) =>
            {
                if (m_iconSkillTypeRoot != null && iCustomStr.ToLower() == 
                    m_last_SkillTypeIconAssetID.ToLower())
                {
                    Utility.AddChild_OnlyMe(iNewIconPicture, m_iconSkillTypeRoot);
                    if (iCallback != null)
                    {
                        m_iconTypeReady = true;
                        iCallback();
                    }
                }
                else
                {
                    UnityEngine.Object.Destroy(iNewIconPicture);
                }
            }
            );
    }

    private void ChangeSkillUsageTypePicture(Skill iSkill, System.Action iCallback)
    {
        // No stale-result check here; every completion sets the flag and calls the callback.
        GetGO("AttackType_root").GetorAddComponent<AttackTypeController>().AddAttackPrefab(iSkill, (GameObject go) =>
        {
            m_iconUsageTypeReady = true;
            if (iCallback != null)
                iCallback();
        });
    }

    private void SetActive_SpecialSkillAnima()
    {
        GetGO("Anima_Skill_Light").SetActive(m_skill.IsSpecialSkill());
    }

    public void SetLockStatus(bool iIsLock)
    {
        GetGO("LockSkill").gameObject.SetActive(iIsLock);
    }

    public void SetLv(int iLv)
    {
        // The level number fills the shared lv_text format.
        GetGO("LvText").GetComponent<Text>().text = string.Format(GetGameText(eGameText.UIPhrase.Global.lv_text),iLv);
    }

    public void SetLvStatus(bool iIsShow)
    {
        GetGO("LvText").gameObject.SetActive(iIsShow);
    }
}
