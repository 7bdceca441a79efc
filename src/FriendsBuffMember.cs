/*
 * Plain data holder pairing a friend's icon with a buff skill and that skill's visual effect data.
 */
using System;
using RPSUtility;

using Random = UnityEngine.Random;
using com.teldatia.game.protobuf;
using ExcelEnum;
using P31RestKit;
using UnityEngine;



public class FriendsBuffMember
{
    public IconClass FriendIcon;
    public SkillData BuffSkill;
    public SkillVFXData BuffSkillVfx;
}
