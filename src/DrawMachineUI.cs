/// <summary>
/// 抽卡機的子介面(例：ActivityDrawMachine)，並建立單抽、多抽的抽卡資料(DrawExpense)
/// </summary>
public abstract class DrawMachineUI : SubUIBase
{
    private DrawMachine m_drawMachine;

    protected DrawMachine GetDrawMachine()
    {
        return m_drawMachine;
    }

    /// <summary>
    /// 是否使用通用的抽卡機版面
    /// </summary>
    public abstract bool IsGenericLayout();

    /// <summary>
    /// 抽卡結果回來時
    /// </summary>
    public abstract void OnDrawResEvent();

    /// <summary>
    /// 從抽卡結果回到抽卡主畫面時
    /// </summary>
    public abstract void OnReturnToMainUI();

    /// <summary>
    /// Single-draw expense for a draw-machine sub UI. Only MachineSubUI is set on it.
    /// </summary>
    public static DrawExpense Create_OnceDrawExpense(DrawMachine iDrawMachine, DrawMachineUI iMachineSubUI)
    {
        DrawExpense _drawExpense = CreateDrawExpense(iDrawMachine, eDrawPlane.SingleDraw);
        _drawExpense.MachineSubUI = iMachineSubUI;
        return _drawExpense;
    }

    /// <summary>
    /// The DrawCard_New2UIView overload sets NewMachineUI instead of MachineSubUI.
    /// </summary>
    public static DrawExpense Create_OnceDrawExpense(DrawMachine iDrawMachine, DrawCard_New2UIView iMachineUI)
    {
        DrawExpense _drawExpense = CreateDrawExpense(iDrawMachine, eDrawPlane.SingleDraw);
        _drawExpense.NewMachineUI = iMachineUI;
        return _drawExpense;
    }

    /// <summary>
    /// Same as the once-draw factory, but it takes the N-draw cost item and amount.
    /// </summary>
    public static DrawExpense Create_N_DrawExpense(DrawMachine iDrawMachine, DrawMachineUI iMachineSubUI)
    {
        DrawExpense _drawExpense = CreateDrawExpense(iDrawMachine, eDrawPlane.N_Draw);
        _drawExpense.MachineSubUI = iMachineSubUI;
        return _drawExpense;
    }

    public static DrawExpense Create_N_DrawExpense(DrawMachine iDrawMachine, DrawCard_New2UIView iMachineUI)
    {
        DrawExpense _drawExpense = CreateDrawExpense(iDrawMachine, eDrawPlane.N_Draw);
        _drawExpense.NewMachineUI = iMachineUI;
        return _drawExpense;
    }

    /// <summary>
    /// 抽卡機、抽卡類型與該類型的消耗道具、數量
    /// </summary>
    private static DrawExpense CreateDrawExpense(DrawMachine iDrawMachine, eDrawPlane iDrawType)
    {
        // Any type other than SingleDraw takes the N-draw cost item and amount. Every expense
        // starts with IsDrawAgain false.
        bool _isOnceDraw = iDrawType == eDrawPlane.SingleDraw;
        return new DrawExpense()
        {
            eDrawType = iDrawType,
            DrawMachineId = iDrawMachine.MachineID,
            CostItem = _isOnceDraw ? iDrawMachine.GetCostItem_OnceDraw() : iDrawMachine.GetCostItem_N_Draw(),
            DrawCost = _isOnceDraw ? iDrawMachine.GetCost_OnceDraw() : iDrawMachine.GetCost_N_Draw(),
            IsDrawAgain = false,
        };
    }
}
