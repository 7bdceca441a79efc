/// <summary>
/// The win screen of an experiment battle: the time and the coin won.
/// </summary>
public class BattleResult_ExperimentUIView : BattleResult_BaseUIView
{
    protected override void Start()
    {
        SetText("Text_Time", Singleton<BattleResultModule>.Ins.Time);
        SetText("Text_Coin", Singleton<BattleResultModule>.Ins.PlayerCoin.ToString());
        SetButton("Btn_Back", OnBackClick);
        base.Start();
    }
}
