/// <summary>
/// The totals of one fighter that the battle reads: BattleValueFormula.InitRoleInfo fills them on the
/// role (RoleMain.GetBattleNumber) and MemberData copies them for the fight. HP, attack, defence and
/// base damage are plain values; the rest are rates, 1 being 100%.
/// </summary>
public class RoleDataBase
{
    public int TotalHP;
    public int TotalPhysicalAtk;
    public int TotalMagicAtk;
    public int TotalPhyDef;
    public int TotalMagDef;
    public float TotalDmgAmp;
    public float TotalDmgRdc;
    public float TotalPhyDmgRdc;
    public float TotalMagDmgRdc;
    public float TotalWaterElemAtk;
    public float TotalEarthElemAtk;
    public float TotalWindElemAtk;
    public float TotalFireElemAtk;
    public float TotalLightElemAtk;
    public float TotalDarkElemAtk;
    public float TotalWaterElemRes;
    public float TotalEarthElemRes;
    public float TotalWindElemRes;
    public float TotalFireElemRes;
    public float TotalLightElemRes;
    public float TotalDarkElemRes;
    public float TotalHit;
    public float TotalDDg;
    public float TotalCrit;
    public float TotalCritAmp;
    public float TotalPhyDefPen;
    public float TotalMagDefPen;
    public float TotalBlk;
    public float TotalBlkRdc;
    public float TotalHealAmp;
    public float TotalManaAmp;
    public float TotalAtkSpeed;
    public float TotalAtkAddSpeed;
    public float TotalHPRcv;
    public float TotalMPRcv;
    public float TotalCCRdc;
    public float TotalCDHaste;
    public int TotalBaseDmg;
    public float TotalccTimeRes;
    public float TotalStarPlus;
}
