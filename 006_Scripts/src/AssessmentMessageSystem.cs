/*
 * Assessment-mode UI pieces: localized instruction texts, a navigation control decorator and a
 * matching information decorator that change forward navigation while a scored simulation is open,
 * and a summary presenter with its Unity view. The control service keeps the latest step score
 * from score notifications. While a simulation is pending, it turns a forward press into one of
 * two outcomes: a reported hotspot hit followed by navigation, or a reported background
 * interaction. The information service reads the control service's PendingSimulation to decide
 * IsAtEnd. The summary presenter fetches a summary for each request, shows it through the view and
 * returns the chosen option through the notification service.
 */
using System;
using Zallabex.Common.Localization;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Workflows;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UniRx;
using UnityEngine;
using Zenject;

namespace Zallabex.TrainingApp.UI.Workflows
{
	/// <summary>
	/// Holds three serialized translation references for assessment instructions and exposes them
	/// as immediate translations; the references are wired in Awake and unwired in OnDestroy,
	/// matching the component's lifetime.
	/// </summary>
	public sealed class AssessmentInstructionMessages : MonoBehaviour
	{
		[NotNull]
		public IImmediateTranslations HotspotInstructions => _hotspotInstructions.ToImmediate();

		[NotNull]
		public IImmediateTranslations SimulationInstructions => _simulationInstructions.ToImmediate();

		/// <summary>
		/// Combines the landmark-hotspot template with the given hotspot's own text through
		/// ImmediateFormatText; a new instance is built on each call.
		/// </summary>
		[NotNull]
		public IImmediateTranslations GetHotspotInstructions([NotNull] WorkflowHotspotBase hotspot) => new ImmediateFormatText(_landMarkHotspotInstructions.ToImmediate(), hotspot.Text);

		private void Awake()
		{
			_hotspotInstructions.Wire();
			_simulationInstructions.Wire();
			_landMarkHotspotInstructions.Wire();
		}

		private void OnDestroy()
		{
			_hotspotInstructions.Unwire();
			_simulationInstructions.Unwire();
			_landMarkHotspotInstructions.Unwire();
		}

		private void Reset()
		{
			_hotspotInstructions.Reset();
			_simulationInstructions.Reset();
			_landMarkHotspotInstructions.Reset();
		}

		[NotNull]
		[SerializeField]
		private TranslationReference _hotspotInstructions = new TranslationReference();

		[NotNull]
		[SerializeField]
		private TranslationReference _simulationInstructions = new TranslationReference();

		[NotNull]
		[SerializeField]
		private TranslationReference _landMarkHotspotInstructions = new TranslationReference();
	}
	
	/// <summary>
	/// Decorates sub-step navigation control for assessments: back navigation and IsLastPhase pass
	/// straight through, while forward navigation first checks for a pending simulation.
	/// </summary>
	public sealed class AssessmentSimulationNavigationControlService : IWorkflowSubStepNavigationControlService
	{
		[NotNull]
		private readonly IWorkflowSubStepNavigationControlService _controlService;

		[NotNull]
		private readonly WorkflowSimulationNavigationInformationService _informationService;

		[NotNull]
		private readonly IWorkflowStatusService _statusService;

		[NotNull]
		private readonly IAssessmentService _assessmentService;

		/// <summary>
		/// Latest score pushed by the score notification service; it is set back to zero after a
		/// hotspot hit is reported, which ends the pending state.
		/// </summary>
		private int _currentScore;

		public AssessmentSimulationNavigationControlService(
			[NotNull] IWorkflowSubStepNavigationControlService controlService,
			[NotNull] WorkflowSimulationNavigationInformationService informationService,
			[NotNull] IWorkflowStatusService statusService,
			[NotNull] IAssessmentService assessmentService,
			[NotNull] IAssessmentStepScoreNotificationService scoreService)
		{
			// The score service is only needed for the subscription below, so it is checked but
			// not stored.
			if (scoreService == null) { throw new ArgumentNullException(nameof(scoreService)); }

			_controlService = controlService ?? throw new ArgumentNullException(nameof(controlService));
			if (!informationService) { throw new ArgumentNullException(nameof(informationService)); }
			_informationService = informationService;
			_statusService = statusService ?? throw new ArgumentNullException(nameof(statusService));
			_assessmentService = assessmentService ?? throw new ArgumentNullException(nameof(assessmentService));

			scoreService.ScoreChanged += HandleScoreChange;
		}

