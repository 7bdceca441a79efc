///static language text

using UnityEngine;

///Softupdate
public class GameText_BeforeLoadSettings
{
    /// <summary>
    /// All members are static, so an instance carries no state, and every text is reached through
    /// the class name.
    /// </summary>
    public GameText_BeforeLoadSettings()
    {}



    // 處理值丟解語系、換行
    public static string Convt(string iOrgStr)
    {
        // Translation is skipped when no LanguageModule singleton exists yet, so texts shown
        // before it is created come out in their source wording.
        if (Singleton<LanguageModule>.isSingletonExist())
        {
            // The lookup key is the raw source string, with its '#' markers and {0}/{1}
            // placeholders still in it, because newline conversion only happens afterwards. A
            // translation entry must therefore match that exact text.
            iOrgStr = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(iOrgStr);
        }
        // Runs for both translated and untranslated text, so '#' markers become line breaks either
        // way.
        return Utility.GetTextByNewLineSymbol(iOrgStr);
    }
    #region SoftUpdate
    //# 轉換成換行

    public static string softUpdate_Title
    {
        get
        {
            // Each getter calls Convt on every read with no caching, so a language loaded later is
            // picked up on the next access.
            return Convt("軟更新資訊");
        }
    }

    //檔案下載中  總進度 ： { 0}/ { 1}
    //0: 目前第幾個下載 userLoadRes
    //1: 共幾個要下載 all_userLoadRes

    //遊戲資源有新版本#當前使用WIFI不造成流量費用#是否下載遊戲檔案?
    //載位置要放個 - <color=red>檔案大小：{ 0}</color>
    //0: 目前下載大小(MB)

    public static string softUpdate_content_Wifi
    {
        get
        {
            // The {0} placeholder passes through Convt untouched and is left for the caller to
            // fill, as the comment above says, with the download size. Its three '#' markers give
            // four lines, and the last line is a red rich-text size line.
            return Convt("遊戲資源有新版本#當前使用WIFI不造成流量費用#是否下載遊戲檔案?#<color=red>檔案大小：{0}</color>");
        }
    }

    public static string softUpdate_content_3G
    {
        get
        {
            // Same layout as the Wifi text, with three '#' breaks and a red size line with {0}, so
            // the same caller code can format either one.
            return Convt("遊戲資源有新版本#當前使用行動網路可能會需要支付流量費用#是否下載遊戲檔案?#<color=red>檔案大小：{0}</color>");
        }
    }

    public static string softUpdate_btn_wait
    {
        get
        {
            return Convt("稍後");
        }
    }

    public static string softUpdate_btn_okRightNow
    {
        get
        {
            return Convt("立即下載");
        }
    }
    
    public static string softUpdate_content_DownLoading
    {
        get
        {
            // Filled like string.Format(text, 3, 10), which shows 3 / 10 in the progress line.
            return Convt("檔案下載中  總進度： {0} / {1}");
        }
    }
    #endregion

    #region AutoUpdateUI
    public static string loadAssetRow_content_Loading
    {
        get
        {
            return Convt("檔案清單讀取中... .. .");
        }
    }

    public static string loadSettings_content_Loading
    {
        get
        {
            return Convt("正在努力準備檔案，請稍等一下~");
        }
    }
    #endregion

    #region LoginUI
    public static string login_bindingTitle
    {
        get
        {
            // Same source text as login_Title, so both share one translation entry and change
            // together in the translation data.
            return Convt("系統資訊");
        }
    }

   




    public static string login_DeleteGusetAccount
    {
        get
        {
            return Convt("確定刪除訪客帳號?");
        }
    }

    public static string Find_new_version
    {
        get
        {
            return Convt("偵測到新版本，是否前往更新?");
        }
    }

    public static string login_content_bindingCopy
    {
        get
        {
            // {0} is filled by the caller after Convt, so any translation of this text must keep
            // the {0} token intact.
            return Convt("是否確定「綁定」{0}帳號？");
        }
    }

    public static string login_content_Cant_bindingCover
    {
        get
        {
            // This text also carries a {0} token that callers fill after conversion.
            return Convt("特別提醒！此{0}帳號已有進度，無法執行榜定動作");
        }
    }

