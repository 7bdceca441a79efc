using System;

namespace Script.Game.Controller.FSM
{
    /// <summary>
    /// One state of an FSMSystem, for the controller T that owns the machine. Override the steps
    /// the state needs: OnStart (first entry only), OnEnter, Update, FixedUpdate, OnNotification,
    /// OnExit, and CanChange to refuse a transition.
    /// </summary>
    public abstract class FSMState<T>
    {
        public T controller;
        public int stateID;
        /// <summary>When set, ReturnPreState goes back to this state.</summary>
        public FSMState<T> preState;
        public bool isFirstEnter = false;

        public FSMState(T iController, int iStateID)
        {
            controller = iController;
            stateID = iStateID;
        }

        public virtual void OnStart() { }
        public virtual void OnEnter(FSMState<T> iPreState, object message = null) { }
        public virtual void OnExit() { }
        public virtual void Update() { }
        public virtual void FixedUpdate() { }
        public virtual void OnNotification(object sender, EventArgs e) { }

        public virtual bool CanChange(int iStateID, object[] message)
        {
            return true;
        }
    }
}
