/*
 * Tracks which phases of which workflows each user has completed, in an in-memory map keyed by
 * username. LoadAllWorkflowCompletions fills the map from the repository. UpdateCompletionState
 * records a state for the current workflow and phase, and SubmitCompletionStates writes every user
 * back to the file the repository reads. The current workflow and phase come from the phase
 * provider's Changed event, so a phase must be selected before UpdateCompletionState is called.
 * Every lookup goes through User(), which creates an empty entry for the session user if none
 * exists yet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UniRx;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Workflows;

namespace Zallabex.TrainingApp.Data.Workflows
{
  /// <summary>
  ///   Which phases of which workflows the current user has completed; a workflow counts as completed once every phase
  ///   recorded for it is. Kept in the local content. The current workflow and phase follow the phase selected.
  /// </summary>
  public sealed class WorkflowCompletionService : IWorkflowCompletionService
  {
    [NotNull] readonly IRepository<WorkflowUserCompletion> _repository;
    [NotNull] readonly IDataExporter _exporter;
    [NotNull] readonly ISessionProvider _sessionProvider;
    /// <summary>
    /// Each load clears and refills this map, so updates not yet submitted are lost when loading
    /// runs again.
    /// </summary>
    [NotNull] readonly Dictionary<string, WorkflowUserCompletion> _users = new Dictionary<string, WorkflowUserCompletion>();

    public WorkflowCompletionService([NotNull] IRepository<WorkflowUserCompletion> repository, [NotNull] IDataExporter exporter,
                                     [NotNull] ISessionProvider sessionProvider, [NotNull] ICurrentEntityProvider<WorkflowPhase> phases)
    {
      phases.Changed += phase =>
      {
        // A null phase (nothing selected) keeps the previous workflow and phase.
        if (phase == null) return;
        CurrentWorkflow = phase.Workflow.Key;
        CurrentPhase = phase.Key;
      };
      _repository = repository ?? throw new ArgumentNullException(nameof(repository));
      _exporter = exporter ?? throw new ArgumentNullException(nameof(exporter));
      _sessionProvider = sessionProvider ?? throw new ArgumentNullException(nameof(sessionProvider));
    }

    public string CurrentPhase { get; set; }

    public string CurrentWorkflow { get; set; }

    public bool IsWorkflowPhaseCompleted(string workflow, string phase) =>
      Find(workflow) is { } completion && completion.PhaseCompletionStates.TryGetValue(phase, out var completed) && completed;

    /// <summary>
    /// Only phases recorded for the workflow count, and a workflow with none recorded is not
    /// completed. For example, {a: true, b: false} gives false and {a: true, b: true} gives true.
    /// </summary>
    public bool IsWorkflowCompleted(string workflow) =>
      Find(workflow) is { } completion && completion.PhaseCompletionStates.Count > 0 && completion.PhaseCompletionStates.Values.All(c => c);

    public void UpdateCompletionState(bool phaseCompletion)
    {
      var user = User();
      // Find and User resolve the same session user, so the new completion lands in the entry Find
      // searched.
      var completion = Find(CurrentWorkflow);
      if (completion == null)
        user.Completions.Add(completion = new WorkflowCompletion(CurrentWorkflow, new string[0], new bool[0]));
      // Assigning overwrites any earlier state for the same phase.
      completion.PhaseCompletionStates[CurrentPhase] = phaseCompletion;
    }

    /// <summary>
    /// ToArray waits for the whole stream before the map is replaced. Users absent from the file
    /// are dropped, and a username that appears twice keeps its last record.
    /// </summary>
    public void LoadAllWorkflowCompletions() =>
      _repository.GetAll().ToArray().Subscribe(users =>
      {
        _users.Clear();
        foreach (var user in users)
          _users[user.User] = user;
      });

    /// <summary>
    /// PhaseKeys[i] pairs with PhaseCompletionStates[i] only because Keys and Values enumerate in
    /// the same order. That index-by-index layout is what the repository reads back.
    /// </summary>
    public void SubmitCompletionStates() =>
      _exporter.Store(WorkflowCompletionRepository.Path, _users.Values.Select(user => new WorkflowUserCompletionData
      {
        User = user.User,
        WorkflowsCompletions = user.Completions.Select(c => new WorkflowCompletionData
        {
          Key = c.Key, PhaseKeys = c.PhaseCompletionStates.Keys.ToArray(), PhaseCompletionStates = c.PhaseCompletionStates.Values.ToArray()
        }).ToArray()
      }).ToArray()).Subscribe();

    [CanBeNull]
    WorkflowCompletion Find([CanBeNull] string workflow) =>
      User().Completions.FirstOrDefault(c => string.Equals(c.Key, workflow, StringComparison.OrdinalIgnoreCase));

    [NotNull]
    WorkflowUserCompletion User()
    {
      // The session username is used as a dictionary key, so a null name throws
      // ArgumentNullException.
      var name = _sessionProvider.CurrentSession.Username;
      if (!_users.TryGetValue(name, out var user))
        _users[name] = user = new WorkflowUserCompletion(name, new WorkflowCompletion[0]);
      return user;
    }
  }
}
