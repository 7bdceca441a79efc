using System;

/// <summary>
/// 多按鈕對話框的一個按鈕
/// </summary>
public class ManyBtnInfo
{
    public enum ManyBtnInfoColorType
    {
        Gray,         //取消
        Green,        //確認
        Normal = Green,
    }

    public string btnName;
    public ManyBtnInfoColorType btnColorType;

    /// <summary>
    /// 沒有指定時(例如取消)只關閉對話框
    /// </summary>
    public Action ClickCallBack = delegate { };
}
