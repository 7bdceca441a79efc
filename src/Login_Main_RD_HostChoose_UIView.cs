/*
 * Login screen for choosing the server host. It shows the account details that will be used, along
 * with the current host, and lets the player pick another from ProjectSettings.IP_Port_HostList in
 * a scrolling list. Awake keeps the project's default host at list index 0, restores the last
 * chosen index from PlayerPrefs, and wires the buttons. OnCreateUISend stores the caller's
 * callback, which receives the chosen host when Login is pressed. The selected index is saved
 * under the same PlayerPrefs key that Awake reads.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Login_Main_RD_HostChoose_UIView : MainUIBase
{
    private const String m_const_IPInfo = "[ {0} ]\nIP：{1}\nPort：{2}";
    private IP_PortClass m_CurrentUseHost;
    /// <summary>
    /// Static, so it outlives each view instance and lets the default host be inserted only once
    /// per run.
    /// </summary>
    private static Boolean isAddDefaultServer = false;
    private Action<IP_PortClass> m_UICloseCallBack;

    public override void OnUpdateUI(Type iDestroyUIClassTyps, params object[] iObject)
    {

    }

    public override void OnEscKeyCalled()
    {

    }

    public override void OnUIMessage(params object[] iObject)
    {

    }

    public override void OnDirectlyCloseThisUI()
    {
        UnityEngine.Object.Destroy(gameObject);
    }

    #region Layer1 進入遊戲，連至某個伺服器IP
    void Awake()
    {

        if (RPS_ProjectSettings.IsResetToDefaultServer())
        {
            // A reset points the saved choice back to index 0, which is the default host.
            PlayerPrefs.SetInt("Const_LastLoginIndex_Key_Jp3", 0);
        }
        // The default host's fields are copied into a fresh object on every Awake.
        IP_PortClass _DefaultLoginServer = new IP_PortClass();
        _DefaultLoginServer.IP = RPS_ProjectSettings.DefaultHost.IP;
        _DefaultLoginServer.PORT = RPS_ProjectSettings.DefaultHost.PORT;
        _DefaultLoginServer.Name = RPS_ProjectSettings.DefaultHost.Name;
        _DefaultLoginServer.isUseSSL = RPS_ProjectSettings.DefaultHost.isUseSSL;
        if (!isAddDefaultServer)
        {
            ProjectSettings.IP_Port_HostList.Insert(0, _DefaultLoginServer);
            isAddDefaultServer = true;
        }
        else
        {
            // Later opens replace entry 0 instead of inserting again, so the list does not grow
            // and it shows the current default settings.
            ProjectSettings.IP_Port_HostList[0] = _DefaultLoginServer;
        }
        AccountRecordInfo _showAccountRecordInfo = new AccountRecordInfo();
        // A manually chosen account takes priority. Otherwise the last account that logged in
        // successfully is shown.
        if (Singleton<AccountModule>.Ins.UserCurrent_ManualWantToUse_AccountInfo.AccountType != eAccountType.None)
        {
            _showAccountRecordInfo = Singleton<AccountModule>.Ins.UserCurrent_ManualWantToUse_AccountInfo;
        }
        else
        {
            _showAccountRecordInfo = Singleton<AccountModule>.Ins.GetLastSuccess_AccLogin_AccountInfo();
        }
        GetGO("Text_AccountLogin_acc").GetComponent<Text>().text = _showAccountRecordInfo.TeldatiaWebLoginAccountName;
        GetGO("Text_AccType").GetComponent<Text>().text = _showAccountRecordInfo.AccountType.ToString();
        GetGO("Text_AccountLogin_SocialAcc").GetComponent<Text>().text = _showAccountRecordInfo.SocialOpenId;
        GetGO("Text_WebLogin_Sid").GetComponent<Text>().text = _showAccountRecordInfo.TeldatiaWebLogin_sid;
        GetGO("Text_WebLogin_Token").GetComponent<Text>().text = _showAccountRecordInfo.TeldatiaWebLogin_token;
        GetGO("Text_PassWord").GetComponent<Text>().text = _showAccountRecordInfo.PassWord;

        Int32 IP_Index = PlayerPrefs.GetInt("Const_LastLoginIndex_Key_Jp3", 0);
        // A saved index outside the list falls back to the default host. For example, a saved 5
        // with 3 hosts becomes 0.
        if (IP_Index > (ProjectSettings.IP_Port_HostList.Count - 1) || IP_Index < 0) { IP_Index = 0; }
        Set_IP_Btn_Cell_info(ProjectSettings.IP_Port_HostList[IP_Index], GetGO("Btn_CurrentHost"));
        // The button label and the host that will be used are set from the same entry.
        m_CurrentUseHost = ProjectSettings.IP_Port_HostList[IP_Index];
        GetGO("Btn_CurrentHost").GetorAddComponent<BtnClickEvent>().OnBtnClickCall = OnChangeServerBtnClick;
        GetGO("ListView_IP").SetActive(false);
        GetGO("LoginButton").GetorAddComponent<BtnClickEvent>().OnBtnClickCall = OnOkToConnectBtnClick;
    }
    public override void OnCreateUISend(params object[] iObjects)
    {
        // The first argument must be an Action<IP_PortClass>. This view reports its setup as
        // finished here rather than in Start.
        m_UICloseCallBack = (Action<IP_PortClass>)iObjects[0];
        UIInitEnd();
    }
    /// <summary>
    /// 設定ServerIp按鈕上顯示ip、port
    /// </summary>
    private void Set_IP_Btn_Cell_info(IP_PortClass iIP_PortClass, GameObject iSet_IP_Btn_CellUI_root)
    {
        String _ip = iIP_PortClass.IP;
        String _port = iIP_PortClass.PORT.ToString();
        String _changeToShowString7 = String.Format(m_const_IPInfo, iIP_PortClass.Name, _ip, _port);
        GetGO(iSet_IP_Btn_CellUI_root.transform, "Text").GetComponent<Text>().text = _changeToShowString7;
    }
    /// <summary>
    /// 點選切換ServerIP按鈕
    /// </summary>
    private void OnChangeServerBtnClick()
    {
        Singleton<SoundModule>.Ins.PlaySE("01_ClickInto");
        // The same button both opens and closes the host list.
        if (GetGO("ListView_IP").activeSelf)
        {
            GetGO("ListView_IP").SetActive(false);
        }
        else
        {
            SetServerListIp_Port();
        }
    }
    /// <summary>
    /// 產生ServerIp和port地址列表
    /// </summary>
    private void SetServerListIp_Port()
    {
        GameObject _ListView_serverIpPort_panel = GetGO("ListView_IP");
        _ListView_serverIpPort_panel.SetActive(true);
        LoopVerticalScrollRect _serverIPPort_loopScrollRect = _ListView_serverIpPort_panel.GetComponent<LoopVerticalScrollRect>();
        // Existing cells are cleared before the list is rebuilt. The scroll rect is added only on
        // first use, with the "ServerIP" object as its cell template.
        if (_serverIPPort_loopScrollRect != null)
        {
            _serverIPPort_loopScrollRect.ClearCells();
        }
        if (_ListView_serverIpPort_panel.GetComponent<LoopVerticalScrollRect>() == null)
        {
            _ListView_serverIpPort_panel.AddComponent<LoopVerticalScrollRect>().InitLoopScrollRect(GetGO("ServerIP"), IPCell_DisplayAction);
        }
        _serverIPPort_loopScrollRect = _ListView_serverIpPort_panel.GetComponent<LoopVerticalScrollRect>();
        // The cell count is set to the host count, one cell per host.
        _serverIPPort_loopScrollRect.totalCount = ProjectSettings.IP_Port_HostList.Count;
    }

    private void IPCell_DisplayAction(Transform iTransform, Int32 iIndex)
    {
        iTransform.localPosition = Vector3.zero;
        iTransform.localScale = Vector3.one;
        if (iTransform.gameObject.GetComponent<BtnClickEvent>() == null)
        {
            // Reused cells are rebound to the host at their current index, so a click reports that
            // host.
            iTransform.gameObject.AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj(ProjectSettings.IP_Port_HostList[iIndex], OnServerIpBtn_CellClick);
        }
        else
        {
            iTransform.gameObject.GetComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj(ProjectSettings.IP_Port_HostList[iIndex], OnServerIpBtn_CellClick);
        }
        Set_IP_Btn_Cell_info(ProjectSettings.IP_Port_HostList[iIndex], iTransform.gameObject);
    }
    /// <summary>
    /// 伺服器IP列表點選
    /// </summary>
    private void OnServerIpBtn_CellClick(Boolean iBtnStatus, IP_PortClass iServerListClass)
    {
        Singleton<SoundModule>.Ins.PlaySE("01_ClickInto");
        GetGO("ListView_IP").SetActive(false);
        // The list index is saved so that the next Awake restores this same entry.
        Int32 _index = ProjectSettings.IP_Port_HostList.IndexOf(iServerListClass);
        PlayerPrefs.SetInt("Const_LastLoginIndex_Key_Jp3", _index);
        m_CurrentUseHost = ProjectSettings.IP_Port_HostList[_index];
        Set_IP_Btn_Cell_info(m_CurrentUseHost, GetGO("Btn_CurrentHost"));
    }
    /// <summary>
    /// 選擇伺服器後並按確認連線IP，及port
    /// </summary>
    private void OnOkToConnectBtnClick()
    {
        Singleton<SoundModule>.Ins.PlaySE("02_ClickBack");
        // The caller receives the host before the dismiss begins, and the view destroys itself
        // only when the dismiss callback runs.
        m_UICloseCallBack(m_CurrentUseHost);
        OnUIDismiss(() =>
        {
            DesrtoyUIView_MySelf();
        });
    }
    #endregion
}