		/// <summary>
		/// True only when all three hold: Assessment state, a simulation target position, and a
		/// positive last score; a score of 0 after a hit makes it false even with a target still
		/// set.
		/// </summary>
		internal bool PendingSimulation => _statusService.CurrentState == WorkflowState.Assessment && _informationService.HasTargetPosition && _currentScore > 0;

		public void NavigateBack()
		{
			_controlService.NavigateBack();
		}

		/// <summary>
		/// With nothing pending it simply forwards; a pending simulation that can move on reports a
		/// hotspot interaction, clears the score and forwards; otherwise only a background
		/// interaction is reported.
		/// </summary>
		public void NavigateForward()
		{
			if (!PendingSimulation)
			{
				_controlService.NavigateForward();
				return;
			}

			if (_informationService.CanNavigateForward)
			{
				_assessmentService.ReportHotspotInteraction();
				_currentScore = 0;
				_controlService.NavigateForward();
				return;
			}

			// Example: Assessment state, target set, score 3, simulation not yet able to move
			// forward, so the press counts as a background interaction and the step stays.
			_assessmentService.ReportBackgroundInteraction();
		}

		public bool IsLastPhase()
		{
			return _controlService.IsLastPhase();
		}

		private void HandleScoreChange(int score)
		{
			_currentScore = score;
		}
	}

	/// <summary>
	/// Decorates sub-step navigation information so the forward button and end detection take a
	/// pending simulation into account.
	/// </summary>
	public sealed class AssessmentSimulationNavigationInformationService : IWorkflowSubStepNavigationInformationService
	{
		[NotNull]
		private readonly IWorkflowSubStepNavigationInformationService _informationService;

		[NotNull]
		private readonly AssessmentSimulationNavigationControlService _simControl;

		[NotNull]
		private readonly WorkflowSimulationNavigationInformationService _simInfo;

		public AssessmentSimulationNavigationInformationService([NotNull] IWorkflowSubStepNavigationInformationService informationService, [NotNull] WorkflowSimulationNavigationInformationService simInfo, [NotNull] AssessmentSimulationNavigationControlService simControl)
		{
			_informationService = informationService ?? throw new ArgumentNullException(nameof(informationService));
			_simControl = simControl ?? throw new ArgumentNullException(nameof(simControl));
			if (!simInfo) { throw new ArgumentNullException(nameof(simInfo)); }
			_simInfo = simInfo;

			// Only the inner service's change event is relayed; changes to the simulation target
			// or the score raise no CanNavigateChanged here.
			_informationService.CanNavigateChanged += HandleNavigateChanged;
		}

		public event Action CanNavigateChanged;

		public bool CanNavigateBack => _informationService.CanNavigateBack;

		/// <summary>
		/// Forward is offered whenever the simulation has a target position, even if the inner
		/// service would refuse it.
		/// </summary>
		public bool CanNavigateForward => _informationService.CanNavigateForward || _simInfo.HasTargetPosition;

		/// <summary>
		/// Example: inner service at end, simulation pending and unable to move forward gives
		/// false.
		/// </summary>
		public bool IsAtEnd => _informationService.IsAtEnd && (!_simControl.PendingSimulation || _simInfo.CanNavigateForward);

		private void HandleNavigateChanged()
		{
			CanNavigateChanged?.Invoke();
		}
	}

	public sealed partial class AssessmentSummaryPresenter : IDisposable
	{
		[NotNull]
		private readonly IAssessmentSummaryView _view;

		[NotNull]
		private readonly IUserRequestNotificationService<AssessmentSummaryRequest, AssessmentSummaryOption> _notificationService;

		[NotNull]
		private readonly IAssessmentSummaryService _summaryService;

		[NotNull]
		private readonly IAssessmentStepScoreService _scoreService;

		[NotNull]
		private readonly UniRx.Subject<AssessmentSummaryRequest> _subject = new UniRx.Subject<AssessmentSummaryRequest>();

		[NotNull]
		private readonly IDisposable _subscription;

