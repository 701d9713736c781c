/*
 * Maps an item and one of its versions to the local path and the remote path used for downloading.
 */
namespace Zallabex.TrainingApp.Data
{
    using JetBrains.Annotations;

    public interface IDownloadPathResolver<in TData, in TVersionData>
    {
        [NotNull]
        string ResolveLocalPath([NotNull] TData data, [NotNull] TVersionData version);

        [NotNull]
        string ResolveRemotePath([NotNull] TData data, [NotNull] TVersionData version);
    }
}
