/*
 * Shows a tip popup for an equipment item. It fills in the name, the level, the description, up to
 * six property lines, a fresh equipment icon and one icon for each role that can wear the item.
 * Awake looks up the fixed text objects and the property lines, hides the property lines, and
 * finds the role-row sample and its container. SetData must be called after Awake so these arrays
 * exist. Clicking the background plane or pressing Esc plays the back sound and closes through
 * OnUIDismiss.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;



public class Global_MainUI_Click_Tip : MainUIBase
{
    #region > -----------Layout-----------
    /// <summary>
    /// The names are in the same order as eTipObj, whose values index m_obj.
    /// </summary>
    string[] sClick_Tip = {"Icon_Root","Item_name","Item_num","Item_content_2","Click_img"};
    enum eTipObj
    {
        IconRoot,
        Name,
        Amount,
        Description,
        ClickPlane,
    }
    GameObject[] m_obj;

    /// <summary>
    /// Six property lines, all hidden in Awake. SetData shows one for each property it receives.
    /// </summary>
    string[] sTip_Abilities = { "Item_content_1_1","Item_content_1_2","Item_content_1_3","Item_content_1_4","Item_content_1_5","Item_content_1_6" }; 
    GameObject[] m_ability;

    GameObject m_roleIconSampe;
    GameObject m_roleIconMain;
    #endregion



    #region > -----------MainUIBase Methods-----------
    public override void OnCreateUISend(params object[] iObject)
    {

    }
    public override void OnEscKeyCalled()
    {
        //鍵盤ESC事件

        Singleton<SoundModule>.Ins.PlaySE("02_ClickBack", string.Empty);
        OnUIDismiss(() =>
        {
            DesrtoyUIView_MySelf();
        }); 
    }
    public override void OnDirectlyCloseThisUI()
    {
        GameObject.Destroy(this.gameObject);
    }
    public override void OnUIMessage(params object[] iObject)
    {
        // The first argument has to be an eGlobalTip. CloseTip destroys the view directly, without
        // going through OnUIDismiss.
        eGlobalTip cmd = (eGlobalTip)iObject[0];
        switch (cmd)
        {
            case eGlobalTip.CloseTip:
                //离开该层
                DesrtoyUIView_MySelf();
                break;
            default:
                break;
        }
    }
    public override void OnUpdateUI(System.Type iDestroyUIClassType, params object[] iObject)
    {
        //關閉畫面後，執行程式
    }
    #endregion



    void Awake()
    {
        m_obj = GetGOs(transform, sClick_Tip);
        m_ability = GetGOs(transform, sTip_Abilities);
        for (int i = 0; i < m_ability.Length; i++)
        {
            m_ability[i].SetActive(false);
        }
        m_roleIconSampe = GetGO("IconSample");
        m_roleIconMain = GetGO("content");
    }

    void Start()
    {
        UIInitEnd();
    }

    public void SetData(string iname, int iLv, List<PropertyType> ipropeities, string iTipText, GameObject iIcon)
    {
        m_obj[(int)eTipObj.Name].GetComponent<Text>().text = iname;
        // The level goes into the object named "Item_num", the Amount slot.
        m_obj[(int)eTipObj.Amount].GetComponent<Text>().text = string.Format(GetGameText(eGameText.UIPhrase.Global.lv_text), iLv);
        m_obj[(int)eTipObj.Description].GetComponent<Text>().text = iTipText;
        for (int i = 0; i < ipropeities.Count; i++)
        {
            m_ability[i].GetComponent<Text>().text = string.Format("{0}　　+{1}", ipropeities[i].Name, ipropeities[i].Value);
            m_ability[i].SetActive(true);
        }
        EquipIcon icon = iIcon.GetComponent<EquipIcon>();
        Equip tmpEquip = icon.GetEquipData();
        // A new icon is built from the equipment data read off the passed icon, and is added under
        // IconRoot when the callback runs.
        Singleton<GlobalIconModule>.Ins.GetEquipIcon(tmpEquip, (equs, ee) => 
        {
            Utility.AddChild(ee.gameObject, m_obj[(int)eTipObj.IconRoot].gameObject);
        });

        // 可穿戴的角色
        List<RoleMain> tmpIDs = Singleton<EquipModule>.Ins.GetRoles_CanFateBy(tmpEquip);

        for (int i = 0; i < tmpIDs.Count; i++)
        {
            GameObject listui = null;
            listui = GameObject.Instantiate(m_roleIconSampe);
            Utility.AddChild(listui, m_roleIconMain);
            listui.SetActive(true);

            // A new RoleMain is built from the ID, and each loop pass captures its own _role and
            // listui for the callback.
            RoleMain _role = new RoleMain(tmpIDs[i].RoleMainID);
            Singleton<GlobalIconModule>.Ins.GetRoleMainIcon(_role, (iRoleMain, iRoleMainIcon) =>
            {
                iRoleMainIcon.SetIconType_Role();

                // 未擁有的角色藍底
                if (!Singleton<RoleMainModule>.Ins.IsOwnedRolebyInfoID(_role.RoleInfoID))
                    iRoleMainIcon.SetNotOwnRoleStatus();

                Utility.AddChild(iRoleMainIcon.gameObject, listui.transform.Find("IconRoot").gameObject);

            }, false, true);

        }


        // Reuses an existing click component if there is one, so repeated SetData calls do not
        // stack click handlers on the plane.
        if (m_obj[(int)eTipObj.ClickPlane].GetComponent<BtnClickEvent>() == null)
        {
            m_obj[(int)eTipObj.ClickPlane].AddComponent<BtnClickEvent>().OnBtnClickCall = OnPlaneClick;
        }
        else
        {
            m_obj[(int)eTipObj.ClickPlane].GetComponent<BtnClickEvent>().OnBtnClickCall = OnPlaneClick;
        }

       
    }

    void OnPlaneClick()
    {
        OnEscKeyCalled();
    }
}
