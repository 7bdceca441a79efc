namespace Assets.Scripts.Battle.CoBattle.Event
{
    /// <summary>
    /// The co-battle commands that party members send each other (the first value of a synced
    /// packet).
    /// </summary>
    public enum Command
    {
        SendRoleData = 0,
        SendReady = 1,
        StartFight = 2,
        SetMana = 3,
        PlayAnimation = 4,
        PlaySkill = 5,
        RequestSkill = 6,
        ResponseSkill = 7,
        SetAttackTarget = 8,
        SetHp = 9,
    }
}
