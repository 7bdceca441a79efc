/*
 * Drives the client side of a co-battle through a finite state machine. A lazily created singleton
 * component builds one state for each StateID from the classes in the Flow namespace, then ticks
 * the machine every frame.
 */
using Assets.Scripts.Battle.CoBattle.Controller.Flow;
using Assets.Scripts.Battle.CoBattle.Event;
using Script.Game.Controller.FSM;
using System.Reflection;
using UnityEngine;

namespace Assets.Scripts.Battle.CoBattle.Controller
{
    /// <summary>
    /// 玩家端流程控制器
    /// </summary>
    public class CoBattleController : BaseComponet
    {
        private static CoBattleController instance;
        public static CoBattleController Ins
        {
            get
            {
                // The controller is created on first access. It reuses a GameObject named CoBattle
                // if one exists, otherwise creates it, and adds this component to it; Unity then
                // calls Start, which builds the state machine.
                if (instance == null)
                {
                    GameObject coBattle = GameObject.Find("CoBattle");
                    if (coBattle==null)
                        coBattle = new GameObject("CoBattle");
                    instance = coBattle.AddComponent<CoBattleController>();
                }
                return instance;
            }
        }

        // Use this for initialization
        void Start()
        {
            InitFSM();
        }

        public FSMSystem<CoBattleController> fsm;
        /// <summary>
        /// 初始化狀態機
        /// </summary>
        public void InitFSM()
        {
            Assembly ass = Assembly.GetExecutingAssembly();
            var values = System.Enum.GetValues(typeof(StateID));

            fsm = new FSMSystem<CoBattleController>();
            foreach (var value in values)
            {
                // Each StateID name must match a class in the Flow namespace that has a
                // (CoBattleController, int) constructor. Otherwise GetType returns null and
                // CreateInstance throws.
                System.Type type = ass.GetType("Assets.Scripts.Battle.CoBattle.Controller.Flow." + System.Enum.GetName(typeof(StateID), value));
                fsm.AddState(System.Activator.CreateInstance(type, this, (int)value) as FSMState<CoBattleController>);
            }
            fsm.Start();
        }

        public void Update()
        {
            if (fsm != null)
            {
                fsm.Update();
            }
        }

        /// <summary>
        /// Reading Ins is enough to create the controller, which then starts the flow from its
        /// Start method.
        /// </summary>
        public static void WaitToStart()
        {
            var c = Ins;
        }
    }


}
