/*
 * Displays a system chat message: Awake caches the Text_SystemContent label and SetMessage writes
 * the given string into it, so SetMessage must run after Awake.
 */
using UnityEngine;
using ExcelEnum;
using UnityEngine.UI;

public class ChatMessageSystemCell_SubUI : SubUIBase
{
    #region element:
    private Text m_message;
    #endregion element:

    #region callback:

    private void Awake()
    {
        m_message = GetGO(transform, "Text_SystemContent").GetComponent<Text>();
    }

    private void Start()
    {
    }

    #endregion callback

    #region API
    public void SetMessage(string iMessage)
    {
        m_message.text = iMessage;
    }
    #endregion API
}
