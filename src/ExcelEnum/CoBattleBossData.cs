/*
 * Twenty-seven boss members valued 0 to 26 in declaration order; inserting one renumbers all later
 * members.
 */
namespace ExcelEnum
{
    public enum CoBattleBossData
    {
        bossID,
        energyCost,
        Lvdescription,
        bossdescription,
        coBattleBanner,
        bossbaDesc1,
        bossbaDesc2,
        battleRoomInCamera,
        battleStage,
        bgm,
        bossDesc1,
        dropItems1,
        bossDesc2,
        dropItems2,
        /// <summary>
        /// Each boss takes four consecutive members in the same order: boss1 at 14 to 17, boss2 at
        /// 18 to 21.
        /// </summary>
        boss1_Info,
        boss1_StarRank,
        boss1_Lv,
        boss1_EnemyType,
        boss2_Info,
        boss2_StarRank,
        boss2_Lv,
        boss2_EnemyType,
        rewardtime,
        randomitem1,
        randomitem2,
        rewarditem1,
        rewarditem2,
    }
}
