/*
 * Presents a single object that implements three services by passing each call and event
 * subscription straight to the matching injected collaborator, with no state of its own.
 */
using JetBrains.Annotations;
using System;

namespace Zallabex.TrainingApp.Domain.Workflows
{
	/// <summary>
	/// Service that forwards requests to a provider and notifies about their results.
	/// </summary>
	public sealed class WorkflowIntroductionService : ICurrentEntityProvider<InstallableWorkflow>, IBackNavigationRequestService, IWorkflowInformationRequestService
	{
		private readonly ICurrentEntityProvider<InstallableWorkflow> _provider;
		private readonly IBackNavigationRequestService _backNavigation;
		private readonly IWorkflowInformationRequestService _informationRequest;

		public WorkflowIntroductionService(ICurrentEntityProvider<InstallableWorkflow> provider, IBackNavigationRequestService backNavigation, IWorkflowInformationRequestService informationRequest)
		{
			_provider = provider;
			_backNavigation = backNavigation;
			_informationRequest = informationRequest;
		}

		/// <summary>
		/// Handlers are attached directly to the wrapped provider, so they are raised by it, and
		/// removing one here removes it there.
		/// </summary>
		public event Action<InstallableWorkflow> Changed
		{
			add => _provider.Changed += value;
			remove => _provider.Changed -= value;
		}

		public InstallableWorkflow Current => _provider.Current;

		public void NavigateBack()
		{
			_backNavigation.NavigateBack();
		}

		public void RequestInformation()
		{
			_informationRequest.RequestInformation();
		}
	}
}
