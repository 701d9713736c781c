namespace Zallabex.TrainingApp
{
    using System;
    using JetBrains.Annotations;
    using Newtonsoft.Json;
    using UniRx;

    /// <summary>
    /// This service is responsible for the software update of the application.
    /// </summary>
    public sealed class SoftwareUpdateService : ISoftwareUpdateService
    {
        [NotNull]
        private readonly string _path;
        [NotNull]
        private readonly Data.IDataLoader _loader;

        /// <summary>
        /// Initializes a new instance of the <see cref="SoftwareUpdateService"/> class.
        /// </summary>
        /// <param name="loader">The <see cref="Data.IDataLoader"/> used to load data from.</param>
        /// <param name="path">The path the version data is loaded from.</param>
        public SoftwareUpdateService([NotNull] Data.IDataLoader loader, [NotNull] string path)
        {
            _loader = loader ?? throw new ArgumentNullException(nameof(loader));
            _path = path ?? throw new ArgumentNullException(nameof(path));
        }

        /// <inheritdoc />
        public IObservable<FrontendAndProductVersion> GetLatestAppVersion()
        {
            // Each subscription loads the text again. Select passes deserialization errors on as
            // OnError. A JSON "null" yields a null result, and missing fields stay null.
            return _loader.LoadText(_path)
                .Select(JsonConvert.DeserializeObject<FrontendAndProductVersion>);
        }
    }

    /// <summary>
    /// The frontend and product version.
    /// </summary>
    public sealed class FrontendAndProductVersion
    {
        /// <summary>
        /// Gets or sets the Frontend Version.
        /// </summary>
        public string FrontendVersion { get; set; }

        /// <summary>
        /// Gets or sets the Product Version.
        /// </summary>
        public string ProductVersion { get; set; }
    }
}
