/*
 * Holds battle totals and counters as public integers, plus two integer-to-integer dictionaries
 * keyed by skill type; the class has no behaviour of its own.
 */
using System.Collections.Generic;

public class BattleCountData
{
    public int TotalDmg;
    public int TotalHeal;
    public int TotalTank;
    public int TotalInterupCount;
    public int TotalComboCount;
    public int TotalCounterCount;
    public int TotalAwakeCount;
    public int ComboKillBossCount;
    public Dictionary<int, int> ComboSkillType = new Dictionary<int, int>();
    public Dictionary<int, int> InterupSkillType = new Dictionary<int, int>();
}
