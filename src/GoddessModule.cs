/*
 * Holds the goddess state the server sends: a total exp sum from which level and in-level progress
 * are derived, a mood picked by an offset into the mood table, and one Goddess per configured
 * goddess with its serial ID and use state. Settings tables are read in field initializers, so
 * SettingsModule must be ready before this module is constructed. Awake creates the goddess list
 * that SetGoddessFromServer then fills. Network replies update exp and mood through ReSetGoddess
 * and SetGoddessMood, and GoddessBuffValue turns the current level and in-use goddess into
 * property values.
 */
using System;
using com.teldatia.game.protobuf;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class GoddessModule : DataModuleBase
{
    /// <summary>
    /// Index in GoddessMoodList of the mood the server reported; GoddessMoodBufCount is added to it
    /// to pick the current mood.
    /// </summary>
    private int BeginGoddessMoodCount;
    private List<GoddessData> m_ResGoddessList = Singleton<SettingsModule>.Ins.GetSettingsData<GoddessData>().ToList();
    private List<Goddess> m_allGoddessList = new List<Goddess>();
    private List<GoddessMoodData> GoddessMoodList = Singleton<SettingsModule>.Ins.GetSettingsData<GoddessMoodData>().ToList();

    #region [Public][Override]
    public GoddessModule() { }
    public override void OnDataModuleMessage(params object[] iObjects)
    {
    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {
    }
    #endregion

    #region [Private]
    void Awake()
    {
        Goddess iTemp = null;
        // One Goddess per configured row, so SetGoddessState can only update goddesses that exist
        // in settings.
        for (int i = 0; i < m_ResGoddessList.Count; i++)
        {
            iTemp = new Goddess(m_ResGoddessList[i].goddessID);
            m_allGoddessList.Add(iTemp);
        }
    } 
    #endregion

    #region [Public Function][Get]

    public int GoddessLV
    {
        get
        {
            // Takes the last row, in settings order, whose expSum is set and not above the current
            // total, then returns that row's LV plus one. For example, with rows LV1=100 and
            // LV2=250, a total of 120 keeps only LV1 and gives level 2. A total of 0 matches
            // nothing and gives level 1.
            List<GoddessExpData> m_iData = Singleton<SettingsModule>.Ins.GetSettingsData<GoddessExpData>().Where(iData => iData.expSum != -1 && iData.expSum <= GoddessExpSum).ToList();
            int iLenth = m_iData.Count - 1;
            if (iLenth >= 0)
            {
                return m_iData[iLenth].LV + 1;
            }
            return 1;

        }
    }
    public int GoddessExpSum
    {
        get; set;
    }

    public int expRequire
    {
        get
        {
            // Level 1 needs that row's full expSum. Higher levels need the gap between adjacent
            // rows: LV2=250 and LV1=100 give 150. Past the end of the table it returns -1.
            if (GoddessLV == 1)
            {
                return Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<GoddessExpData>(ExcelEnum.GoddessExpData.LV, GoddessLV).expSum;
            }
            else if (Singleton<SettingsModule>.Ins.GetSettingsData<GoddessExpData>().Count > GoddessLV)
            {
                int iRes = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<GoddessExpData>(ExcelEnum.GoddessExpData.LV, GoddessLV).expSum - Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<GoddessExpData>(ExcelEnum.GoddessExpData.LV, GoddessLV - 1).expSum;
                return iRes;
            }
            else
            {
                return -1;
            }

        }
    }

    public int expCurrent
    {
        get
        {
            int iRes;
            // Exp earned within the current level. For example, a total of 120 at level 2 minus
            // LV1's 100 gives 20.
            if (GoddessLV == 1)
            {
                iRes = GoddessExpSum;
            }
            else
            {
                iRes = GoddessExpSum - Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<GoddessExpData>(ExcelEnum.GoddessExpData.LV, GoddessLV - 1).expSum;
            }
            return iRes;
        }
    }

    public GoddessMoodData GoddessMood
    {
        get; set;
    }

    public int GoddessMoodBufCount
    {
        private set; get;
    }
    #endregion


    #region [Public Function]

    #region [Packet][Get]

    public void SetGoddessFromServer(GoddessClass iGoddessClass)
    {
        GoddessExpSum = iGoddessClass.goddessExp;
        GoddessMood = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<GoddessMoodData>(ExcelEnum.GoddessMoodData.moodID, iGoddessClass.goddessMoodID);
        // No break, so if several rows share the mood ID, the last index wins.
        for (int i = 0; i < GoddessMoodList.Count; i++)
        {
            if (GoddessMoodList[i].moodID == iGoddessClass.goddessMoodID)
            {
                BeginGoddessMoodCount = i;
            }
        }
        GoddessMoodBufCount = iGoddessClass.moodBuffCount;
        // Reads the mood table at begin index plus the server's buff count, which overrides the
        // lookup above.
        GoddessMood = GetGoddessMood();
        SetGoddessState(iGoddessClass.goddessStateClass);
    }

    public void ReSetGoddess(int iLv, int iExp, int iMoodCount)
    {
        // Level is not stored; GoddessLV derives it from this exp sum.
        GoddessExpSum = iExp;
        GoddessMoodBufCount = iMoodCount;
        GoddessMood = GetGoddessMood();
    }

    private void SetGoddessState(List<GoddessStateClass> iStateClassList)
    {
        for (int j = 0; j < iStateClassList.Count; j++)
        {
            for (int i = 0; i < m_allGoddessList.Count; i++)
            {
                // Goddesses the server does not list keep their current serial ID and state.
                if (m_allGoddessList[i].goddessID == iStateClassList[j].goddessID)
                {
                    m_allGoddessList[i].goddessSerialID = iStateClassList[j].goddessSid;
                    m_allGoddessList[i].goddessState = (eGoddessState)iStateClassList[j].useState;
                }
            }
        }
    }

    public Goddess GetGoddess(int iID)
    {
        List<Goddess> iGoddessL = m_allGoddessList.Where(iGoddess => iID == iGoddess.goddessID).ToList();
        return iGoddessL[0];
    }

    public Goddess GetGoddessInUse()
    {
        // If several are marked in use, the first in list order is returned.
        List<Goddess> iGoddessList = m_allGoddessList.Where(iGoddess => iGoddess.goddessState == eGoddessState.useing).ToList();
        if (iGoddessList.Count > 0)
        {
            return iGoddessList[0];
        }
        else
        {
            Debug.LogWarning("未設定預設使用中的女神");
            return null;
        }
    }
    public List<Goddess> GetAllGoddess()
    {
        // Returns the live list, so callers that change its goddesses change this module's state.
        return m_allGoddessList;
    }
    #endregion

    public void SetGoddessMood(int iMoodBufCount)
    {
        // Rejects offsets that would run past the mood table. For example, begin 2 plus count 3
        // with 5 moods gives 5, so an error text is logged and the mood and count are left
        // unchanged.
        if ((BeginGoddessMoodCount + iMoodBufCount) >= GoddessMoodList.Count)
        {
            Debug.LogError(Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_goddess_mood_max));
        }
        else
        {
            GoddessMoodBufCount = iMoodBufCount;
            GoddessMood = GoddessMoodList[(BeginGoddessMoodCount + iMoodBufCount)];
        }
    }
    public GoddessMoodData GetGoddessMood()
    {
        return GoddessMoodList[BeginGoddessMoodCount + GoddessMoodBufCount];
    }

    public bool isGetGoddessMoodMaximun()
    {
        // Compares references, so this holds only when the current mood is the table's last entry
        // object.
        return (GetGoddessMood() == GoddessMoodList[GoddessMoodList.Count - 1]);
    }

    public bool isGoddessLvMax
    {
        get
        {
            // Compares the level against the value of settings row 96.
            return Singleton<GoddessModule>.Ins.GoddessLV >= Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<OtherSettingsData>(ExcelEnum.OtherSettingsData.otherSettingsID, 96).value;
        }
    }

    public List<PropertyTypeWithValue> GoddessBuffValue()
    {
        List<PropertyTypeWithValue> r_PropertyType = new List<PropertyTypeWithValue>();
        // Without an in-use goddess the list comes back empty.
        if (Singleton<GoddessModule>.Ins.GetGoddessInUse() == null)
        {
            return r_PropertyType;
        }
        List<GoddessBufferData> iBuff = Singleton<GoddessModule>.Ins.GetGoddessInUse().GoddessDataSetting.GetGoddessBuff();
        foreach (GoddessBufferData mBuff in iBuff)
        {
            // Value grows linearly with level: base 10 and growth 2 at level 3 give 16.
            int iGoddessValue = mBuff.baseValue + mBuff.growthValue * Singleton<GoddessModule>.Ins.GoddessLV;
            r_PropertyType.Add(new PropertyTypeWithValue()
            {
                id = mBuff.properityID.propertyTypeId,
                name = mBuff.properityID.name,
                value = iGoddessValue
            });
        }

        return r_PropertyType;
    }

    #endregion

}
