/*
 * A plain data record for one teaching entry. It has no behaviour, and teachingAction_ID starts at
 * -1 unless it is set.
 */
using System.Collections.Generic;
using UnityEngine;

public class Teaching 
{
    public bool isMainTeaching;
    public int teachingTriggerCheck_ID;
    public int teachingAction_ID = -1;
    public string takeName;
    public string talkStr;
    public string touchSmallTalkStr;
    public string enableInputID;
    public bool repeatable;
    public List<OtherRewardData> reward;
    public int range;
}
