namespace Zallabex.TrainingApp
{
    using System;
    using JetBrains.Annotations;

    /// <summary>
    /// Provides the latest versions of the application and the products the server names.
    /// </summary>
    public interface ISoftwareUpdateService
    {
        [NotNull]
        IObservable<FrontendAndProductVersion> GetLatestAppVersion();
    }
}
