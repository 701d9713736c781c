/*
 * Appends "&noPhases=1" to a relative path when EnablePathProcessing is true; otherwise the path
 * is returned unchanged.
 */
namespace Zallabex.TrainingApp.Domain {
  public class WorkflowRemoteLoaderRelativePathProcessor : IRemoteLoaderRelativePathProcessor {
    public bool EnablePathProcessing {
      get;
      set;
    }

    public string GetProcessedPath(string relativePath) {
      if (!EnablePathProcessing) {
        return relativePath;
      }

      return relativePath + "&noPhases=1";
    }
  }
}
