/// <summary>
/// The battle view of world boss (global) fights: the common battle UI (Battle_BaseUIView).
/// </summary>
public class Battle_Global_UIVIew_CBT2 : Battle_BaseUIView
{
}
