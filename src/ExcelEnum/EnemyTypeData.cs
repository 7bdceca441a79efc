/*
 * Seventeen enemy type members valued 0 to 16; the ten elite percentage members take 2 to 11, the
 * four switches 12 to 15, and aiNum 16.
 */
namespace ExcelEnum
{
    public enum EnemyTypeData
    {
        enemyTypeID,
        eliteDisplay,
        eliteScale_per,
        eliteHp_per,
        eliteDmgAmp_per,
        eliteDmgRdc_per,
        eliteHeal_per,
        eliteBarrier_per,
        eliteManaAmp_per,
        eliteCcRes_per,
        eliteAtkHaste_per,
        eliteCdHaste_per,
        normalAtkSwitch,
        loopSkillSwitch,
        awakeningSkillSwitch,
        roleElementSwitch,
        aiNum,
    }
}
