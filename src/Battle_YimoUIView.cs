/// <summary>
/// The battle view of Yimo boss battles: the common battle UI (Battle_BaseUIView).
/// </summary>
public class Battle_YimoUIView : Battle_BaseUIView
{
}
