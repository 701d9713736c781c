/*
 * Serves as a fixed machine state whose real state is assigned later; SplashScreenState fills its
 * delay slot this way from a transition callback.
 */
namespace Zallabex.TrainingApp
{
    using FrankenBit.Utilities;
    using JetBrains.Annotations;

    /// <summary>
    /// Represents a state slot.
    /// </summary>
    internal sealed class StateSlot
        : IState
    {
        /// <summary>
        /// While this is null, the slot reports Completed as true and ignores Enter, Exit and
        /// Update, so a machine passes straight through it.
        /// </summary>
        [CanBeNull] private IState _state;

        /// <inheritdoc />
        bool IState.Completed => _state?.Completed ?? true;

        /// <inheritdoc />
        void IState.Enter()
        {
            _state?.Enter();
        }

        /// <inheritdoc />
        void IState.Exit()
        {
            _state?.Exit();
        }

        /// <inheritdoc />
        void IState.Update(float deltaTime)
        {
            _state?.Update(deltaTime);
        }

        /// <summary>
        /// Only swaps the reference and calls neither Enter nor Exit on either state.
        /// </summary>
        internal void SetState([CanBeNull] IState state)
        {
            _state = state;
        }
    }
}
