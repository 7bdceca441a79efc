/*
 * Runs a finite state machine over FSMState objects keyed by an integer stateID. An optional
 * AnyState runs its Update, FixedUpdate, notification and enter/exit hooks alongside the current
 * state. States are registered with AddState, and the first one becomes current. Start then
 * locates the AnyState and enters the current state. PerformTransition moves between states and
 * records the previous one for ReturnPreState.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;

namespace Script.Game.Controller.FSM
{
    public class FSMSystem<T>
    {
        private List<FSMState<T>> states;
        public FSMState<T> currentState;
        public FSMState<T> preState;
        public FSMState<T> anyState;
        public bool isUpdate = true;
        public bool IsDebug;

        public FSMSystem()
        {
            states = new List<FSMState<T>>();
        }

        /// <summary>
        /// Switches state without running exit or enter hooks. It also pauses the current state's
        /// Update until the next PerformTransition sets isUpdate again, while anyState keeps
        /// updating.
        /// </summary>
        public void SetCurrentStateNoUpdaste(int state)
        {
            currentState = GetState(state);
            this.isUpdate = false;
        }

        public void Update()
        {
            if (isUpdate)
            {
                currentState.Update();
            }

            if (anyState != null)
            {
                anyState.Update();
            }
        }

        public void FixedUpdate()
        {
            currentState.FixedUpdate();
            if (anyState != null)
            {
                anyState.FixedUpdate();
            }
        }

        /// <summary>
        /// AnyState sees each notification before the current state does.
        /// </summary>
        public void OnNotification(System.Object sender, EventArgs e)
        {
			if (anyState != null)
			{
				anyState.OnNotification(sender, e);
			}

            currentState.OnNotification(sender, e);
        }

        /// <summary>
        /// Returns null when no state has that id.
        /// </summary>
        public FSMState<T> GetState(int state)
        {
            return states.FirstOrDefault(x => x.stateID == state);
        }

        public void AddState(FSMState<T> s)
        {
            if (s == null)
            {
                Debug.LogError("FSM ERROR: Null reference is not allowed");
                return;
            }

            // The first registered state becomes current, and Start later enters it.
            if (states.Count == 0)
            {
                states.Add(s);
                currentState = s;
                return;
            }

            foreach (FSMState<T> state in states)
            {
                if (state.stateID == s.stateID)
                {
                    Debug.LogError("FSM ERROR: Impossible to add state " + s.stateID + " because state has already been added");
                    return;
                }
            }

            states.Add(s);
        }

        public void DeleteState(int id)
        {
            foreach (FSMState<T> state in states)
            {
                if (state.stateID == id)
                {
                    states.Remove(state);
                    return;
                }
            }
            Debug.LogError("FSM ERROR: Impossible to delete state " + id + ". It was not on the list of states");
        }

        /// <summary>
        /// Call this after all states are added. The AnyState is picked by runtime type name, and
        /// the current state is entered with a null previous state and a null message.
        /// </summary>
        public void Start()
        {
            anyState = states.FirstOrDefault(x => x.GetType().Name == "AnyState");
            currentState.OnEnter(null, null);
        }

        /// <summary>
        /// When the current state has its own preState set, that takes priority over the last state
        /// the machine left.
        /// </summary>
        public void ReturnPreState()
        {
			if (currentState.preState != null)
			{
				PerformTransition(new Transition(currentState.preState.stateID));
				return;
			}

			PerformTransition(new Transition(preState.stateID));
        }

        /// <summary>
        /// 執行狀態切換
        /// </summary>
        /// <param name="id">狀態ID</param>
        /// <param name="message">要帶過去的參數</param>
        public bool PerformTransition(int id, params object[] message)
        {
            // Updates resume even when the id matches nothing or the change is refused.
            isUpdate = true;
            // If no state has a matching id, nothing changes and true is still returned.
            foreach (FSMState<T> state in states)
            {
				if (state.stateID == id)
				{
                    if (!currentState.CanChange(id, message))
                    {
                        return false;
                    }
                    else
                    {
						// Order matters here. Both exit hooks run before the switch, and OnStart
						// runs once per state on its first entry. Then anyState and the new state
						// get OnEnter with the state just left.
						preState = currentState;
						currentState.OnExit();

                        if (anyState != null)
						    anyState.OnExit();

						currentState = state;

                        if(IsDebug)
                        {
							Debug.Log("上一個狀態" + preState);
							Debug.Log("目前狀態" + currentState);                            
                        }

						if (!currentState.isFirstEnter)
						{
							currentState.isFirstEnter = true;
							currentState.OnStart();
						}

                        if (anyState != null)
						    anyState.OnEnter(preState, message);
						currentState.OnEnter(preState, message);

                        break;
					}
				}
            }
          
			return true;
        }

        /// <summary>
        /// 執行狀態切換
        /// </summary>
        /// <param name="trans">狀態</param>
        public bool PerformTransition(Transition trans)
        {
            // Forwards the message stored by SetMessage, which is null if it was never set.
            return PerformTransition(trans.stateId, trans.message);
        }

        /// <summary>
        /// 執行狀態切換
        /// </summary>
        /// <param name="trans">狀態</param>
        /// <param name="message">要帶過去的參數</param>
        public bool PerformTransition(Transition trans, params object[] message)
        {
            // Uses the given message and ignores any message stored in trans.
            return PerformTransition(trans.stateId, message);
        }
    }


    /// <summary>
    /// Bundles a target state id with an optional message for PerformTransition.
    /// </summary>
    public class Transition
    {
        public int stateId { get; set; }
        public object[] message;
        public Transition(int stateId)
        {
            this.stateId = stateId;
        }

        public void SetMessage(params object[] message)
        {
            this.message = message;
        }
    }
}
