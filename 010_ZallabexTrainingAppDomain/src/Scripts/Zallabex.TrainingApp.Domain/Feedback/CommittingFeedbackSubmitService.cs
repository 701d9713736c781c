/*
 * Wraps another feedback submit service. Each submit or reject is passed to that service and then
 * committed through the current session's user information. The session is read at construction
 * and replaced whenever the provider reports a change, so checks and commits use the latest
 * session.
 */
using JetBrains.Annotations;
using System;
using Zallabex.Common.Localization;
using UniRx;

namespace Zallabex.TrainingApp.Domain
{
	public sealed class CommittingFeedbackSubmitService : IDisposable, IFeedbackCheckService, IFeedbackSubmitService
	{
		[NotNull]
		private readonly IFeedbackSubmitService _submitService;
		[NotNull]
		private readonly IFeedbackRequestRepository _repository;
		[NotNull]
		private IUserSession _session;
		[CanBeNull]
		private IDisposable _subscription;

		public CommittingFeedbackSubmitService
		(
			[NotNull] ISessionProvider sessionProvider,
			[NotNull] IFeedbackSubmitService submitService,
			[NotNull] IFeedbackRequestRepository feedbackRepository
		)
		{
			if (sessionProvider == null) throw new ArgumentNullException(nameof(sessionProvider));

			_submitService = submitService ?? throw new ArgumentNullException(nameof(submitService));
			_repository = feedbackRepository ?? throw new ArgumentNullException(nameof(feedbackRepository));

			sessionProvider.SessionChanged += HandleSessionChange;
			_session = sessionProvider.CurrentSession;
		}

		/// <summary>
		/// The answer comes from the session's user information. With DummyUserInformation it is
		/// always false.
		/// </summary>
		public IObservable<bool> CanProvideFeedback()
		{
			return CanSupplyFeedback(_session.UserInformation);
		}
		public void Dispose() => _subscription?.Dispose();

		public void RejectFeedback()
		{
			_submitService.RejectFeedback();
			CommitFeedback();
		}

		public void SubmitFeedback(string scene, int rating, IImmediateTranslations explanation)
		{
			_submitService.SubmitFeedback(scene, rating, explanation);
			CommitFeedback();
		}

		[NotNull]
		private IObservable<bool> CanSupplyFeedback([NotNull] IUserInformation userInformation)
		{
			return userInformation.CanSupplyFeedback(_repository);
		}

		/// <summary>
		/// Each commit overwrites the stored subscription, so Dispose cancels only the most recent
		/// commit.
		/// </summary>
		private void CommitFeedback()
		{
			_subscription = CommitFeedback(_session.UserInformation).Subscribe();
		}

		[NotNull]
		private IObservable<Unit> CommitFeedback([NotNull] IUserInformation userInformation)
		{
			return userInformation.CommitFeedback(_repository);
		}

		/// <summary>
		/// Called by the session provider. The next check or commit uses the new session.
		/// </summary>
		private void HandleSessionChange([NotNull] IUserSession session)
		{
			_session = session;
		}
	}
}
