/*
 * Pairs one user name with that user's workflow completions, kept in a new list built from the
 * given sequence at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <summary>
    /// The workflow completions of one user.
    /// </summary>
    public sealed class WorkflowUserCompletion
    {
        public WorkflowUserCompletion([NotNull] string user, [NotNull, ItemNotNull] IEnumerable<WorkflowCompletion> completions)
        {
            User = user ?? throw new ArgumentNullException(nameof(user));
            // The ?. sends a null sequence to the throw; any other sequence is enumerated once
            // into a list that callers can still change through the property.
            Completions = completions?.ToList() ?? throw new ArgumentNullException(nameof(completions));
        }

        [NotNull]
        public string User { get; }

        [NotNull, ItemNotNull]
        public List<WorkflowCompletion> Completions { get; }
    }
}
