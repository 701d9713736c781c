/*
 * Keeps the score of the current sub-step. Each sub-step starts at the configured points, and
 * every Reduce lowers the score by one, down to zero. Reset adds the finished sub-step's score to
 * the count service and, during an assessment, stores it in the repository before the next
 * sub-step starts. When the step count changes, the reachable total is recomputed and the previous
 * phase result is loaded. The status service arrives through Zenject method injection after
 * construction and must be set before Reset is called.
 */
using System;
using JetBrains.Annotations;
using UniRx;
using Zenject;

namespace Zallabex.TrainingApp.Domain.Workflows
{
  /// <inheritdoc />
  public sealed class AssessmentStepScoreService : IAssessmentStepScoreService, IAssessmentStepScoreNotificationService, IDisposable
  {
    [NotNull]
    private readonly IWorkflowSubStepService _stepService;
    [NotNull]
    private readonly IAssessmentScoreCountService _countService;
    [NotNull]
    private readonly IAssessmentRepository _assessmentRepository;
    private readonly int _pointsPerStep;

    private IDisposable _subscription;
    private IDisposable _retrieveDataSubscription;
    /// <summary>
    /// Address of the sub-step being scored. It stays null until the first Reset, and its keys are
    /// used to store the score when the next Reset arrives.
    /// </summary>
    private WorkflowSubStepAddress _workflowSubStepAddress;
    private IWorkflowStatusService _statusService;

    /// <inheritdoc />
    public event Action<int> ScoreChanged;

    /// <inheritdoc />
    public bool IsLast { get; set; }

    /// <summary>
    /// Starts at zero, so the first Reset adds zero to the count service.
    /// </summary>
    private int CurrentScore { get; set; }

    [Inject]
    public void Initialize([NotNull] IWorkflowStatusService statusService)
    {
      _statusService = statusService ?? throw new ArgumentNullException(nameof(statusService));
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="AssessmentStepScoreService"/> class with the given parameters
    /// </summary>
    /// <param name="stepService">The current step service</param>
    /// <param name="countService">The <see cref="IAssessmentScoreCountService"/> used to store all the subSteps difficulties</param>
    /// <param name="assessmentRepository">The <see cref="IAssessmentRepository"/> used to store all the assessments</param>
    /// <param name="pointsPerStep">The amount of possible score points, per workflow step</param>    
    public AssessmentStepScoreService(
        [NotNull] IWorkflowSubStepService stepService,
        [NotNull] IAssessmentScoreCountService countService,
        [NotNull] IAssessmentRepository assessmentRepository,
        int pointsPerStep)
    {
      if (pointsPerStep <= 0)
      {
        throw new ArgumentOutOfRangeException(nameof(pointsPerStep));
      }

      _stepService = stepService ?? throw new ArgumentNullException(nameof(stepService));
      _countService = countService ?? throw new ArgumentNullException(nameof(countService));
      _assessmentRepository = assessmentRepository ?? throw new ArgumentNullException(nameof(assessmentRepository));
      _pointsPerStep = pointsPerStep;

      stepService.StepCountChanged += SetReachableScore;
      countService.Reseted += HandleReset;
    }

    /// <inheritdoc />
    public void Reduce()
    {
      // Clamps at zero: with 3 points per step, three calls bring the score to 0, and a fourth
      // changes nothing and raises no event.
      if (CurrentScore <= 0)
      {
        return;
      }

      CurrentScore--;

      ScoreChanged?.Invoke(CurrentScore);
    }

    /// <inheritdoc />
    public void Reset([CanBeNull] WorkflowSubStepAddress workflowSubStepAddress)
    {
      // While IsLast is set, nothing is added, stored or reset; HandleReset or the setter clears
      // it.
      if (IsLast)
      {
        return;
      }

      _countService.Add(CurrentScore);

      // The score is stored under the previous address before that address is overwritten below;
      // swapping these steps would file each score under the next sub-step. Only the latest store
      // subscription is kept.
      if (WorkflowState.Assessment == _statusService.CurrentState && _workflowSubStepAddress != null)
      {
        _subscription?.Dispose();
        _subscription = _assessmentRepository
          .Store(_stepService.CurrentPhase.Workflow.Key, _workflowSubStepAddress.Phase.Key, _workflowSubStepAddress.Step.Key, _workflowSubStepAddress.SubStep.Key, CurrentScore)
          .ObserveOnMainThread()
          .Subscribe();
      }

      _workflowSubStepAddress = workflowSubStepAddress;
      CurrentScore = _pointsPerStep;

      ScoreChanged?.Invoke(CurrentScore);
    }

    /// <inheritdoc />
    public void Dispose()
    {
      _subscription?.Dispose();
      _subscription = null;
    }

    private void HandleReset()
    {
      IsLast = false;
      CurrentScore = 0;
    }

    private void SetReachableScore()
    {
      // For example, 12 steps at 3 points each give 36 reachable points.
      _countService.ReachablePoints = _stepService.TotalSteps * _pointsPerStep;

      _retrieveDataSubscription?.Dispose();
      // Zeroed before the lookup, so a value from the previous phase is not kept if the repository
      // emits nothing.
      _countService.PreviousPoints = 0;
      _retrieveDataSubscription =
          _assessmentRepository
          .Retrieve(_stepService.CurrentPhase.Workflow.Key, _stepService.CurrentPhase.Key)
          .ObserveOnMainThread()
          .Subscribe(previousScore => { _countService.PreviousPoints = (int)previousScore; });
    }
  }
}
