/*
 * Mirrors one actor's animation, skill and attack-target actions across the network. Each Cmd
 * method packs a single value into the shared table and sends it under a Command code.
 * OnNotification receives every incoming notification, keeps only those addressed to this actor's
 * network ID (partyIndex), and routes them to the matching Rpc method, which applies the value to
 * the NewActor on the same GameObject. Update watches that actor's attack target and sends a
 * change once. Instances running on the server ignore incoming notifications.
 */
using Assets.Scripts.Battle.CoBattle.Event;
using Assets.Scripts.Battle.CoBattle.Model;
using System;
using UnityEngine;

namespace Assets.Scripts.Battle.CoBattle.Controller
{
    public class ActorSync : NetSync
    {
        /// <summary>
        /// The NewActor on the same GameObject; the Rpc methods apply their payloads to it, and
        /// Update reads its attack target.
        /// </summary>
        NewActor actor;
        /// <summary>
        /// Registers OnNotification with NetController as soon as the component exists.
        /// FightLoadingState adds this component after NewActor, so the GetComponent lookup here
        /// finds it.
        /// </summary>
        void Awake()
        {
            actor = GetComponent<NewActor>();
            NetController.Ins.AddNotify(OnNotification);
        }

        /// <summary>
        /// Last non-null attack target seen. A change to null is not stored, so only a switch to a
        /// new non-null target leads to a send.
        /// </summary>
        public Actor oldAtkTarget;

        /// <summary>
        /// Maps an actor to its network ID, which is the partyIndex of its ActorSync.
        /// FightLoadingState assigns 999 to the boss and (seat + 1) * 1000 + slot to party actors.
        /// A result of -1 means the actor has no ActorSync.
        /// </summary>
        public int GetActorId(Actor actor)
        {
            ActorSync act = actor.GetComponent<ActorSync>();
            if (act != null)
            {
                return act.partyIndex;
            }
            return -1;
        }

        public void Update()
        {
            if (actor != null)
            {
                if (actor.AtkTagetActor != oldAtkTarget)
                {
                    if (actor.AtkTagetActor != null)
                    {
                        // The target is recorded before the ID check, so a target without an
                        // ActorSync is not looked up again on every frame.
                        oldAtkTarget = actor.AtkTagetActor;
                        int id = GetActorId(actor.AtkTagetActor);
                        if (id != -1)
                        {
                            CmdSetAttackTarget(id);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 角色動畫
        /// </summary>
        public void CmdPlayAni(string name)
        {
            // The shared table is cleared first so the packet carries only this command's single
            // value; every Cmd method follows the same pattern.
            table.Clear();
            table.AddString(name);
            SendCommand((int)Command.PlayAnimation, table);
        }

        /// <summary>
        /// 角色動畫 - 接收
        /// </summary>
        public void RpcPlayAni(ActionModel json)
        {
            string name = json.GetString();
            // Blends into the named animator state over 0.5 seconds of real time rather than over
            // a fraction of the clip.
            actor.myAnimator.CrossFadeInFixedTime(name, 0.5f);
        }


        /// <summary>
        /// 角色技能
        /// </summary>
        public void CmdPlaySkill(SkillEnum.eSkillType type)
        {
            table.Clear();
            table.AddLong((int)type);
            SendCommand((int)Command.PlaySkill, table);
        }


        /// <summary>
        /// 角色技能 - 接收
        /// </summary>
        public void RpcPlaySkill(ActionModel json)
        {
            int type = (int)json.GetLong();
            actor.ReviewSkill2((SkillEnum.eSkillType)type);
        }


        /// <summary>
        /// 角色技能
        /// </summary>
        public void CmdRequestSkill(SkillEnum.eSkillType type)
        {
            table.Clear();
            table.AddLong((int)type);
            SendCommand((int)Command.RequestSkill, table);
        }

        /// <summary>
        /// 角色技能
        /// </summary>
        public void RpcRequestSkill(ActionModel json)
        {
            int type = (int)json.GetLong();
            actor.RequestSkill((SkillEnum.eSkillType)type);
        }

        /// <summary>
        /// 角色技能
        /// </summary>
        public void CmdReqponseSkill(SkillEnum.eSkillType type)
        {
            table.Clear();
            table.AddLong((int)type);
            SendCommand((int)Command.ResponseSkill, table);
        }
        /// <summary>
        /// 角色技能
        /// </summary>
        public void RpcReqponseSkill(ActionModel json)
        {
            int type = (int)json.GetLong();
            // IsLocal tells the actor whether this client owns it, so the response can differ
            // between the owning client and the watching clients.
            actor.ResponseSkill((SkillEnum.eSkillType)type, IsLocal());
        }

        public void CmdSetAttackTarget(int id)
        {
            // Only the owning client sends target changes; copies of the same actor on other
            // clients stay silent.
            if (!IsLocal())
            {
                return;
            }
            table.Clear();
            table.AddLong(id);
            SendCommand((int)Command.SetAttackTarget, table);
        }

        public void RpcSetAttackTarget(ActionModel json)
        {
            long id = json.GetLong();
        }

        public void CmdSetHp(int hp)
        {
            // As with the attack target, only the owning client reports HP.
            if (!IsLocal())
            {
                return;
            }
            table.Clear();
            table.AddLong(hp);
            SendCommand((int)Command.SetHp, table);
        }

        public void RpcSetHp(ActionModel json)
        {
            long hp = json.GetLong();
        }

        public override void OnNotification(object sender, EventArgs e)
        {
            // Notification parameters are positional: index 0 is the command, 1 is the target
            // actor's network ID, and 2 is the payload.
            var syncState = NormalEventArgs.GetParam<Command>(e, 0);
            var actorID = NormalEventArgs.GetParam<int>(e, 1);

            // Every ActorSync receives every notification, so each one keeps only those carrying
            // its own network ID.
            if (partyIndex != actorID)
                return;

            if (CoBattleModel.Ins.IsServer())
            {//server沒必要接收
                return;
            }

            var json = NormalEventArgs.GetParam<ActionModel>(e, 2);
            if (syncState == Command.PlayAnimation)
            {
                RpcPlayAni(json);
            }
            else if (syncState == Command.PlaySkill)
            {
                RpcPlaySkill(json);
            }
            else if (syncState == Command.RequestSkill)
            {
                RpcRequestSkill(json);
            }
            else if (syncState == Command.ResponseSkill)
            {
                RpcReqponseSkill(json);
            }
            else if (syncState == Command.SetHp)
            {
            }
            else if (syncState == Command.SetMana)
            {

            }
        }
    }

}
