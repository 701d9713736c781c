/*
 * The constructor stores the four required services, throwing ArgumentNullException for any null
 * one. It wires the notification service's response requests through a subject into HandleRequest,
 * and hooks the view's Finish and Continue events.
 */
using System;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Workflows;
using JetBrains.Annotations;
using UniRx;

namespace Zallabex.TrainingApp.UI.Workflows
{
	public sealed partial class AssessmentSummaryPresenter
	{
		public AssessmentSummaryPresenter(
			[NotNull] IAssessmentSummaryView view,
			[NotNull] IUserRequestNotificationService<AssessmentSummaryRequest, AssessmentSummaryOption> notificationService,
			[NotNull] IAssessmentSummaryService summaryService,
			[NotNull] IAssessmentStepScoreService scoreService)
		{
			_view = view ?? throw new ArgumentNullException(nameof(view));
			_notificationService = notificationService ?? throw new ArgumentNullException(nameof(notificationService));
			_summaryService = summaryService ?? throw new ArgumentNullException(nameof(summaryService));
			_scoreService = scoreService ?? throw new ArgumentNullException(nameof(scoreService));
			// ObserveOnMainThread moves HandleRequest onto the main thread, whatever thread raised
			// ResponseRequested.
			_subscription = _subject.ObserveOnMainThread().Subscribe(HandleRequest);
			notificationService.ResponseRequested += _subject.OnNext;
			view.Finish += HandleFinish;
			view.Continue += HandleContinue;
		}
	}
}
