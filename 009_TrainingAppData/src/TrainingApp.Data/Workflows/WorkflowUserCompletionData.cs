/*
 * Holds one user's identifier together with that user's workflow completion records.
 */
using System.IO.Compression;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Workflows;
using static UnityEngine.Debug;
using static UniRx.Observable;

namespace Zallabex.TrainingApp.Data.Workflows
{
  public class WorkflowUserCompletionData
  {
    public string User { get; set; }
    public WorkflowCompletionData[] WorkflowsCompletions { get; set; }
  }
}
