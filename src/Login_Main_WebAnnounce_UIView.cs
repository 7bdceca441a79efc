/*
 * Shows the maintenance announcement screen: it downloads the announcement, fills the text area,
 * then pops up a system dialog with a message after a short delay. OnCreateUISend may replace the
 * default message and starts the download. The Retry and Close buttons wired in Awake restart the
 * game or quit the app.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using com.teldatia.game.protobuf;
using Google.Protobuf;

public class Login_Main_WebAnnounce_UIView : MainUIBase
{
    public override void OnCreateUISend(params object[] iObjects)
    {
        // The first argument, if present, replaces the default dialog message; it must be a
        // string, or the cast throws.
        if(iObjects.Length > 0)
            m_msg = (string)iObjects[0];

        StartCoroutine(DL_LoadAnnouncement());
    }
    public override void OnUpdateUI(System.Type iDestroyUIClassTyps, params object[] iObject)
    {

    }
    public override void OnEscKeyCalled()
    {

    }
    #region 不可實做
    public override void OnUIMessage(params object[] iObject)
    {

    }
    public override void OnDirectlyCloseThisUI()
    {
        Destroy(gameObject);
    }

    #endregion

    private IP_PortClass m_IP_PortClass;

    void Awake()
    {
        GetGO("Btn_ReTry").GetorAddComponent<BtnClickEvent>().OnBtnClickCall = () =>
        {
            Singleton<GameProgressModule>.Ins.ReStartGame();
        };
        GetGO("Btn_CloseGame").GetorAddComponent<BtnClickEvent>().OnBtnClickCall = () =>
        {
            Application.Quit();
        };
    }

    /// <summary>
    /// Default dialog text, used when no argument was passed.
    /// </summary>
    private string m_msg = "維護中，詳細內容請參閱遊戲公告";
    private void DelayShowDialog()
    {
        Singleton<SystemDialogModule>.Ins.ShowSystemDialogUIView(false, GameText_BeforeLoadSettings.login_bindingTitle, m_msg, delegate { });
    }

    IEnumerator DL_LoadAnnouncement()
    {
        string _announcement_Url = RPS_ProjectSettings.announcement_Url;
        using (WWW _www = new WWW(_announcement_Url))
        {
            yield return _www;
            //錯誤判斷
            if (_www.error != null)
            {
                Debug.LogError("_announcement_Url 檔案下載錯誤");
                // On a download error the announcement text is left empty, but the UI still
                // finishes initialising and the dialog is shown.
                UIInitEnd();
                Invoke("DelayShowDialog",0.200f);
                yield break;
            }

            //將檔案讀出的文字，轉換成JSON格式
            string _textAll = _www.text;
            // The body must be a JSON array of objects. The last entry with platform and type both
            // "0" sets the text, and if none match the text stays empty.
            Newtonsoft.Json.Linq.JObject[] _nodeContainFileList_JObject = Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject[]>(_textAll.Trim());

            // 撈出公告資訊
            string _showText = string.Empty;

            for (int i = 0; i < _nodeContainFileList_JObject.Length; i++)
            {
                if (_nodeContainFileList_JObject[i]["platform"].ToString() == "0" && _nodeContainFileList_JObject[i]["type"].ToString() == "0")
                {
                    _showText = _nodeContainFileList_JObject[i]["content"].ToString();
                }
            }

            GetGO("announcementText").GetComponent<UnityEngine.UI.Text>().text = _showText;
        }

        UIInitEnd();

        // The dialog is invoked by name 0.2 seconds later; both the success path and the failure
        // path schedule it after UIInitEnd.
        Invoke("DelayShowDialog",0.200f);//延遲開啟，讓蓋板圖片來的及讀取
    }
}
