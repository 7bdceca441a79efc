/// <summary>
/// The battle view of stage (PVE) battles: the common battle UI (Battle_BaseUIView).
/// </summary>
public class Battle_PVEUIView : Battle_BaseUIView
{
}
