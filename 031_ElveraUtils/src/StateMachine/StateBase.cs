namespace Elvera.Utils.StateMachine
{
    /// <summary>
    /// A state of a StateMachine. Handlers return the next state, or null to stay.
    /// </summary>
    public abstract class StateBase<TState> where TState : StateBase<TState>
    {
        /// <summary>
        /// Runs when the machine enters this state; a state returned here is entered at once.
        /// </summary>
        public virtual TState OnStateEnter() => null;
    }
}
