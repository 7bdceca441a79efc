/// <summary>
/// The battle view of arena and Wu Dou (PVP) battles: the common battle UI (Battle_BaseUIView), without the
/// elite bar.
/// </summary>
public class Battle_PVPUIView : Battle_BaseUIView
{
    protected override bool NeedEliteBar { get { return false; } }
}
