/*
 * Generates random nicknames from configured text. Awake loads the nickname settings entries once.
 * Each GetNickName call looks up the two name texts by enum key and passes them to a new
 * generator, then returns that generator's next result.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 亂數產生暱稱模組.
/// </summary>
public class NickNameModule : DataModuleBase
{
    INicknameGenerator gen1;
    private List<NickNameData> m_nickNameDataList = new List<NickNameData>();

    public override void OnDataModuleMessage(params object[] iObjects)
    {
    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {
    }

    void Awake()
    {
        m_nickNameDataList = Singleton<SettingsModule>.Ins.GetSettingsData<NickNameData>();
    }

    public string GetNickName()
    {
        // A new generator is built on every call, with no arguments passed to the text lookup.
        gen1 = new NicknameGenerator1(GetNickNameText(eNickNameText.NAME_1), GetNickNameText(eNickNameText.NAME_2));
        string nickName = gen1.Next();
        return nickName;
    }

    /// <summary>
    /// Get 識別資料【自己定義"昵稱識別字+流水號"，不由外挖更改】內容文字，可帶換行及參數.
    /// </summary>
    /// <param name="iKey">字串陣列流水號.</param>
    /// <param name="iArgs">參數.</param>
    private string GetNickNameText(eNickNameText iKey, params object[] iArgs)
    {
        if (m_nickNameDataList == null)
        {
            return string.Empty;
        }

        // Finds the first settings entry whose key equals the enum's integer value.
        NickNameData _PlaceHolder = (from _Text in m_nickNameDataList
                                     where _Text.key == (int)iKey
                                     select _Text).FirstOrDefault();

        if (_PlaceHolder != null)
        {
            try
            {
                // If the text holds a placeholder such as "{0}" and no argument is given,
                // string.Format throws. The catch then returns the raw text unchanged.
                return string.Format(_PlaceHolder.text, iArgs);
            }
            catch
            {
                return _PlaceHolder.text;
            }
        }

        return string.Empty;
    }
}
