/*
 * Holds one state value, its table of outgoing transitions and optional enter and exit callbacks
 * that FSM invokes when the machine leaves or enters this state.
 */
using System;
using System.Collections.Generic;

namespace Elvera.Services.CoreApi.Utils
{
    public class FSMState<State, Transition> where State : Enum where Transition : Enum
    {
        internal State _state;
        private Dictionary<Transition, State> _availableTransitions = new Dictionary<Transition, State>();
        public Action<Transition> OnEnter;
        public Action<Transition> OnExit;

        public FSMState(State state)
        {
            _state = state;
        }

        public void AddTransition(Transition transition, State to)
        {
            // Adding the same transition again replaces its earlier target instead of failing.
            _availableTransitions[transition] = to;
        }

        public bool TransitionWith(Transition transition, out State newState)
        {
            if (_availableTransitions.TryGetValue(transition, out newState))
            {
                return true;
            }

            // With no mapping, the state reports itself as the target and returns false.
            newState = _state;
            return false;
        }

        public void Enter(Transition withTransition)
        {
            // Does nothing when no callback is set.
            OnEnter?.Invoke(withTransition);
        }

        public void Exit(Transition withTransition)
        {
            OnExit?.Invoke(withTransition);
        }
    }
}
