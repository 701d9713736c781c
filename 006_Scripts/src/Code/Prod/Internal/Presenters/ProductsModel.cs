/*
 * Builds a small state machine that moves between product selection and a selected product, and
 * advances it every frame from Update. On destruction it raises a flag and runs one last zero-time
 * update so the Any-to-Exit transition can fire.
 */
using System;
using FrankenBit.Utilities;
using Zallabex.TrainingApp.Domain.Equipment;
using Zallabex.TrainingApp.UI;
using Zallabex.TrainingApp.UI.Equipment;
using JetBrains.Annotations;
using UnityEngine;
using Zenject;


namespace Zallabex.TrainingApp
{
    /// <summary>
    /// Runs the Training App logic.
    /// This will create the state machine and update it.
    /// </summary>
    internal sealed class ProductsModel : MonoBehaviour
    {
        [Inject]
        internal void SetupModel([NotNull] EntitySelectionState<InstallableProduct>
                                         selection,
                                 [NotNull] ProductSelectedState selected)
        {
            if (selection == null)
                throw new ArgumentNullException(nameof(selection));
            if (selected == null)
                throw new ArgumentNullException(nameof(selected));

            // Reset before the transitions are added, since the Exit condition below reads this
            // field on each update.
            _destroying = false;
            _machine.AddTransition<IState, EntitySelectionState<InstallableProduct>>(
                DefaultState.Enter, selection);
            _machine.AddTransition<EntitySelectionState<InstallableProduct>, ProductSelectedState>(
                selection, selected);
            _machine.AddTransition<ProductSelectedState, EntitySelectionState<InstallableProduct>>(
                selected, selection);

            // This transition fires only after OnDestroy sets the flag.
            _machine.AddTransition<IState, IState>(DefaultState.Any, DefaultState.Exit)
                .When(s => _destroying);
        }


        private void Update()
        {
            _machine.Update(Time.deltaTime);
        }


        private void OnDestroy()
        {
            _destroying = true;
            // A zero delta still lets the machine evaluate its transitions once, now with
            // _destroying true.
            _machine.Update(0.0f);
        }


        private bool _destroying;

        private readonly StateMachine _machine = new StateMachine();
    }
}
