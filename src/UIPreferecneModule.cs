/*
 * Holds UI-level choices for the session, such as the clicked role, the home background object,
 * the BBQ event flag and the social login fields. It also stores per-device preferences in
 * PlayerPrefs. Most PlayerPrefs getters write their default the first time a key is missing, so
 * later reads find the key. Auto-fight and battle-speed keys are prefixed with BattleCenter's
 * current battle type, so each battle type keeps its own setting; world-boss skill keys are
 * prefixed with the player ID. SetNowIsEatBBQTime reads the event deadline table and
 * TimeModule.ServerTime, so server time should be synced before it runs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIPreferecneModule : DataModuleBase
{
    public static UIPreferecneModule Ins { get { return Singleton<UIPreferecneModule>.Ins; } }
    private RoleMain m_RoleMainData; //點選到角色

    private int m_BBQStatic;
    private bool m_IsEatBBQ;
    private List<ActivityDeadlineData> m_ActivityDeadlineDataList = new List<ActivityDeadlineData>();
    /// <summary>
    /// Group ID used to pick this event's rows from the ActivityDeadlineData table.
    /// </summary>
    private const int BBQGroupNumer = 2;
    
    private const string mAutoFightingStr = "AutoFighting";
    private const string mBattleSpeedStr = "BattleSpeed";

    public bool FirstTimeEnterHome_HomeScene = true;

    //戰鬥視角
    private string mBattle_CameraAngleSettingStr = "CameraAngleSetting";

    public int StageToFight_SectionID;

    public void setClickRoleMainData(RoleMain _iRoleMainData)
    {
        m_RoleMainData = _iRoleMainData;
    }

    public RoleMain getClickRoleMainData()
    {
        return m_RoleMainData;
    }

    public int BBQStatic
    {
        set { m_BBQStatic = value; }
        get { return m_BBQStatic; }
    }

    public bool IsEatBBQ
    {
        get
        {
            return m_IsEatBBQ;
        }
    }

    /// <summary>
    /// Recomputes IsEatBBQ. The flag is true only when BBQStatic is positive, a deadline row in
    /// group 2 has that eventDeadlineID, and today's server time has not yet passed the row's end
    /// time.
    /// </summary>
    public void SetNowIsEatBBQTime()
    {
        if (m_ActivityDeadlineDataList.Count != 0)
        {
            m_ActivityDeadlineDataList.Clear();
        }

        // The list is replaced by a fresh lookup each call, so rows from an earlier call do not
        // linger.
        m_ActivityDeadlineDataList = Singleton<SettingsModule>.Ins.GetSettingsList_ByKey<List<ActivityDeadlineData>>(ExcelEnum.ActivityDeadlineData.groupID, BBQGroupNumer, true);
        m_IsEatBBQ = true;

        if (Singleton<UIPreferecneModule>.Ins.BBQStatic > 0)
        {
            // FirstOrDefault gives null when no row matches; with no row the event counts as over.
            ActivityDeadlineData _data = m_ActivityDeadlineDataList.FirstOrDefault(x => x.eventDeadlineID == Singleton<UIPreferecneModule>.Ins.BBQStatic);
            if (_data == null)
            {
                m_IsEatBBQ = false;
                return;
            }
            // endTime is read as "hours:minutes"; only the first two parts are used, and they must
            // be integers.
            string[] _TimesArray = _data.endTime.Split(new char[] { ':' });

            // The end time is anchored to today's server date. For example, "20:30" becomes
            // 20:30:00 today.
            System.DateTime _tmpTime = new System.DateTime(
                Singleton<TimeModule>.Ins.ServerTime.Year,
                Singleton<TimeModule>.Ins.ServerTime.Month,
                Singleton<TimeModule>.Ins.ServerTime.Day,
                System.Convert.ToInt32(_TimesArray[0]),
                System.Convert.ToInt32(_TimesArray[1]),
                0);

            // Compare is positive only when server time is strictly later. At 21:00 against 20:30
            // the flag turns false, while exactly 20:30:00 still counts as open.
            int _endTime = System.DateTime.Compare(Singleton<TimeModule>.Ins.ServerTime, _tmpTime);
            if (_endTime > 0)
            {
                m_IsEatBBQ = false;
            }
        }
        else
        {
            m_IsEatBBQ = false;
        }
    }

    public int GetWorldBossEevetSkill(int iBossID)
    {
        // For example, player 123 and boss 7 give the key "123WorldBossEventSkill7".
        string _key = Singleton<PlayerModule>.Ins.playerID.ToString() + "WorldBossEventSkill" + iBossID.ToString();

        if (PlayerPrefs.HasKey(_key))
        {
            return PlayerPrefs.GetInt(_key);
        }

        // -1 is stored and returned when no skill has been chosen for this boss yet.
        PlayerPrefs.SetInt(_key, -1);
        return -1;
    }

    public void SetWorldBossEventSkill(int iBossID, int iSkillID)
    {
        string _key = Singleton<PlayerModule>.Ins.playerID.ToString() + "WorldBossEventSkill" + iBossID.ToString();
        PlayerPrefs.SetInt(_key, iSkillID);
    }

    public int Battle_CameraSetting
    {
        get
        {
            if (PlayerPrefs.HasKey("CameraSetting"))
            {
                int _setting = PlayerPrefs.GetInt("CameraSetting");
                return _setting;
            }

            // The camera setting defaults to 0 and is saved on the first read.
            PlayerPrefs.SetInt("CameraSetting", 0);
            return 0;
        }
        set
        {
            PlayerPrefs.SetInt("CameraSetting", value);
        }
    }

    public int Battle_CameraAngleSetting
    {
        get
        {
            if (PlayerPrefs.HasKey(mBattle_CameraAngleSettingStr))
            {
                int _setting = PlayerPrefs.GetInt(mBattle_CameraAngleSettingStr);
                return _setting;
            }

            PlayerPrefs.SetInt(mBattle_CameraAngleSettingStr, 0);
            return 0;
        }

        set
        {
            PlayerPrefs.SetInt(mBattle_CameraAngleSettingStr, value);
        }
    }

    //是否開啟自動戰鬥
    public bool AutoFighting
    {
        get
        {
            // For example, a battle type whose ToString is "PvE" reads and writes the key
            // "PvEAutoFighting", separate from other battle types.
            string _key = Singleton<BattleCenter>.Ins.thisBattleType.ToString();
            _key += mAutoFightingStr;
            if (PlayerPrefs.HasKey(_key))
            {
                // Only a stored 1 means on; any other stored value reads as off.
                bool _autoFighting = (PlayerPrefs.GetInt(_key) == 1) ? true : false;
                return _autoFighting;
            }

            PlayerPrefs.SetInt(_key, 0);
            return false;
        }
        set
        {
            string _key = Singleton<BattleCenter>.Ins.thisBattleType.ToString();
            _key += mAutoFightingStr;

            if (value)
            {
                PlayerPrefs.SetInt(_key, 1);
            }
            else
            {
                PlayerPrefs.SetInt(_key, 0);
            }

        }
    }

    public Battle_BaseUIView.eBattleSpeed BattleSpeed
    {
        get
        {
            string _key = Singleton<BattleCenter>.Ins.thisBattleType.ToString();
            _key += mBattleSpeedStr;

            if (PlayerPrefs.HasKey(_key))
            {
                int _battleSpeedInt = PlayerPrefs.GetInt(_key);
                return (Battle_BaseUIView.eBattleSpeed)_battleSpeedInt;
            }

            // On the first read for a battle type, 4 is saved and X1 is returned.
            PlayerPrefs.SetInt(_key, 4); //預設 1倍速
            return Battle_BaseUIView.eBattleSpeed.X1;
        }
        set
        {
            string _key = Singleton<BattleCenter>.Ins.thisBattleType.ToString();
            _key += mBattleSpeedStr;

            PlayerPrefs.SetInt(_key, (int)value);
        }
    }

    private const string mShowAutoSkillTipKey = "AutoSkillTip";
    public bool ShowAutoSkillTip
    {
        get
        {
            if (PlayerPrefs.HasKey(mShowAutoSkillTipKey))
            {
                bool _tip = (PlayerPrefs.GetInt(mShowAutoSkillTipKey) == 1) ? true : false;
                return _tip;
            }

            // Unlike the other flags here, the tip defaults to shown (1).
            PlayerPrefs.SetInt(mShowAutoSkillTipKey, 1);
            return true;
        }
        set
        {
            if (value)
            {
                PlayerPrefs.SetInt(mShowAutoSkillTipKey, 1);
            }
            else
            {
                PlayerPrefs.SetInt(mShowAutoSkillTipKey, 0);
            }

        }
    }

    private GameObject mCurrentHomeBGScene;
    public GameObject CurrentHomeBGScene
    {
        get { return mCurrentHomeBGScene; }
        set { mCurrentHomeBGScene = value; }
    }

    public bool FB_IsLogin { set; get; }
    public string FB_ID { set; get; }
    public string FB_Name { set; get; }

    /// <summary>
    /// The region ID is used directly as the PlayerPrefs key. A missing key is saved as 0 and reads
    /// as no red dot.
    /// </summary>
    public bool GetRegionRedDot(string iRegionID)
    {
        if (PlayerPrefs.HasKey(iRegionID))
        {
            bool _tip = (PlayerPrefs.GetInt(iRegionID) == 1) ? true : false;
            return _tip;
        }

        PlayerPrefs.SetInt(iRegionID, 0);
        return false;
    }

    public void SetRegionRedDot(string iRegionID, bool iStatus)
    {
        PlayerPrefs.SetInt(iRegionID, iStatus ? 1 : 0);
    }
}
