/*
 * Turns JSON text loaded from a fixed path into a list of strings, exposed only through the
 * explicit IAssignedSites method.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Newtonsoft.Json;
using UniRx;

namespace Zallabex.TrainingApp.Data
{
    public sealed class AssignedSitesService : IAssignedSites
    {
        [NotNull] private readonly string _path;
        [NotNull] private readonly IDataLoader _loader;

        public AssignedSitesService([NotNull] IDataLoader loader, [NotNull] string path)
        {
            _loader = loader ?? throw new ArgumentNullException("loader");
            _path = path ?? throw new ArgumentNullException("path");
        }

        /// <summary>
        /// Each text the loader emits is deserialized into a new list; JSON "null" yields a null
        /// list rather than an error.
        /// </summary>
        IObservable<List<string>> IAssignedSites.GetAssigedSites() =>
            _loader.LoadText(_path, null).Select(text => JsonConvert.DeserializeObject<List<string>>(text));
    }
}