    public static string login_binding_btn_Copy
    {
        get
        {
            return Convt("綁定");
        }
    }

    public static string login_binding_btn_Cancel
    {
        get
        {
            return Convt("取消");
        }
    }


    public static string login_content_connectError
    {
        get
        {
            return Convt("網路不太穩定");
        }
    }

    public static string login_message_data_error
    {
        get
        {
            return Convt("資料有誤");
        }
    }

    public static string login_Title
    {
        get
        {
            return Convt("系統資訊");
        }
    }

    public static string login_message_login_error
    {
        get
        {
            return Convt("登入失敗");
        }
    }

    public static string login_message_binding_error
    {
        get
        {
            return Convt("綁定失敗");
        }
    }

    public static string login_message_binding_accountExist_error
    {
        get
        {
            return Convt("該社群帳號已經綁定過，綁定失敗");
        }
    }

    public static string login_message_Network_error //斷線重連
    {
        get
        {
            return Convt("網路不太穩定，現在為您進行重新連線！");
        }
    }

    public static string connectError
    {
        get
        {
            return Convt("斷線，確認後重新登入遊戲");
        }
    }

    /// <summary>
    /// The number in each connectError_ name is only part of the property name, and each getter
    /// takes no arguments and returns fixed text.
    /// </summary>
    public static string connectError_97
    {
        get
        {
            return Convt("4G/Wifi連線不穩，請勇者大人確認一下連線噢！");
        }
    }

    public static string connectError_99004
    {
        get
        {
            // The single '#' splits this message into two lines.
            return Convt("目前元素大陸人潮眾多，如果暫時連不進#可以到LINE@跟柔伊聊天唷！");
        }
    }

    public static string connectError_104
    {
        get
        {
            return Convt("目前網路不穩斷線了，請按「確認」重新登入。");
        }
    }

    public static string connectError_99
    {
        get
        {
            // This message is likewise split into two lines at the '#'.
            return Convt("目前元素大陸排隊進入中，已幫您優先排隊。#請按「確認」重新嘗試連線。");
        }
    }

    public static string login_message_Email_format_error
    {
        get
        {
            return Convt("email格式錯誤");
        }
    }

    public static string login_message_TeldatiaAccPw_diff_error
    {
        get
        {
            return Convt("新密碼及確認密碼欄位輸入的值不相同");
        }
    }
    
    public static string login_message_Pw_Length_error
    {
        get
        {
            // The length figure is fixed text here, not a placeholder, so changing the real length
            // check does not update this message.
            return Convt("密碼長度不足4");
        }
    }

    public static string login_message_NO_Acc_or_Pw_error
    {
        get
        {
            return Convt("Auer帳號不存在，需註冊帳號，或者密碼錯誤");
        }
    }

    public static string change_password_error
    {
        get
        {
            return Convt("Auer帳號，密碼變更失敗");
        }
    }

    public static string change_password_Success
    {
        get
        {
            return Convt("修改成功");
        }
    }

    public static string login_message_createTeldatiaAcc_error
    {
        get
        {
            return Convt("建立奧爾帳號錯誤");
        }
    }

    public static string login_message_createTeldatiaAcc_Success
    {
        get
        {
            return Convt("建立成功");
        }
    }

    public static string login_message_agree
    {
        get
        {
            return Convt("同意");
        }
    }
    #endregion

    #region ask permission
    public static string ask_permission_message
    {
        get
        {
            return Convt("為了下載及存儲遊戲數據 需獲取您手機媒體庫的權限");
        }
    }

    public static string ask_permission_ok
    {
        get
        {
            return Convt("確定");
        }
    }

    public static string ask_permission_ask_deny
    {
        get
        {
            return Convt("若您拒絕授權，可能會影響遊戲數據的下載和保存 您仍要拒絕授權嗎？");
        }
    }

    public static string ask_permission_reset
    {
        get
        {
            return Convt("重新請求");
        }
    }

    public static string ask_permission_goto_setting_message
    {
        get
        {
            return Convt("可在app信息頁面重置授權");
        }
    }

    public static string ask_permission_goto_setting
    {
        get
        {
            // Like every other text here, this needs no arguments and no instance.
            return Convt("至app信息頁面");
        }
    }
    #endregion



}
