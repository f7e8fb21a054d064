using System;
using Elvera.Common.Parallel.Tasks;
using Elvera.Utils.Dispatching;

namespace Elvera.Utils.StateMachine
{
    /// <summary>
    /// Holds the current state and moves between states. A transition runs on the caller's thread,
    /// one at a time: a transition asked for while another runs waits for it.
    /// </summary>
    public sealed class StateMachine<TState> where TState : StateBase<TState>
    {
        private readonly object _lock = new object();

        /// <summary>
        /// The dispatcher and task runner are those of the caller's controller; transitions do not
        /// switch threads through them.
        /// </summary>
        public StateMachine(IDispatcher dispatcher, ITaskRunner taskRunner, TState initialState)
        {
            _currentState = initialState;
            initialState.Attach(this);
        }

        private TState _currentState;

        /// <summary>
        /// The state the machine is in now (read by hosts and tests; moves only by transitions).
        /// </summary>
        public TState CurrentState => _currentState;

        /// <summary>
        /// Applies the event to the current state; a returned state is entered, and so is each
        /// state that entering returns. The state left hears of it first.
        /// </summary>
        public void Transition(Func<TState, TState> transition)
        {
            lock (_lock)
            {
                var next = transition(_currentState);
                while (next != null && !ReferenceEquals(next, _currentState))
                {
                    var left = _currentState;
                    left.OnTransitionTo(next);
                    left.OnStateLeave();
                    _currentState = next;
                    next.Attach(this);
                    next = next.OnStateEnter();
                }
            }
        }
    }
}
