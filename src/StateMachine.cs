/*
 * Named-state machine built on a dictionary. States are added by name and GoToState picks the
 * current one. Each Run call initialises that state on first use, passing this machine as its
 * parent, then runs it with the given depth. The "none" entry is registered at construction but
 * not selected, so Run does nothing until GoToState is called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StateMachine : Dictionary<string, StateMachine.State>
{
    public StateMachine()
    {
        this.Add("none", new DefaultState()); //need a default state
    }

    private State m_currentState;

    public void Run(int p_depth = 0)
    {
        if (this.Count < 1)
            return;

        if (m_currentState == null)
            return;

        if (!m_currentState.HasInit())
            m_currentState.Init(this);

        m_currentState.Run(p_depth);
    }

    public void GoToState(string p_state)
    {
        // An unknown name throws and leaves the current state unchanged.
        if (!this.ContainsKey(p_state))
            throw new Exception("StateMachine does not contain state " + p_state);

        // Resetting the outgoing state clears its init flag, so re-entering it later makes Run
        // call Init again; this holds even when switching straight back to the same name.
        if (m_currentState != null)
            m_currentState.Reset();

        m_currentState = this[p_state];
    }

    public State GetCurrentState()
    {
        return m_currentState;
    }

    public abstract class State
    {
        private StateMachine m_parent;
        protected bool m_hasInit;

        public abstract void Run(int p_depth);
        public State()
        {
            m_hasInit = false;
        }

        protected virtual void Awake()
        {
            m_hasInit = true;
        }

        protected virtual void Start()
        {
            Init(null);
        }

        protected virtual void OnGUI()
        {
            if (m_hasInit)
            {
                Run(1);
            }
        }

        protected virtual void Update()
        {
            if (m_hasInit)
            {
                Run(0);
            }
        }

        protected virtual void OnEnable()
        {
            if (!m_hasInit)
                Init(null);
        }

        protected virtual void OnDisable()
        {
            Reset();
        }

        public bool HasInit()
        {
            return m_hasInit;
        }

        public void Reset()
        {
            m_hasInit = false;
        }

        /// <summary>
        /// Null until Init has been called with a machine.
        /// </summary>
        public StateMachine stateController
        {
            get { return m_parent; }
        }

        public virtual void Init(StateMachine p_machine)
        {
            m_parent = p_machine;
            m_hasInit = true;
        }
    }

    /// <summary>
    /// No-op state that backs the "none" entry.
    /// </summary>
    public sealed class DefaultState : State
    {
        public DefaultState () {}
        public override void Run(int p_depth) {}
    }
}
