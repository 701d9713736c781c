/*
 * Provides the assigned sites as an observable list of strings.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Data
{
    public interface IAssignedSites
    {
        [NotNull]
        IObservable<List<String>> GetAssigedSites();

    }
}
