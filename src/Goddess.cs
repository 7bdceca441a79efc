/*
 * Holds one goddess avatar's ID, serial and use state, with its settings row looked up once by the
 * constructors; an avatar built from the ID alone gets serial 0 and the locked state.
 */
using UnityEngine;

public class Goddess
{

    GoddessData m_GoddessSettings;
    int m_numberSerialID;
    eGoddessState m_GoddessState;

    /// <summary>
    /// 購買過的女神化身設定
    /// </summary>
    /// <param name="igoddessID"></param>
    /// <param name="igoddessSID"></param>
    /// <param name="useState"></param>
    public Goddess(int igoddessID, int igoddessSID, eGoddessState useState)
    {
        goddessID = igoddessID;
        goddessSerialID = igoddessSID;
        goddessState = useState;
        SetGoddessSetting(igoddessID);
    }

    /// <summary>
    /// 沒購買過的女神化身設定, sid是假資料， state是假資料
    /// </summary>
    /// <param name="igoddessID"></param>
    public Goddess(int igoddessID)
    {
        goddessID = igoddessID;
        goddessSerialID = 0;
        goddessState = eGoddessState.locked;
        SetGoddessSetting(igoddessID);
    }

    private void SetGoddessSetting(int iGoddessID)
    {
        // The lookup runs only while no row is held; a missing row is logged and the field stays
        // null.
        if (m_GoddessSettings == null)
        {
            m_GoddessSettings = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<GoddessData>(ExcelEnum.GoddessData.goddessID, iGoddessID);
            if (m_GoddessSettings == null)
            {
                Debug.LogError("GoddessData物件的欄位GoddessSetting是null,  equipID = " + iGoddessID);
            }
        }
    }

    public GoddessData GoddessDataSetting
    {
        get
        {
            if (m_GoddessSettings == null)
            {
                // A missing row is only logged, and callers still receive null.
                Debug.LogError("GoddessData物件的欄位GoddessDataSetting是null,  GoddessID = " + goddessID);
            }
            return m_GoddessSettings;
        }
    }

    public int goddessID { get; private set; }
    public int goddessSerialID
    {
        get { return m_numberSerialID; }
        set
        {
            // A negative serial is logged and discarded, keeping the previous value, which is 0
            // when it comes through a constructor.
            if (value < 0)
                Debug.Log("GoddessID = " + m_numberSerialID + ",序號  < 0, 是一隻假女神化身資料");
            else
                m_numberSerialID = value;
        }
    }

    public eGoddessState goddessState
    {
        get { return m_GoddessState; }
        set { m_GoddessState = value; }
    }
}
