/*
 * Keeps the state of one co-op battle room as a single shared component. That state is the room
 * id, this client's seat, the seat acting as 承受者, the required player count, the seats seen so far
 * and each seat's player data. OpenRoom or JoinRoom sets the seats. ChangeRoom and AddToPlayerList
 * then fill the two lists that IsRoomEnough and IsPlayerReady compare with partyPlayerCount.
 * IsServer and nextMaster decide which seat holds the 承受者 role, skipping seats that are offline or
 * have no data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using Assets.Scripts.Battle.CoBattle.Controller;
namespace Assets.Scripts.Battle.CoBattle.Model
{
    /// <summary>
    /// 專門處理房間內相關的資訊
    /// </summary>
    public class CoBattleModel : MonoBehaviour
    {

        /// <summary>
        /// 此GameObject內唯一的自己，這樣找會比較方便
        /// </summary>
        public static CoBattleModel Ins
        {
            get
            {
                // Looks up a GameObject named "CoBattle" and creates an empty one when the scene
                // has none, so the first access also works before the scene provides the object.
                if (instance == null)
                {
                    GameObject obj = GameObject.Find("CoBattle");
                    if (obj == null)
                    {
                        obj = new GameObject("CoBattle");
                        
                    }
                    // Reuse the component already on the object; add one only when it is missing.
                    instance = obj.GetComponent<CoBattleModel>();
                    if (instance == null)
                    {
                        instance = obj.AddComponent<CoBattleModel>();
                    }
                }
                return instance;
            }
        }
        /// <summary>
        /// 房間ID
        /// </summary>
        public long roomId = -1;
        /// <summary>
        /// Backing field for Ins. OnDestroy clears it, so the next Ins access searches the scene
        /// again.
        /// </summary>
        private static CoBattleModel instance;

        /// <summary>
        /// 在房間內的位置 OPEN=Index0 OTHER=其他
        /// </summary> 
        public int partyIndex=-1;
        /// <summary>
        /// 承受者Index
        /// </summary>
        public int serverIndex;
        /// <summary>
        /// 開局需要的玩家人數
        /// </summary>
        public int partyPlayerCount=1;
        /// <summary>
        /// 房間內成員的位置，避免重複接收
        /// </summary>
        public List<int> roomMember;

        /// <summary>
        /// 房間內的玩家資料
        /// </summary>
        public List<PlayerData> playerList;

        /// <summary>
        /// Boss人物
        /// </summary>
        public NewActor bossActor;



        /// <summary>
        /// AddToPlayerList, IsRoomEnough, IsPlayerReady and nextMaster read these lists and so rely
        /// on Awake having run. For a component added through Ins on a new, active object, Unity
        /// runs Awake inside AddComponent.
        /// </summary>
        public void Awake()
        {
            roomMember = new List<int>();
            playerList = new List<PlayerData>();
        }

        private void OnDestroy()
        {
            instance = null;
        }

        /// <summary>
        /// 新增一位玩家資料，已存在則不新增
        /// </summary>
        public bool AddToPlayerList(int partyIndex,RoleMain[] roleMain)
        {
            // Matches on seat only, so a second call for the same seat keeps the first entry and
            // its team and returns false. Use SetRoleMain on the entry to change a team.
            var check = playerList.FirstOrDefault(x => x.partyIndex == partyIndex);
            if(check == null)
            {
                playerList.Add(new PlayerData(partyIndex, roleMain));
                return true;
            }
           
            return false;
        }
        /// <summary>
        /// 判斷人數是否足夠
        /// </summary>
        public bool IsRoomEnough()
        {
            // Counts seats recorded by ChangeRoom, not player data. For example, with
            // partyPlayerCount 3, seats {0,1} give false and {0,1,2} give true.
            int currentPlayer = roomMember.Count;
            if (currentPlayer >= this.partyPlayerCount)
            {
                return true;
            }
          
            return false;
        }
        /// <summary>
        /// 判斷房間的成員是否到齊
        /// </summary>
        public bool IsPlayerReady()
        {
            // Counts playerList entries, so this can lag behind IsRoomEnough until each seat's
            // team arrives through AddToPlayerList.
            return playerList.Count >= partyPlayerCount;
        }
        public void OpenRoom(com.teldatia.game.protobuf.CoCreateRoomRes res)
        {
            roomId = res.roomID;
            // The room creator takes seat 0 and the 承受者 seat together, so IsServer is true for it
            // right away.
            partyIndex = 0;
            serverIndex = 0;
            Debug.Log("開房" + roomId);
        }
        public void JoinRoom(com.teldatia.game.protobuf.CoEnterRoomRes res)
        {
            roomId = res.roomInfo.roomID;
            // A joining client takes its seat from the response and keeps whatever serverIndex it
            // already holds.
            partyIndex = res.position;
        }
        /// <summary>
        /// 因為要等3s，不會有時間重複到這個事件，不用擔心一直重複新增
        /// </summary>
        public void ChangeRoom(com.teldatia.game.protobuf.CoChangeMemberHeroBC res)
        {
            // The Contains check keeps duplicate seats out of roomMember, so IsRoomEnough counts
            // each seat once.
            if (!roomMember.Contains(res.position))
            {
                roomMember.Add(res.position);
            }
        }
        /// <summary>
        /// 判斷自己是否為承受者
        /// </summary>
        public bool IsServer()
        {
            // Before OpenRoom or JoinRoom, partyIndex is -1 and serverIndex is 0, so this returns
            // false.
            return serverIndex == partyIndex;
        }
        /// <summary>
        /// 切換到下一個承受者
        /// </summary>
        public bool nextMaster()
        {
            var num = -1;
            // Scans from the current seat itself and wraps with modulo. For example, serverIndex 1
            // with partyPlayerCount 3 checks seats 1, 2, 0 and takes the first online entry. If
            // none qualifies, serverIndex is left unchanged.
            for (int i=0;i< partyPlayerCount;i++)
            {
                num = (serverIndex + i) % (partyPlayerCount);
                // Looks up the entry by seat number; a seat with no player data is skipped.
                var player = playerList.FirstOrDefault(x => x.partyIndex == num);
                if (player != null && !player.offline)
                {
                    //代表找到下個Server
                    serverIndex = num;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// for debug
        /// </summary>
        public string GetLog()
        {
            StringBuilder tmp = new StringBuilder();
            // The text is for logging only: the required count and, when the list exists, how many
            // player entries have arrived.
            tmp.Append("開局數量" + partyPlayerCount);
            if(playerList!=null)
            {
                tmp.Append("目前準備完成數" + playerList.Count);
            }

            return tmp.ToString();
        }
    }
}
