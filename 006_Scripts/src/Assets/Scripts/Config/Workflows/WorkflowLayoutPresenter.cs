/*
 * Routes a sub-step's assets to named layout slots, giving each slot only the assets whose Target
 * equals its key, ignoring case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Zallabex.TrainingApp.Domain.Workflows;

namespace Zallabex.TrainingApp.UI.Workflows
{
    /// <summary>
    /// A presenter for <see cref="IWorkflowLayoutSlot"/> instances.
    /// </summary>
    internal sealed class WorkflowLayoutPresenter
    {
        [NotNull]
        readonly IDictionary<string, IWorkflowLayoutSlot> _slots;

        public WorkflowLayoutPresenter([NotNull] IDictionary<string, IWorkflowLayoutSlot> slots)
        {
            _slots = slots ?? throw new ArgumentNullException(nameof(slots));
        }

        public void Display([NotNull] WorkflowSubStep subStep)
        {
            // A slot whose key no asset targets still gets an empty sequence, and an asset whose
            // target names no slot is shown nowhere.
            foreach (var entry in _slots)
                entry.Value.Display(
                    subStep.Assets.Where(a => string.Equals(a.Target, entry.Key, StringComparison.OrdinalIgnoreCase)));
        }
    }
}
