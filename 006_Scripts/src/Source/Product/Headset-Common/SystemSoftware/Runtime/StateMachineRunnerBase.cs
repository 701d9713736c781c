namespace Zallabex.TrainingApp
{
    using FrankenBit.Utilities;
    using JetBrains.Annotations;
    using UnityEngine;

    /// <summary>
    /// Base class that could be used in different projects.
    /// </summary>
    internal abstract class StateMachineRunnerBase
        : MonoBehaviour
    {
        /// <summary>
        /// One machine per component, filled by subclasses through AddTransition.
        /// </summary>
        private readonly StateMachine _stateMachine = new StateMachine();

        /// <summary>
        /// Adds a state transition from the <paramref name="sourceState"/> to the <paramref name="targetState"/>.
        /// </summary>
        /// <typeparam name="TSourceState">
        /// The concrete type of the source state.
        /// </typeparam>
        /// <typeparam name="TTargetState">
        /// The concrete type of the target state.
        /// </typeparam>
        /// <param name="sourceState">
        /// The source state. The transition will exist only if the source state of the statemachine
        /// is identical to the <paramref name="sourceState"/> object.
        /// </param>
        /// <param name="targetState">
        /// The target state.
        /// </param>
        /// <returns>
        /// A builder object that can be used to further customize the transition.
        /// </returns>
        [NotNull]
        protected IStateTransition<TSourceState, TTargetState> AddTransition<TSourceState, TTargetState>(
            [NotNull] TSourceState sourceState, [NotNull] TTargetState targetState)
            where TSourceState : class, IState
            where TTargetState : class, IState
        {
            // Matching is by object identity, so pass the same state instance used elsewhere in
            // transitions.
            return _stateMachine.AddTransition(sourceState, targetState);
        }

        private void Update()
        {
            // Driven by Unity's scaled frame time, so states advance only while this component is
            // enabled and active.
            _stateMachine.Update(Time.deltaTime);
        }
    }
}
