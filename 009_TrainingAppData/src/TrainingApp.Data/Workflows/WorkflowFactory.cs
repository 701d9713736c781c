/*
 * Builds a Workflow entity from a WorkflowData entry, requiring a key, title and description, and
 * takes the thumbnail from the given repository.
 */
using Zallabex.TrainingApp.Data.Equipment;
using Zallabex.TrainingApp.Domain.Workflows;

namespace Zallabex.TrainingApp.Data.Workflows
{
  public sealed class WorkflowFactory : IContentEntityFactory<WorkflowData, Workflow>
  {
    public Workflow Create(WorkflowData data, EntityWithThumbnailsRepository<WorkflowData> repository)
    {
      var key = data.Key ?? throw new IncompleteDataException(nameof(data.Key));
      // The key is checked first, so missing title or description errors are tagged with the
      // workflow key.
      var title = data.Title?.ConvertToTranslationData().ToTranslation() ?? throw new IncompleteDataException(key, nameof(data.Title));
      var description = data.Description?.ConvertToTranslationData().ToTranslation() ??
                        throw new IncompleteDataException(key, nameof(data.Description));
      return new Workflow(data, key, data.Configuration, data.DeviceConfiguration, title, description, repository.GetThumbnail(data),
                          data.BusinessUnit, data.LicenseInformation);
    }
  }
}
