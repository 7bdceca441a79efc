/*
 * Gives every stack UI hook an empty default; both closing paths run OnCloseSetting first, after
 * which the Esc path plays the back sound and closes through DesrtoyUIView_MySelf, while direct
 * closing destroys the GameObject.
 */
using System;

/// <summary>
/// 一般的堆疊介面：不帶開啟參數、不收訊息，返回鍵播放返回音效後關閉自己；
/// 各介面只覆寫與此不同的部分
/// </summary>
public abstract class ClosableMainUIBase : MainUIBase
{
    public override void OnCreateUISend(params object[] iObject)
    {
    }

    public override void OnEscKeyCalled()
    {
        OnCloseSetting();
        Singleton<SoundModule>.Ins.PlaySE("02_ClickBack");
        this.DesrtoyUIView_MySelf();
    }

    public override void OnDirectlyCloseThisUI()
    {
        OnCloseSetting();
        Destroy(this.gameObject);
    }

    /// <summary>
    /// 關閉前(返回鍵或直接關閉)要做的事
    /// </summary>
    protected virtual void OnCloseSetting()
    {
    }

    public override void OnUIMessage(params object[] iObject)
    {
    }

    public override void OnUpdateUI(Type iDestroyUIClassType, params object[] iObject)
    {
    }
}
