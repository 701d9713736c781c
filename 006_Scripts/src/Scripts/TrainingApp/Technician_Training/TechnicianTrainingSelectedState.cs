using FrankenBit.Utilities;
using JetBrains.Annotations;
using System;

namespace Zallabex.TrainingApp.UI.TechnicianTraining
{
    /// <summary>
    /// A state that represents the state in a <see cref="MachineStateBase"/>
    /// when the Technician training is selected on statemachine.
    /// </summary>
    public sealed class TechnicianTrainingSelectedState : MachineStateBase
    {
        /// <summary>
        /// Secondary navigation.
        /// </summary>
        [NotNull] private readonly SecondaryNavigationPresenter _navigation;

        /// <summary>
        /// Used to indicate whether the navigation is completed.
        /// </summary>
        [NotNull] public bool _completed;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="navigation">The secondary navigation.</param>
        internal TechnicianTrainingSelectedState([NotNull]SecondaryNavigationPresenter navigation)
        {
            // The navigation is required: a null value fails here, so OnEnter and OnExit can use
            // it without checks.
            _navigation = navigation ?? throw new ArgumentNullException(nameof(navigation));
            _completed = false;
        }

        /// <summary>
        /// Invoked when this state is entered.
        /// </summary>
        protected override void OnEnter()
        {
            // The secondary navigation is visible only while this state is active. OnExit hides it
            // again, so keep the two calls paired.
            _navigation.Show();
        }

        /// <summary>
        /// Invoked when this state is exited.
        /// </summary>
        protected override void OnExit()
        {
            _navigation.Hide();
        }
    }
}
