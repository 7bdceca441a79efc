/// <summary>
/// 手指輸入的事件類型
/// </summary>
public enum TouchType
{
    T_Began,     //按下
    T_Holding,   //長按中
    T_HoldDone,  //長按完成
    T_Slide,     //滑動
    T_TwoFinger, //雙指
    T_Cancel,    //取消
}
