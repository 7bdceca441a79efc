/*
 * Fills a tip with texts and puts it at the pressed icon's position. Awake looks up the four
 * children named in sTip, and each is reached through eTipObj as an array index; a child that is
 * missing is skipped when written. SetData writes the texts, moves the tip, and makes the click
 * plane close it with a sound.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Long-press tip of an item or currency: name, owned amount and description, shown beside the
/// pressed icon. It closes when the press ends (the long-press component destroys it) or on a
/// click.
/// </summary>
public class Global_MainUI_LongPress_Tip_Item : MainUIBase
{
    string[] sTip = { "Item_name", "Item_num", "Item_content_2", "Click_img" };
    /// <summary>Order must match sTip.</summary>
    protected enum eTipObj
    {
        Name,
        Amount,
        Description,
        ClickPlane,
    }
    GameObject[] m_obj;

    #region MainUIBase Methods
    public override void OnCreateUISend(params object[] iObject)
    {
    }
    public override void OnEscKeyCalled()
    {
        // Plays the back sound first, then destroys the view only in the dismiss callback.
        Singleton<SoundModule>.Ins.PlaySE("02_ClickBack", string.Empty);
        OnUIDismiss(() =>
        {
            DesrtoyUIView_MySelf();
        });
    }
    public override void OnDirectlyCloseThisUI()
    {
        // Destroys the object at once, without the sound and dismiss step of OnEscKeyCalled.
        GameObject.Destroy(this.gameObject);
    }
    public override void OnUIMessage(params object[] iObject)
    {
        // The first argument must be an eGlobalTip or the cast throws; only CloseTip is acted on.
        eGlobalTip cmd = (eGlobalTip)iObject[0];
        if (cmd == eGlobalTip.CloseTip)
        {
            DesrtoyUIView_MySelf();
        }
    }
    public override void OnUpdateUI(System.Type iDestroyUIClassType, params object[] iObject)
    {
    }
    #endregion

    void Awake()
    {
        m_obj = GetGOs(transform, sTip);
    }

    void Start()
    {
        UIInitEnd();
    }

    public void SetData(string iName, string iOwnNum, string iTipText, GameObject iIcon)
    {
        SetText(eTipObj.Name, iName);
        SetText(eTipObj.Amount, iOwnNum);
        SetText(eTipObj.Description, iTipText);
        FollowIcon(iIcon);
        SetClickClose();
    }

    /// <summary>貨幣列的說明 (點擊資訊按鈕開啟)</summary>
    public void SetDataForCurrency(string iName, string iOwnNum, string iTipText, GameObject iIcon)
    {
        SetData(iName, iOwnNum, iTipText, iIcon);
    }

    protected void SetText(eTipObj ieObj, string iText)
    {
        GameObject _go = m_obj[(int)ieObj];
        if (_go != null) { _go.SetText(iText); }
    }

    /// <summary>放在按下的圖示位置</summary>
    protected void FollowIcon(GameObject iIcon)
    {
        if (iIcon != null)
        {
            // Copies the world position, so the tip's pivot lands on the icon's pivot.
            transform.position = iIcon.transform.position;
        }
    }

    protected void SetClickClose()
    {
        GameObject _plane = m_obj[(int)eTipObj.ClickPlane];
        if (_plane != null)
        {
            // The click plane gets the same close path as the back key.
            ExtendFunction.GetorAddComponent<BtnClickEvent>(_plane).OnBtnClickCall = OnEscKeyCalled;
        }
    }
}
