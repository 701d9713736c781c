namespace Zallabex.TrainingApp
{
    using FrankenBit.Utilities;
    using JetBrains.Annotations;
    using Zenject;

    /// <summary>
    /// Runs the Main scene: its <see cref="MainState"/> (authentication, consent, dashboard and sections).
    /// </summary>
    internal sealed class MainRunner
        : StateMachineRunnerBase
    {
        [Inject]
        private void Construct([NotNull] MainState main)
        {
            AddTransition(DefaultState.Enter, main);
        }
    }
}
