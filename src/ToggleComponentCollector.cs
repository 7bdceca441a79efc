/*
 * Keeps a scene-wide list of BtnClickEvent components that carry a Toggle, reached through the
 * static ins that Awake sets. During teaching, it enables only the toggles whose InputID matches
 * the input TeachingModule currently expects. It can also switch off the other toggles that share
 * a ToggleGroup with one just turned on. Both operations first drop null entries from the list.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;



public class ToggleComponentCollector : MonoBehaviour
{
    static ToggleComponentCollector m_ins;
    public static ToggleComponentCollector ins
    {
        get
        {
            // m_ins stays null until an instance's Awake runs, and a later Awake replaces it;
            // reads before any Awake, such as in the editor outside play mode, log an error and
            // return null.
            if ( m_ins == null )
            {
                UnityEngine.Debug.LogError("ToggleComponentCollector怎麼可能取得的值是Null，你一定在Editor非Run time下取值!!!");
            }
            return m_ins;            
        }
        set { m_ins = value; }
    }

    void Awake()
    {
        ToggleComponentCollector.ins = this;
    }

    private List<BtnClickEvent> m_BtnClickEvent_HaveToggleCom_List = new List<BtnClickEvent>();
    public void AddTo_ToggleCollector(BtnClickEvent iBtnClickEvent)
    {
        this.m_BtnClickEvent_HaveToggleCom_List.Add(iBtnClickEvent);
    }

    private void ClearNull()
    {
        // Remove deletes one match per call, so the loop repeats until no null entry remains.
        while ( this.m_BtnClickEvent_HaveToggleCom_List.Contains(null) )
        {
            this.m_BtnClickEvent_HaveToggleCom_List.Remove(null);
        }
    }


    public void SetAllToggleBtnEnableStatus_ForTeaching()
    {
        ClearNull();

        // Without a TeachingModule instance, toggle states are left as they are.
        if (Singleton<TeachingModule>.isSingletonExist() == false)
            return;
        
        string _eventInputID = string.Empty;
        if ( Singleton<TeachingModule>.Ins.GetTeachingStatus() == true )
        {
            _eventInputID = Singleton<TeachingModule>.Ins.GetCurrentEnableTeachingInputID().Trim().ToLower();
        }

        // An empty ID, either because teaching is off or because no input is expected, enables
        // every toggle.
        if (_eventInputID == string.Empty)
        {
            foreach (BtnClickEvent element in this.m_BtnClickEvent_HaveToggleCom_List)
            {
                element.toggle.enabled = true;
            }
        }
        else
        {
            foreach (BtnClickEvent element in this.m_BtnClickEvent_HaveToggleCom_List)
            {
                // The comparison ignores case and surrounding spaces, so ' Btn_Ok ' matches
                // 'btn_ok'.
                if (element.InputID.Trim().ToLower() == _eventInputID.Trim().ToLower())
                {
                    element.toggle.enabled = true;
                }
                else
                {
                    element.toggle.enabled = false;
                }
            }
        }
    }

    //只能使用在非handle toggle的系統中
    public void OtherToggleSetIsOnFalse_inTheSameGroup(BtnClickEvent iTheOne_SetIsOn_True)
    {
        ClearNull();

        if (!iTheOne_SetIsOn_True.toggle) return;
        if (iTheOne_SetIsOn_True.toggle.group == null) return;
        // 剛剛被設置為 isOn = true 的 toggle 所在的 group

        foreach (BtnClickEvent element in this.m_BtnClickEvent_HaveToggleCom_List)
        {
            if ( element != iTheOne_SetIsOn_True
                &&
                element.toggle.group == iTheOne_SetIsOn_True.toggle.group
                )
            {
                // 其他的 toggles 與 剛剛被設置為 isOn = true 的 toggle 在相同 group
                bool _BackUpvalue_fromAllowSwitchOff = element.toggle.group.allowSwitchOff;
                // A ToggleGroup can refuse to leave every toggle off while allowSwitchOff is
                // false, so it is enabled just for this assignment and then restored to its saved
                // value.
                element.toggle.group.allowSwitchOff = true;
                element.toggle.isOn = false;
                element.toggle.group.allowSwitchOff = _BackUpvalue_fromAllowSwitchOff;
            }
        }
    }

}
