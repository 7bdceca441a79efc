/// <summary>
/// The battle view of experiment (lab) battles: the common battle UI (Battle_BaseUIView), without the
/// elite bar.
/// </summary>
public class Battle_ExperimentUIView : Battle_BaseUIView
{
    protected override bool NeedEliteBar { get { return false; } }
}
