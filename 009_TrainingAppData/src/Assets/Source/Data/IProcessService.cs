using System;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Data
{
    public interface IProcessService
    {
        /// <summary>Starts a program; gives its exit code once it has exited.</summary>
        [NotNull]
        IObservable<int> StartProcess([NotNull] string fileName, [NotNull] string arguments);
    }
}
