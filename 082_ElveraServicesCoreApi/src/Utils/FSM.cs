/*
 * Runs a finite state machine over two enum types. Callers register states with AddState, add
 * transitions to each returned state, call StartFrom once, then drive the machine with
 * TransitionWith. A move succeeds only when the current state maps the transition to a target that
 * is also registered; the current state is then switched, and the old state's exit and the new
 * state's enter callbacks run. Every public operation here holds the lock object passed in by the
 * caller.
 */
using NLog;
using System;
using System.Collections.Generic;

namespace Elvera.Services.CoreApi.Utils
{
    public class FSM<State, Transition> where State : Enum where Transition : Enum
    {
        private FSMState<State, Transition> _currentState;
        private Dictionary<State, FSMState<State, Transition>> _states = new Dictionary<State, FSMState<State, Transition>>();
        /// <summary>
        /// Because the caller supplies this object, other code locking it is serialized with the
        /// machine. Callbacks run while it is held, and since C# locks are reentrant they may call
        /// back into the machine on the same thread.
        /// </summary>
        private readonly object _lock;
        private static readonly Logger _logger = LogManager.GetCurrentClassLogger();
        public FSM(object @lock)
        {
            _lock = @lock;
        }

        public FSMState<State, Transition> AddState(State newState)
        {
            lock (_lock)
            {
                // A duplicate registration returns the existing state object, so transitions added
                // through either reference land on the same state.
                if (_states.TryGetValue(newState, out var st))
                {
                    _logger.Warn($"State {newState} is already added");
                    return st;
                }
                else
                {
                    var s = new FSMState<State, Transition>(newState);
                    _states[newState] = s;
                    return s;
                }
            }
        }

        public void StartFrom(State state)
        {
            lock (_lock)
            {
                // Starting is one-shot: once a current state is set, later calls are ignored with
                // only a warning.
                if (_currentState != null)
                {
                    _logger.Warn("FSM is already started. Cannot startFrom again");
                    return;
                }
                
                if (_states.TryGetValue(state, out var v))
                {
                    _currentState = v;
                }
                else
                {
                    // An unregistered start state leaves the machine unstarted, so every later
                    // transition fails until StartFrom succeeds.
                    _logger.Warn($"Cannot find the {state} start data");
                }
            }
        }

        public bool TransitionWith(Transition transition, out State stateAfterTransition)
        {
            lock (_lock)
            {
                if (_currentState == null)
                {
                    _logger.Warn($"Please start the fsm first. Attempted transition to: {transition}");
                    stateAfterTransition = default;
                    return false;
                }

                var prevState = _currentState;
                
                if (prevState.TransitionWith(transition, out var newState))
                {
                    if (_states.TryGetValue(newState, out var nextState))
                    {
                        _logger.Trace($"{prevState._state} -> {transition} -> {newState}");
                        // The current state is switched before the callbacks run, so a callback
                        // calling TryGetCurrentState sees the new state. Example: if A maps go to
                        // B, TransitionWith(go) sets B, runs A's exit and then B's enter with go,
                        // and returns true with B.
                        _currentState = nextState;
                        // A transition that maps a state to itself still runs that state's exit
                        // callback and then its enter callback.
                        prevState.Exit(transition);
                        nextState.Enter(transition);
                        stateAfterTransition = newState;
                        return true;
                    }
                    else
                    {
                        // A target missing from the registry leaves the machine where it was and
                        // returns false with the unchanged state.
                        stateAfterTransition = _currentState._state;
                        _logger.Warn($"The {transition} transitions to an unregistered {newState} state");
                    }
                }
                else
                {
                    stateAfterTransition = _currentState._state;
                    _logger.Trace($"There is no transition defined from the {prevState._state} state " +
                        $"with the {transition} transition");
                }

                return false;
            }
        }

        public bool TransitionWith(Transition transition)
        {
            // Same as the two-argument form, with the resulting state discarded.
            return TransitionWith(transition, out var _);
        }

        public bool TryGetCurrentState(out State currentState) {
            lock (_lock)
            {
                if (_currentState == null)
                {
                    currentState = default;
                    return false;
                }
                
                currentState = _currentState._state;
                return true;
            }
        }
    }
}
