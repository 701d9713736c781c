/*
 * User information with no data behind it. Event subscriptions are ignored and feedback is never
 * available. Consent changes and feedback commits throw InvalidOperationException. One shared
 * instance is exposed.
 */
using System;
using UniRx;

namespace Zallabex.TrainingApp.Domain
{
	public sealed class DummyUserInformation : IUserInformation
	{
		event Action<DataConsent> IUserInformation.DataConsentChanged
		{
			add { }
			remove { }
		}

		event Action<TermsOfUse> IUserInformation.TermsOfUseConsentChanged
		{
			add { }
			remove { }
		}

		/// <summary>
		/// These getter-only properties are never assigned, so each one returns its type's default
		/// value, such as null for the strings and false for the flags.
		/// </summary>
		DataConsent IUserInformation.DataConsent { get; }
		TermsOfUse IUserInformation.TermsOfUse { get; }
		string IUserInformation.EMail { get; }

		string IUserInformation.FullName { get; }
		string IUserInformation.Organization { get; }
		bool IUserInformation.AreSitesAvailable { get; }
		bool IUserInformation.IsTechnicianTrainingAvailable { get; }

		public static IUserInformation Instance { get; } = new DummyUserInformation();

		public IObservable<bool> CanSupplyFeedback(IFeedbackRequestRepository feedbackRepository) => Observable.Return(false);

		/// <summary>
		/// Throws as soon as it is called, before any observable exists.
		/// </summary>
		IObservable<Unit> IUserInformation.ChangeConsent(DataConsent consent) => throw new InvalidOperationException();

		IObservable<Unit> IUserInformation.ChangeTermsOfUseConsent(TermsOfUse consent) => throw new InvalidOperationException();

		public IObservable<Unit> CommitFeedback(IFeedbackRequestRepository feedbackRepository) => throw new InvalidOperationException();
	}
}
