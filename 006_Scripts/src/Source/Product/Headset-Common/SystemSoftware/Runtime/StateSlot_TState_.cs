/*
 * Generic form of the slot that forwards each IState call to State, which callers set directly and
 * read back as its concrete type.
 */
namespace Zallabex.TrainingApp
{
    using FrankenBit.Utilities;
    using JetBrains.Annotations;

    /// <summary>
    /// Represents a state slot.
    /// </summary>
    internal sealed class StateSlot<TState>
        : IState
        where TState : IState
    {
        /// <summary>
        /// An unset State counts as completed, so an empty slot never holds the machine.
        /// </summary>
        bool IState.Completed => State?.Completed ?? true;

        [CanBeNull] internal TState State { get; set; }

        /// <inheritdoc />
        void IState.Enter()
        {
            State?.Enter();
        }

        /// <inheritdoc />
        void IState.Exit()
        {
            State?.Exit();
        }

        /// <inheritdoc />
        void IState.Update(float deltaTime)
        {
            State?.Update(deltaTime);
        }
    }
}
