namespace Renvefen.Framework
{
    /// <summary>
    /// A state machine state that is never entered, and always returns the state machine to its default state.
    /// Use it as a safety measure.
    /// </summary>
    public sealed class NullState : StateMachine.AbstractState
    {
        /// <summary>
        /// Returning false means no transition or permanent state can select it.
        /// </summary>
        protected override bool OnCanEnterState()
        {
            // Should never enter
            return false;
        }
		
        protected override StateMachine.UpdateResult OnUpdateState()
        {
            // If it is active anyway, for example as the default state, Success hands control to
            // its success transitions on the first update.
            return StateMachine.UpdateResult.Success;
        }
    }
}