		private IDisposable _summarySubscription;

		[CanBeNull]
		private AssessmentSummaryRequest _request;
		
		public void Dispose()
		{
			_summarySubscription?.Dispose();
			_subscription.Dispose();
			_subject.Dispose();
		}

		/// <summary>
		/// Drops any earlier summary subscription so an older result cannot reach the view, resets
		/// the score service and marks it as last, remembers the request, then displays the summary
		/// on the main thread.
		/// </summary>
		private void HandleRequest(AssessmentSummaryRequest request)
		{
			_summarySubscription?.Dispose();

			_scoreService.Reset(null);
			_scoreService.IsLast = true;

			_request = request;
			_summarySubscription = _summaryService.GetSummary().ObserveOnMainThread().Subscribe(DisplaySummary);
		}

		/// <summary>
		/// Every field is set before Show; ReachablePoints is the maximum for both the raw and the
		/// final score.
		/// </summary>
		private void DisplaySummary([NotNull] AssessmentSummary summary)
		{
			_view.SetTime(summary.Time);
			_view.SetScore(summary.Score, summary.ReachablePoints);
			_view.SetBonus(summary.TimeBonus);
			_view.SetFinalScore(summary.FinalScore, summary.ReachablePoints);
			_view.SetPreviousScore(summary.PreviousPoints);
			_view.Show();
		}

		private void HandleFinish()
		{
			SubmitResponse(AssessmentSummaryOption.Finish);
		}

		private void HandleContinue()
		{
			SubmitResponse(AssessmentSummaryOption.Continue);
		}

		/// <summary>
		/// Submits only while a request is pending and clears it, so a second button press just
		/// hides the view without submitting again.
		/// </summary>
		private void SubmitResponse(AssessmentSummaryOption response)
		{
			if (_request != null)
			{
				_notificationService.SubmitResponse(_request, response);
			}

			_request = null;
			_view.Hide();
		}
	}

	/// <summary>
	/// Formats the values handed in by the presenter into text fields and raises Finish or Continue
	/// when the matching button is clicked.
	/// </summary>
	public sealed class AssessmentSummaryView : ViewBase, IAssessmentSummaryView
	{
		[Inject]
		private AssessmentSummaryPresenter _presenter;

		[Required]
		[SerializeField]
		private UnityEngine.UI.Button _finishButton;

		[Required]
		[SerializeField]
		private UnityEngine.UI.Button _continueButton;

		[Required]
		[SerializeField]
		private UnityEngine.UI.Text _timeText;

		[Required]
		[SerializeField]
		private UnityEngine.UI.Text _scoreText;

		[Required]
		[SerializeField]
		private UnityEngine.UI.Text _bonusText;

		[Required]
		[SerializeField]
		private UnityEngine.UI.Text _finalText;

		[Required]
		[SerializeField]
		private UnityEngine.UI.Text _previousScoreText;

		public event Action Finish;

		public event Action Continue;

		/// <summary>
		/// x holds minutes and y seconds, so (2, 35) is shown as 2 min 35 sec.
		/// </summary>
		public void SetTime(Vector2 time)
		{
			_timeText.text = $"{time.x} min {time.y} sec";
		}

		public void SetScore(int score, int reachablePoints)
		{
			_scoreText.text = $"{score} / {reachablePoints}";
		}

		public void SetBonus(int bonus)
		{
			_bonusText.text = bonus.ToString();
		}

		public void SetFinalScore(int finalScore, int maximumScore)
		{
			_finalText.text = $"{finalScore} / {maximumScore}";
		}

		public void SetPreviousScore(int previousScore)
		{
			_previousScoreText.text = previousScore.ToString();
		}

		public void Dispose()
		{
			_presenter.Dispose();
		}

		protected override void OnAwake()
		{
			_finishButton.onClick.AddListener(HandleFinishPressed);
			_continueButton.onClick.AddListener(HandleContinuePressed);
		}

		protected override void OnDestroy()
		{
			Dispose();
			base.OnDestroy();
		}

		private void HandleContinuePressed()
		{
			Continue?.Invoke();
		}

		private void HandleFinishPressed()
		{
			Finish?.Invoke();
		}
	}
}
