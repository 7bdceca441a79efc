/*
 * Thirty-two draw machine members, implicitly valued 0 to 31 in declaration order; inserting one
 * renumbers every later member.
 */
namespace ExcelEnum
{
    public enum DrawMachineData
    {
        drawMachineID,
        drawMachineGroupID,
        groupTopCap,
        drawPlanBSwitch,
        machineType,
        featureList,
        drawSinglePhase1,
        drawSinglePhase2,
        drawSinglePhase3,
        phase3UpperBound,
        drawTenReward,
        drawGainBonusA,
        drawBonusAmountA,
        drawBonusTipA,
        drawGainBonusB,
        drawBonusAmountB,
        drawBonusTipB,
        drawCoin0PlanA,
        drawRequire0PlanA,
        drawCoinPlanA,
        drawRequirePlanA,
        drawTimesPlanA,
        drawGuaranteeTipPlanA,
        /// <summary>
        /// drawFreeTimes and drawFreeTimesCD sit between the plan A and plan B cost members, so
        /// drawCoin0PlanB is 25, not 23.
        /// </summary>
        drawFreeTimes,
        drawFreeTimesCD,
        drawCoin0PlanB,
        drawRequire0PlanB,
        drawCoinPlanB,
        drawRequirePlanB,
        drawTimesPlanB,
        drawGuaranteeTipPlanB,
        gCDrawTip,
    }
}
