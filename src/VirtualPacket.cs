/*
 * Stands in for a game server. Each Get_ coroutine here takes an object array holding a request
 * sub-packet and a NetWorkModule, builds a reply RootPacket from fixed, settings-driven or random
 * data, waits TeldatiaDefineStatic.delaySecNetWork seconds, then passes the reply to
 * NetWorkModule.OnReceive_Virtual_RootPacket. GetDefault_RootPacket does the shared first step: it
 * wraps the request and sets the reply's packet ID, so a handler can read its request back through
 * the RootPacket property of the same name. Replies are built before the wait, so item amounts
 * copied from ItemModule are those held when the request arrived. The instance lives on its own
 * GameObject and is reached through ins.
 */
using com.teldatia.game.protobuf;
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public partial class VirtualPacket : MonoBehaviour
{
    /// <summary>
    /// The instance handed out by ins; its getter fills it lazily.
    /// </summary>
    static VirtualPacket m_ins;

    /// <summary>
    /// The fake server's object, made on first use (and again after it was destroyed).
    /// </summary>
    public static VirtualPacket ins
    {
        get
        {
            if (m_ins == null)
            {
                m_ins = new GameObject("VirtualPacket").AddComponent<VirtualPacket>();
            }

            return m_ins;
        }
    }

    /// <summary>
    /// A reply RootPacket for the request iSubPacket: it carries the request on the property named
    /// after its class and the reply's packet ID, the request's ID + 1.
    /// </summary>
    RootPacket GetDefault_RootPacket(object iSubPacket)
    {
        RootPacket _rootPacket = new RootPacket();
        // The class name is the full type name with the protobuf package prefix removed. A request
        // of type <prefix>UseItemPacket gives UseItemPacket, which must match both a RootPacket
        // property and an ePacketFormat_RPS member.
        string _className = iSubPacket.GetType().ToString().Replace(NetWorkModule.ProtobufPackagePath, string.Empty);

        // GetProperty returns null when RootPacket has no property of that name, and the SetValue
        // call then throws. Storing the request here is what lets handlers read it back, e.g.
        // _rootPacket.UseItemPacket.
        _rootPacket.GetType().GetProperty(_className).SetValue(_rootPacket, iSubPacket, null);
        // Enum.Parse throws ArgumentException if the name is not an ePacketFormat_RPS member. A
        // request whose value is 100 gets a reply ID of 101.
        _rootPacket.packetID = (int)Enum.Parse(typeof(ePacketFormat_RPS), _className) + 1;

        return _rootPacket;
    }

    /// <summary>
    /// Replies with a fixed alliance record: errorCode 0, sid 50001, a set name and icon. iObjs[0]
    /// must be the request and iObjs[1] the NetWorkModule. This handler writes no log.
    /// </summary>
    private IEnumerator Get_AllianceDataToOtherSysRes(object[] iObjs)
    {
        RootPacket _rootPacket = GetDefault_RootPacket(iObjs[0]);

        AllianceDataToOtherSysRes _allianceDataToOtherSysRes = new AllianceDataToOtherSysRes();

        //初始化模擬RootPacket

        _allianceDataToOtherSysRes.errorCode = 0;
        _allianceDataToOtherSysRes.sid = 50001;
        _allianceDataToOtherSysRes.name = "忍者無敵";
        _allianceDataToOtherSysRes.icon = 694000004;

     
        // The reply is attached to the same RootPacket that carries the request, so both are
        // delivered together.
        _rootPacket.AllianceDataToOtherSysRes = _allianceDataToOtherSysRes;


        // Simulated network delay: the reply is built before it and delivered after it.
        yield return new WaitForSeconds(TeldatiaDefineStatic.delaySecNetWork);

        // The cast throws InvalidCastException if the second array slot is not a NetWorkModule.
        NetWorkModule _netWorkModule = (NetWorkModule)iObjs[1];
        _netWorkModule.OnReceive_Virtual_RootPacket(_rootPacket);

    }

	/// <summary>
	/// Answers with ten friends whose numbers follow the entry number. Entry k (1–10) gets
	/// playerID, player_lv, vip_lv, fighting_force and last_login_time all equal to k, plus leader
	/// roleID 130000000 + 100·k (entry 3 gets 130000300). send_state and get_state are 0 for every
	/// entry.
	/// </summary>
	private IEnumerator Get_BBQGetFriendListPacketRes(object[] iObjs)
	{
		RootPacket _rootPacket = GetDefault_RootPacket(iObjs[0]);
		
		BBQGetFriendListPacketRes m_BBQGetFriendListPacketRes = new BBQGetFriendListPacketRes();
		
		//初始化模擬RootPacket
		
		FriendClass[] m_FriendClass = new FriendClass[10];
		
		m_FriendClass[0] = new FriendClass {playerID=1
             , icon = new IconClass{ leaderRole=new RoleClass{roleID=130000100,skillsLV = new SkillClass()}}
             , name= "好友1"
			 ,player_lv = 1
			 ,vip_lv =1
			 ,fighting_force = 1
			 ,last_login_time = 1L
			 ,send_state=0
			 ,get_state=0
		};
		
		m_FriendClass[1] = new FriendClass {playerID=2
			 , icon = new IconClass{ leaderRole=new RoleClass{roleID=130000200,skillsLV = new SkillClass()}}
			 , name= "好友2"
			 ,player_lv = 2
			 ,vip_lv =2
			 ,fighting_force = 2
			 , last_login_time = 2L
			 ,send_state=0
			 ,get_state=0
		};
		
		m_FriendClass[2] = new FriendClass {playerID=3
			 , icon = new IconClass{ leaderRole=new RoleClass{roleID=130000300,skillsLV = new SkillClass()}}
			 , name= "好友3"
			 ,player_lv = 3
			 ,vip_lv =3
			 ,fighting_force = 3
			 , last_login_time = 3L
			 ,send_state=0
			 ,get_state=0
		};
		
		m_FriendClass[3] = new FriendClass {playerID=4
			 , icon = new IconClass{ leaderRole=new RoleClass{roleID=130000400,skillsLV = new SkillClass()}}
			 , name= "好友4"
			 ,player_lv = 4
			 ,vip_lv =4
			 ,fighting_force = 4
			 , last_login_time = 4L
			 ,send_state=0
			 ,get_state=0
		};
		
		m_FriendClass[4] = new FriendClass {playerID=5
			 , icon = new IconClass{ leaderRole=new RoleClass{roleID=130000500,skillsLV = new SkillClass()}}
			 , name= "好友5"
			 ,player_lv = 5
			 ,vip_lv =5
			 ,fighting_force = 5
			 , last_login_time = 5L
			 ,send_state=0
			 ,get_state=0
		};
		
		m_FriendClass[5] = new FriendClass {playerID=6
			 , icon = new IconClass{ leaderRole=new RoleClass{roleID=130000600,skillsLV = new SkillClass()}}
			 , name= "好友6"
			 ,player_lv = 6
			 ,vip_lv =6
			 ,fighting_force = 6
			 , last_login_time = 6L
			 ,send_state=0
			 ,get_state=0
		};
		
		m_FriendClass[6] = new FriendClass {playerID=7
			 , icon = new IconClass{ leaderRole=new RoleClass{roleID=130000700,skillsLV = new SkillClass()}}
			 , name= "好友7"
			 ,player_lv = 7
			 ,vip_lv =7
			 ,fighting_force = 7
			 , last_login_time = 7L
			 ,send_state=0
			 ,get_state=0
		};
		
		m_FriendClass[7] = new FriendClass {playerID=8
			 , icon = new IconClass{ leaderRole=new RoleClass{roleID=130000800,skillsLV = new SkillClass()}}
			 , name= "好友8"
			 ,player_lv = 8
			 ,vip_lv =8
			 ,fighting_force = 8
			 , last_login_time = 8L
			 ,send_state=0
			 ,get_state=0
		};
		
		m_FriendClass[8] = new FriendClass {playerID=9
			 , icon = new IconClass{ leaderRole=new RoleClass{roleID=130000900,skillsLV = new SkillClass()}}
			 , name= "好友9"
			 ,player_lv = 9
			 ,vip_lv =9
			 ,fighting_force = 9
			 , last_login_time = 9L
			 ,send_state=0
			 ,get_state=0
		};
		
		m_FriendClass[9] = new FriendClass {playerID=10
			 , icon = new IconClass{ leaderRole=new RoleClass{roleID=130001000,skillsLV = new SkillClass()}}
			 , name= "好友10"
			 ,player_lv = 10
			 ,vip_lv =10
			 ,fighting_force = 10
			 , last_login_time = 10L
			 ,send_state=0
			 ,get_state=0
		};
		
		// Copies all ten array slots into the reply's friend list. A slot left unfilled would add
		// a null entry.
		m_BBQGetFriendListPacketRes.bbqFriendList.AddRange(m_FriendClass);
		
		_rootPacket.BBQGetFriendListPacketRes = m_BBQGetFriendListPacketRes;


		yield return new WaitForSeconds(TeldatiaDefineStatic.delaySecNetWork);

		// The JSON is only for the debug log. The same log text is used by several handlers below,
		// so the printed payload is what identifies the reply.
		string _receiveStr = Newtonsoft.Json.JsonConvert.SerializeObject(m_BBQGetFriendListPacketRes);
		
		Debug.Log("GetFriendListRes(VirtualServer) = " + _receiveStr);
		
		NetWorkModule _netWorkModule = (NetWorkModule)iObjs[1];
		_netWorkModule.OnReceive_Virtual_RootPacket(_rootPacket);
		
	}
	
	/// <summary>
	/// Replies with success and one reward bundle holding a single item: itemSid 1, itemID
	/// 200000050, amount 5000. The request content is not read.
	/// </summary>
	private IEnumerator Get_BBQFriendsRes(object[] iObjs)
	{
		RootPacket _rootPacket = GetDefault_RootPacket(iObjs[0]);

        BBQFriendsRes m_BBQFriendsRes = new BBQFriendsRes
        {
            errorCode = 0
        };

        ItemClass[] m_ItemClass = new ItemClass[1];
		
		m_ItemClass[0] = new ItemClass {itemSid=1, itemID = 200000050, itemAmount = 5000};
		
		GetObjClass m_GetObjClass = new GetObjClass();
        m_GetObjClass.itemList.AddRange(m_ItemClass);
		
		m_BBQFriendsRes.addList.Add( m_GetObjClass );
        _rootPacket.BBQFriendsRes = m_BBQFriendsRes;


		yield return new WaitForSeconds(TeldatiaDefineStatic.delaySecNetWork);
		
		string _receiveStr = Newtonsoft.Json.JsonConvert.SerializeObject(m_BBQFriendsRes);
		
		Debug.Log("GetFriendListRes(VirtualServer) = " + _receiveStr);
		
		NetWorkModule _netWorkModule = (NetWorkModule)iObjs[1];
		_netWorkModule.OnReceive_Virtual_RootPacket(_rootPacket);
		
	}
	
	/// <summary>
	/// Replies with only eventDeadlineID set to 2.
	/// </summary>
	private IEnumerator Get_BBQGetEventListBC(object[] iObjs)
	{
		RootPacket _rootPacket = GetDefault_RootPacket(iObjs[0]);
		
		BBQGetEventListBC m_BBQGetEventListBC = new BBQGetEventListBC{ eventDeadlineID = 2};
        
		_rootPacket.BBQGetEventListBC = m_BBQGetEventListBC;


		yield return new WaitForSeconds(TeldatiaDefineStatic.delaySecNetWork);
		
		string _receiveStr = Newtonsoft.Json.JsonConvert.SerializeObject(m_BBQGetEventListBC);
		

		Debug.Log("GetFriendListRes(VirtualServer) = " + _receiveStr);
		
		NetWorkModule _netWorkModule = (NetWorkModule)iObjs[1];
		_netWorkModule.OnReceive_Virtual_RootPacket(_rootPacket);
		
	}

    /// <summary>
    /// Builds the quest state for ceremony 599000001 from the settings tables. Each quest gets
    /// random progress, and the deadline is five days and twenty hours from now.
    /// </summary>
    private IEnumerator Get_CeremonyQuestRes(object[] iObjs)
    {
        RootPacket _rootPacket = GetDefault_RootPacket(iObjs[0]);

        CeremonyQuestRes _res = new CeremonyQuestRes();

        // Attached before being filled. Later changes to _res still reach the packet because the
        // root holds the same object.
        _rootPacket.CeremonyQuestRes = _res;

        _res.ceremonyID = 599000001;
        _res.gotFinalReward = 0;
        // TimeSpan(5,20,0,0) is 5 days 20 hours. Utility.DateTimeToServerLong converts the
        // resulting time to the server's long format.
        _res.timeLeft = Utility.DateTimeToServerLong(DateTime.Now + new TimeSpan(5,20,00,00));


        // If this lookup yields null, the group-ID reads below throw NullReferenceException.
        CeremonyData _setting_Ceremony = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<CeremonyData>(ExcelEnum.CeremonyData.ceremonyID, _res.ceremonyID);

        // Group slots 1–5 map to days 1–5, and quests are appended in day order. A slot holding
        // the null-setting marker adds nothing.
        _res.quests.AddRange(GetCeremonyMissionSetting(_setting_Ceremony.questGroupID1, 1));
        _res.quests.AddRange(GetCeremonyMissionSetting(_setting_Ceremony.questGroupID2, 2));
        _res.quests.AddRange(GetCeremonyMissionSetting(_setting_Ceremony.questGroupID3, 3));
        _res.quests.AddRange(GetCeremonyMissionSetting(_setting_Ceremony.questGroupID4, 4));
        _res.quests.AddRange(GetCeremonyMissionSetting(_setting_Ceremony.questGroupID5, 5));

        yield return new WaitForSeconds(TeldatiaDefineStatic.delaySecNetWork);

        string _receiveStr = Newtonsoft.Json.JsonConvert.SerializeObject(_res);

        Debug.Log("GetFriendListRes(VirtualServer) = " + _receiveStr);

        NetWorkModule _netWorkModule = (NetWorkModule)iObjs[1];
        _netWorkModule.OnReceive_Virtual_RootPacket(_rootPacket);

    }

    /// <summary>
    /// Turns one settings quest group into reply entries tagged with day iDay. A group ID equal to
    /// RPS_Const.NullDataOnSetting skips the lookup and yields an empty list.
    /// </summary>
    private List<CeremonyClass> GetCeremonyMissionSetting(int iMissionGroupId,int iDay)
    {
        List<CeremonyClass> _re_CeremonyClass = new List<CeremonyClass>();

        if (!iMissionGroupId.Equals(RPS_Const.NullDataOnSetting))
        {
            List<CeremonyQuestData> _setting_CeremonyQuestData = Singleton<SettingsModule>.Ins.GetSettingsList_ByKey<List<CeremonyQuestData>>(ExcelEnum.CeremonyQuestData.questGroupID, iMissionGroupId, true);


            for (int i = 0; i < _setting_CeremonyQuestData.Count; i++)
            {
                // UnityEngine.Random.Range with ints excludes the upper bound, so completedTimes
                // is 0–9 and gotReward is -1, 0, 1 or 2.
                _re_CeremonyClass.Add(new CeremonyClass { questID = _setting_CeremonyQuestData[i].ceremonyQuestID, completedTimes = UnityEngine.Random.Range(0, 10), day = iDay, gotReward = UnityEngine.Random.Range(-1, 3) });
            }
        }

        return _re_CeremonyClass;
    }

    /// <summary>
    /// Simulates claiming a ceremony quest reward. Half the time it fails with one of seven error
    /// codes; otherwise it rewards the packs of quest 598000001 whatever the request says.
    /// </summary>
    private IEnumerator Get_CQRewardRes(object[] iObjs)
    {
        RootPacket _rootPacket = GetDefault_RootPacket(iObjs[0]);

        CQRewardRes _res = new CQRewardRes();

        _rootPacket.CQRewardRes = _res;




        // Range(0,2) returns 0 or 1, giving an even chance of success.
        var _isSuccess = UnityEngine.Random.Range(0,2)==1;

        int[] _ary_Error = {-1,-2,-3,-4,-197,-198,-199};

        // Range(0,7) yields indices 0–6, one per entry in _ary_Error. On success the code is 0.
        _res.errorCode = _isSuccess ? 0 : _ary_Error[UnityEngine.Random.Range(0,7)];


       

        if(_isSuccess)
        {
            int _questId = 598000001;


            GetObjClass _rewardClass = new GetObjClass();
            // Added to rewardList before its items are filled. The loop's additions still show
            // because the list holds the same object.
            _res.rewardList.Add(_rewardClass);

            CeremonyQuestData _setting_CeremonyQuestData = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<CeremonyQuestData>(ExcelEnum.CeremonyQuestData.ceremonyQuestID, _questId);



            // i caches the pack count once, and j walks from 0 to i-1.
            for(int i=_setting_CeremonyQuestData.rewardPack.Count,j=0;j<i;j++)
            {
                OtherRewardData _rewardData=_setting_CeremonyQuestData.rewardPack[j];

                Item _item = Singleton<ItemModule>.Ins.GetItem(_rewardData.chgToObjID);

                // Reports the item's new total rather than the increment: a player holding 10 with
                // maxAmount 5 gets itemAmount 15. The held item's serialID is reused as itemSid.
                _rewardClass.itemList.Add(new ItemClass { itemSid =_item.serialID, itemID = _rewardData.chgToObjID, itemAmount = (_item.amount + _rewardData.maxAmount) });
            }
        }

        yield return new WaitForSeconds(TeldatiaDefineStatic.delaySecNetWork);

        string _receiveStr = Newtonsoft.Json.JsonConvert.SerializeObject(_res);

        Debug.Log("GetFriendListRes(VirtualServer) = " + _receiveStr);

        NetWorkModule _netWorkModule = (NetWorkModule)iObjs[1];
        _netWorkModule.OnReceive_Virtual_RootPacket(_rootPacket);

    }


	/// <summary>
	/// Returns an item response with no fields set.
	/// </summary>
	private IEnumerator Get_GetAllItemRes(object[] iObjs)
	{
		RootPacket _rootPacket =  GetDefault_RootPacket(iObjs[0]);
		
		GetAllItemRes _GetAllItemRes = new GetAllItemRes();

        _rootPacket.GetAllItemRes = _GetAllItemRes;


		yield return new WaitForSeconds(TeldatiaDefineStatic.delaySecNetWork);
		
		string _receiveStr = Newtonsoft.Json.JsonConvert.SerializeObject(_GetAllItemRes);
		
		Debug.Log("GetAllItemRes(VirtualServer) = " + _receiveStr);
		
		NetWorkModule _netWorkModule = (NetWorkModule)iObjs[1];
		_netWorkModule.OnReceive_Virtual_RootPacket(_rootPacket);
		
	}
	
	/// <summary>
	/// Picks the reply by requested item ID. IDs 200000006–200000008 succeed with two items. IDs
	/// 200000001–200000003 set errorCode 1 with three items and two equipment pieces. Any other ID
	/// leaves the reply with no fields set.
	/// </summary>
	private IEnumerator Get_UseItemRes(object[] iObjs)
	{
		RootPacket _rootPacket =  GetDefault_RootPacket(iObjs[0]);
		
		UseItemRes _useItemRes = new UseItemRes();
		
		//初始化模擬RootPacket
		
		Debug.Log("UseItemPacketReciever:"+_rootPacket.UseItemPacket.itemID);
		
		// The ID comes from the request that GetDefault_RootPacket placed in UseItemPacket. The
		// log just above already reads it, so a request of another type fails there.
		int _UseitemType = _rootPacket.UseItemPacket.itemID;
		
		// Both bounds are exclusive. The two ranges do not overlap, so at most one branch runs and
		// addList ends with at most one entry.
		if ( _UseitemType > 200000005 &&  _UseitemType < 200000009 )
		{
			_useItemRes.errorCode = 0;
			
			ItemClass[] _ItemClass = new ItemClass[] { new ItemClass{itemID = 200000050 , itemAmount = 200} , new ItemClass{itemID = 200000002 , itemAmount = 2}};
			
			// The empty array adds no equipment to the bundle.
			EquipClass[] _EquipClass = new EquipClass[0];
			
			GetObjClass l = new GetObjClass();
            _useItemRes.addList.Add(l);
            // addList was empty before the Add, so index 0 is the bundle just added.
            _useItemRes.addList[0].itemList.AddRange(_ItemClass);
            _useItemRes.addList[0].equipList.AddRange(_EquipClass);
		}
		
		if ( _UseitemType > 200000000 &&  _UseitemType < 200000004 )
		{
			_useItemRes.errorCode = 1;
			
			ItemClass[] _ItemClass = new ItemClass[] { new ItemClass{itemID = 200000022 , itemAmount = 2}
			                                          , new ItemClass{itemID = 200000002 , itemAmount = 2} 
			                                          , new ItemClass{itemID = 200000037 , itemAmount = 2} };
			
			EquipClass[] _EquipClass = new EquipClass[2]{ new EquipClass{equipID = 300000010 , equipSid = 22 , equipLV = 0,roleSid = 0}
			                                           ,  new EquipClass{equipID = 300000013 , equipSid = 15 , equipLV = 10,roleSid = 0}  };
			
			GetObjClass l = new GetObjClass();
			_useItemRes.addList.Add(l);
            _useItemRes.addList[0].itemList.AddRange(_ItemClass);
            _useItemRes.addList[0].equipList.AddRange(_EquipClass);
		}
			
		

		
		_rootPacket.UseItemRes = _useItemRes;


		yield return new WaitForSeconds(TeldatiaDefineStatic.delaySecNetWork);
		
		string _receiveStr = Newtonsoft.Json.JsonConvert.SerializeObject(_useItemRes);
		
		Debug.Log("UseItemRes(VirtualServer) = " + _receiveStr);
		
		NetWorkModule _netWorkModule = (NetWorkModule)iObjs[1];
		_netWorkModule.OnReceive_Virtual_RootPacket(_rootPacket);
		
	}
	
	/// <summary>
	/// Returns errorCode 0 when the SellPacket request lists at least one item, and 1 for an empty
	/// list. No proceeds are sent back.
	/// </summary>
	private IEnumerator Get_SellRes(object[] iObjs)
	{
		RootPacket _rootPacket =  GetDefault_RootPacket(iObjs[0]);
		
		SellRes _SellRes = new SellRes();
		
		//初始化模擬RootPacket
		
		if ( _rootPacket.SellPacket.itemClass.Count > 0 )
		{
			_SellRes.errorCode = 0;
		}
		else
		{
			_SellRes.errorCode = 1;
		}
		
		
		_rootPacket.SellRes = _SellRes;


		yield return new WaitForSeconds(TeldatiaDefineStatic.delaySecNetWork);
		
		string _receiveStr = Newtonsoft.Json.JsonConvert.SerializeObject(_SellRes);
		
		Debug.Log("SellRes(VirtualServer) = " + _receiveStr);
		
		NetWorkModule _netWorkModule = (NetWorkModule)iObjs[1];
		_netWorkModule.OnReceive_Virtual_RootPacket(_rootPacket);
		
	}
	
	/// <summary>
	/// Returns a mix response with no fields set. Its log line carries the SellRes label.
	/// </summary>
	private IEnumerator Get_MixItemsRes(object[] iObjs)
	{
		RootPacket _rootPacket =  GetDefault_RootPacket(iObjs[0]);
		
		MixItemsRes _MixItemRes = new MixItemsRes();
		
		//初始化模擬RootPacket

        _rootPacket.MixItemsRes = _MixItemRes;


		yield return new WaitForSeconds(TeldatiaDefineStatic.delaySecNetWork);
		
		string _receiveStr = Newtonsoft.Json.JsonConvert.SerializeObject(_MixItemRes);
		
		Debug.Log("SellRes(VirtualServer) = " + _receiveStr);
		
		NetWorkModule _netWorkModule = (NetWorkModule)iObjs[1];
		_netWorkModule.OnReceive_Virtual_RootPacket(_rootPacket);
		
	}
	
	/// <summary>
	/// Grants the first role in the request's select-box content. If the player lacks that role,
	/// one unit of amount becomes the role itself, and each remaining unit becomes a bundle of 30
	/// of the role's shred item.
	/// </summary>
	private IEnumerator Get_SelectBoxRes(object[] iObjs)
	{
        RootPacket _rootPacket = GetDefault_RootPacket(iObjs[0]);




        SelectBoxRes _res = new SelectBoxRes();

        _rootPacket.SelectBoxRes = _res;

        _res.errorCode = 0;

        // Only roleList[0] is read; an empty roleList throws here.
        RoleMain _newRole = new RoleMain(_rootPacket.SelectBoxPacket.getObjClass.roleList[0].roleID);


        int _getShredLength = _rootPacket.SelectBoxPacket.amount;

        // Amount 3 with the role not owned gives one role entry, two shred bundles, and
        // repeatRoleID holding the role. Amount 1 with the role already owned gives one shred
        // bundle.
        if (!Singleton<RoleMainModule>.Ins.IsOwnedRolebyMainID(_newRole.RoleMainID))
        {
            GetObjClass _GetObjClass_Role = new GetObjClass();

            // roleSid is the fixed 999999. The star level comes from the new RoleMain, and skills
            // come from RPSUtility's default conversion.
            _GetObjClass_Role.roleList.Add(new RoleClass { roleSid = 999999, roleID = _newRole.RoleMainID, roleStar = _newRole.StarLv, skillsLV = RPSUtility.Convert.ToDefaultSkillClz() });

            _res.addList.Add(_GetObjClass_Role);

            _getShredLength--;
        }

        // repeatRoleID is set only when at least one shred bundle follows. With amount 1 for an
        // unowned role, the count drops to 0 and this is skipped.
        if (_getShredLength > 0)
        {
            _res.repeatRoleID.Add(_newRole.RoleMainID);
        }

        // If the count went to -1 (amount 0, role not owned), the loop does not run.
        for (int i = 0; i < _getShredLength; i++)
        {
            GetObjClass _GetObjClass_Shored = new GetObjClass();

            _GetObjClass_Shored.itemList.Add(new ItemClass { itemID=_newRole.InfoSetting.roleShred,itemAmount=30});

            _res.addList.Add(_GetObjClass_Shored);

        }

        yield return new WaitForSeconds(TeldatiaDefineStatic.delaySecNetWork);

        string _receiveStr = Newtonsoft.Json.JsonConvert.SerializeObject(_res);

        Debug.Log("SelectBoxRes(VirtualServer) = " + _receiveStr);

        NetWorkModule _netWorkModule = (NetWorkModule)iObjs[1];
        _netWorkModule.OnReceive_Virtual_RootPacket(_rootPacket);
	}
	
	/// <summary>
	/// Reports skill point item 200000014 as one less than the player holds now (5 becomes 4),
	/// keeping its serial and item IDs. The request is not read.
	/// </summary>
	private IEnumerator Get_UpgradeSkillRes(object[] iObjs)
	{
		RootPacket _rootPacket = GetDefault_RootPacket(iObjs[0]);

        UpgradeSkillRes _UpgradeSkillRes = new UpgradeSkillRes();
		
		Item TempSkillPoint = Singleton<ItemModule>.Ins.GetItem(200000014);
		
		_UpgradeSkillRes.errorCode = 0;
        _UpgradeSkillRes.itemClass.Add(new ItemClass { itemSid = TempSkillPoint.serialID, itemID = TempSkillPoint.itemID, itemAmount = TempSkillPoint.amount - 1 });
		
		
		_rootPacket.UpgradeSkillRes = _UpgradeSkillRes;


		yield return new WaitForSeconds(TeldatiaDefineStatic.delaySecNetWork);
		
		string _receiveStr = Newtonsoft.Json.JsonConvert.SerializeObject(_UpgradeSkillRes);
		
		Debug.Log("UpgradeSkillRes(VirtualServer) = " + _receiveStr);
		
		NetWorkModule _netWorkModule = (NetWorkModule)iObjs[1];
		_netWorkModule.OnReceive_Virtual_RootPacket(_rootPacket);
	}
	
	
	/// <summary>
	/// Replies errorCode 0 and logs a fixed text instead of JSON.
	/// </summary>
	private IEnumerator Get_SetTeamRes(object[] iObjs)
	{
		RootPacket _rootPacket = GetDefault_RootPacket(iObjs[0]);

        SetTeamRes _SetTeamRes = new SetTeamRes();
		
		_SetTeamRes.errorCode = 0;
		
	
		
		_rootPacket.SetTeamRes = _SetTeamRes;


		yield return new WaitForSeconds(TeldatiaDefineStatic.delaySecNetWork);
		
		Debug.Log("Get_SetTeamRes(VirtualServer)");
		
		NetWorkModule _netWorkModule = (NetWorkModule)iObjs[1];
		_netWorkModule.OnReceive_Virtual_RootPacket(_rootPacket);
	}
	
	
	/// <summary>
	/// Returns a role response with no fields set.
	/// </summary>
	private IEnumerator Get_GetAllRoleRes(object[] iObjs)
	{
		RootPacket _rootPacket = GetDefault_RootPacket(iObjs[0]);
		
		GetAllRoleRes _GetAllRoleRes = new GetAllRoleRes();
		
		//初始化模擬RootPacket 

        _rootPacket.GetAllRoleRes = _GetAllRoleRes;


		yield return new WaitForSeconds(TeldatiaDefineStatic.delaySecNetWork);
		
		string _receiveStr = Newtonsoft.Json.JsonConvert.SerializeObject(_GetAllRoleRes);
		
		Debug.Log("GetAllRoleRes(VirtualServer) = " + _receiveStr);
		
		NetWorkModule _netWorkModule = (NetWorkModule)iObjs[1];
		_netWorkModule.OnReceive_Virtual_RootPacket(_rootPacket);
	}
	
	/// <summary>
	/// Replies errorCode 0 and nothing else.
	/// </summary>
	private IEnumerator Get_UpRoleExpRes(object[] iObjs)
	{
		RootPacket _rootPacket = GetDefault_RootPacket(iObjs[0]);

        UpRoleExpRes _UpRoleExpRes = new UpRoleExpRes();
		
		//初始化模擬RootPacket
	
		
		_UpRoleExpRes.errorCode = 0;
		
		
		_rootPacket.UpRoleExpRes = _UpRoleExpRes;


		yield return new WaitForSeconds(TeldatiaDefineStatic.delaySecNetWork);
		
		string _receiveStr = Newtonsoft.Json.JsonConvert.SerializeObject(_UpRoleExpRes);
		
		Debug.Log("_UpRoleExpRes(VirtualServer) = " + _receiveStr);
		
		NetWorkModule _netWorkModule = (NetWorkModule)iObjs[1];
		_netWorkModule.OnReceive_Virtual_RootPacket(_rootPacket);
	}
	
	
	/// <summary>
	/// Copies the request's actionType into errorCode when it is 0 or 1. Any other value leaves
	/// errorCode unset.
	/// </summary>
	private IEnumerator Get_OverfulfilRoleRes(object[] iObjs)
	{
		RootPacket _rootPacket = GetDefault_RootPacket(iObjs[0]);
		
		OverfulfilRoleRes _OverfulfilRoleRes = new OverfulfilRoleRes();
		
		//初始化模擬RootPacket
		
		int _OverfulfilType = _rootPacket.OverfulfilRolePacket.actionType;
		
		if ( _OverfulfilType == 0 )
		{
			_OverfulfilRoleRes.errorCode = 0;
		}
		else if ( _OverfulfilType == 1 )
		{
			_OverfulfilRoleRes.errorCode = 1;
		}

		_rootPacket.OverfulfilRoleRes = _OverfulfilRoleRes;

		
		yield return new WaitForSeconds(TeldatiaDefineStatic.delaySecNetWork);
		
		string _receiveStr = Newtonsoft.Json.JsonConvert.SerializeObject(_OverfulfilRoleRes);
		
		Debug.Log("_OverfulfilRoleRes(VirtualServer) = " + _receiveStr);
		
		NetWorkModule _netWorkModule = (NetWorkModule)iObjs[1];
		_netWorkModule.OnReceive_Virtual_RootPacket(_rootPacket);
	}

    /// <summary>
    /// Creates no response object. The reply holds only the echoed request and the packet ID set by
    /// GetDefault_RootPacket.
    /// </summary>
    private IEnumerator Get_ZodiacBuffRes(object[] iObjs)
    {
        RootPacket _rootPacket = GetDefault_RootPacket(iObjs[0]);

        yield return new WaitForSeconds(TeldatiaDefineStatic.delaySecNetWork);

        NetWorkModule _netWorkModule = (NetWorkModule)iObjs[1];
        _netWorkModule.OnReceive_Virtual_RootPacket(_rootPacket);

    }
	
	
	/// <summary>
	/// Replies errorCode 0 with no other content.
	/// </summary>
	private IEnumerator Get_TransferRoleRes(object[] iObjs)
	{
		RootPacket _rootPacket = GetDefault_RootPacket(iObjs[0]);
		
		TransferRoleRes _TransferRoleRes = new TransferRoleRes();
		
		//初始化模擬RootPacket
		
		_TransferRoleRes.errorCode = 0;
		
		_rootPacket.TransferRoleRes = _TransferRoleRes;

		yield return new WaitForSeconds(TeldatiaDefineStatic.delaySecNetWork);
		
		string _receiveStr = Newtonsoft.Json.JsonConvert.SerializeObject(_TransferRoleRes);
		
		Debug.Log("TransferRoleRes(VirtualServer) = " + _receiveStr);
		
		NetWorkModule _netWorkModule = (NetWorkModule)iObjs[1];
		_netWorkModule.OnReceive_Virtual_RootPacket(_rootPacket);
		
	}
	
	/// <summary>
	/// Replies errorCode 0; the request's content is not read.
	/// </summary>
	private IEnumerator Get_SetUseTeamIDRes(object[] iObjs)
	{
		RootPacket _rootPacket = GetDefault_RootPacket(iObjs[0]);
		
		SetUseTeamIDRes _setUseTeamIDRes = new SetUseTeamIDRes();
		
		//初始化模擬RootPacket
		
		_setUseTeamIDRes.errorCode = 0;

		
		_rootPacket.SetUseTeamIDRes = _setUseTeamIDRes;

		yield return new WaitForSeconds(TeldatiaDefineStatic.delaySecNetWork);
		
		string _receiveStr = Newtonsoft.Json.JsonConvert.SerializeObject(_setUseTeamIDRes);
		
		Debug.Log("SetUseTeamIDRes(VirtualServer) = " + _receiveStr);
		
		NetWorkModule _netWorkModule = (NetWorkModule)iObjs[1];
		_netWorkModule.OnReceive_Virtual_RootPacket(_rootPacket);
		
	}
	
	/// <summary>
	/// Returns an equipment response with no fields set, attached just before the wait.
	/// </summary>
	private IEnumerator Get_GetAllEquipRes(object[] iObjs)
	{
		RootPacket _rootPacket = GetDefault_RootPacket(iObjs[0]);
		
		GetAllEquipRes _GetAllEquipRes = new GetAllEquipRes();
		
		//初始化模擬RootPacket

        _rootPacket.GetAllEquipRes = _GetAllEquipRes;
		yield return new WaitForSeconds(TeldatiaDefineStatic.delaySecNetWork);
		
		string _receiveStr = Newtonsoft.Json.JsonConvert.SerializeObject(_GetAllEquipRes);
		
		Debug.Log("GetAllEquipRes(VirtualServer) = " + _receiveStr);
		
		NetWorkModule _netWorkModule = (NetWorkModule)iObjs[1];
		_netWorkModule.OnReceive_Virtual_RootPacket(_rootPacket);
		
	}
}
