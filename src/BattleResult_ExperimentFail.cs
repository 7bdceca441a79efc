/// <summary>
/// The loss screen of an experiment battle; what is left of the enemy team stays for the next try.
/// </summary>
public class BattleResult_ExperimentFail : BattleResult_BaseUIView
{
    protected override void Start()
    {
        SetText("Text_Time", Singleton<BattleResultModule>.Ins.Time);
        SetButton("Btn_Back", OnBackClick);
        base.Start();
    }
}
