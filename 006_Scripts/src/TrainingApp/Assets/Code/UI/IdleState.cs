using JetBrains.Annotations;
using FrankenBit.Utilities;

namespace Zallabex.TrainingApp.UI
{
    /// <summary>Idle state, does nothing.</summary>
    internal sealed class IdleState : IState
    {
        /// <summary>Initializes a new instance of the <see cref="IdleState" /> class.</summary>
        private IdleState()
        {
        }

        /// <summary>Gets the single instance.</summary>
        [NotNull]
        internal static IState Instance { get; } = new IdleState();

        /// <summary>Gets a value indicating whether this instance is completed</summary>
        public bool Completed { get; }

        /// <summary>Enters this state.</summary>
        public void Enter()
        {
        }

        /// <summary>Exits this state.</summary>
        public void Exit()
        {
        }

        /// <summary>Updates this instance.</summary>
        /// <param name="deltaTime">The amount of time that has passed, in seconds.</param>
        public void Update(float deltaTime)
        {
        }
    }
}
