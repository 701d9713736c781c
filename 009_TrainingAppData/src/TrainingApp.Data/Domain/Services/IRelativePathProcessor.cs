namespace Zallabex.TrainingApp.Data
{
    /// <summary>
    /// Allows processing paths based on the used repository loader type.
    /// </summary>
    public interface IRelativePathProcessor
    {
        /// <summary>
        /// Separate hooks let loader paths and exporter paths be processed differently.
        /// </summary>
        string ProcessPathForLoaders(IDataLoader loader, string path);

        string ProcessPathForExporters(IDataExporter exporter, string path);
    }
}
