using System;

namespace Elvera.Utils.StateMachine
{
    /// <summary>
    /// A state of a StateMachine. Handlers return the next state, or null to stay.
    /// </summary>
    public abstract class StateBase<TState> where TState : StateBase<TState>
    {
        private StateMachine<TState> _machine;

        internal void Attach(StateMachine<TState> machine) => _machine = machine;

        /// <summary>
        /// Runs when the machine enters this state; a state returned here is entered at once.
        /// </summary>
        public virtual TState OnStateEnter() => null;

        /// <summary>
        /// Runs when the machine leaves this state, after OnTransitionTo.
        /// </summary>
        public virtual void OnStateLeave()
        {
        }

        /// <summary>
        /// Runs when the machine is about to leave this state for nextState.
        /// </summary>
        public virtual void OnTransitionTo(TState nextState)
        {
        }

        /// <summary>
        /// Applies an event to the machine this state belongs to, as a controller's call would.
        /// </summary>
        protected void Transition(Func<TState, TState> transition) => _machine?.Transition(transition);
    }
}
