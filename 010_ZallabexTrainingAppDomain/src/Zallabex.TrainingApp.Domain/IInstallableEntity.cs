namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// Represents content that can be downloaded and installed, with the versions available and installed.
    /// </summary>
    public interface IInstallableEntity : IContentEntity, IEntityVersions
    {
    }
}
