/// <summary>
/// The loss screen of a stage battle; the back button returns to the map.
/// </summary>
public class BattleResult_Fail_UIView : BattleResult_BaseUIView
{
    protected override BattleResult_UIView.eBattleResultBackType BackType
    {
        get { return BattleResult_UIView.eBattleResultBackType.BackToMap; }
    }

    protected override void Start()
    {
        SetText("Text_Time", Singleton<BattleResultModule>.Ins.Time);
        SetButton("Btn_Info", Singleton<BattleResultModule>.Ins.InitBattleCountView);
        SetButton("Btn_Back", OnBackClick);
        base.Start();
    }
}
