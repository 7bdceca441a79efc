/*
 * Queues battle action values in three typed lists and replays them in order. A sender fills the
 * lists with the Add methods and writes them into a packet through SetValue. A receiver builds an
 * ActionModel from a packet and reads values with the Get methods, which must follow the same
 * per-type order as the writes.
 */
using System.Collections.Generic;
using com.teldatia.game.protobuf;
using UnityEngine;

namespace Assets.Scripts.Battle.CoBattle.Model
{
    public class ActionModel
    {
        List<string> stringList;
        List<long> longList;
        List<bool> boolList;

        private int stringIndex;
        private int longIndex;
        private int boolIndex;

        public ActionModel()
        {
            stringList = new List<string>();
            longList = new List<long>();
            boolList = new List<bool>();
        }

        /// <summary>
        /// Copies the packet's lists as they stand. When the packet came from SetValue, the first
        /// two GetLong calls therefore return the command and the party index.
        /// </summary>
        public ActionModel(CobattleDataClass res)
        {
            stringList = new List<string>();
            longList = new List<long>();
            boolList = new List<bool>();

            stringList.AddRange(res.stringData);
            longList.AddRange(res.intData);
            boolList.AddRange(res.boolData);
        }

        /// <summary>
        /// Appends to the packet rather than replacing its contents; the command and party index go
        /// into intData ahead of the queued longs.
        /// </summary>
        public void SetValue(int command, int partyIndex, CobattleDataClass packet)
        {
            packet.intData.Add(command);
            packet.intData.Add(partyIndex);
            packet.stringData.AddRange(stringList);
            packet.intData.AddRange(longList);
            packet.boolData.AddRange(boolList);
        }

        public void AddString(string data)
        {
            stringList.Add(data);
        }

        public void AddLong(long data)
        {
            longList.Add(data);
        }

        public void AddBool(bool data)
        {
            boolList.Add(data);
        }

        /// <summary>
        /// Each of the three cursors only moves forward. Past the end, the list indexer throws
        /// ArgumentOutOfRangeException after the log line.
        /// </summary>
        public string GetString()
        {
            if(stringIndex >= stringList.Count)
            {
                Debug.Log("xx");
            }
            string result = stringList[this.stringIndex];
            this.stringIndex++;
            return result;
        }

        public long GetLong()
        {
            long result = longList[this.longIndex];
            this.longIndex++;
            return result;
        }

        public bool GetBool()
        {
            bool result = boolList[this.boolIndex];
            this.boolIndex++;
            return result;
        }

        public void Clear()
        {
            this.stringList.Clear();
            this.longList.Clear();
            this.boolList.Clear();
        }

    }
}
