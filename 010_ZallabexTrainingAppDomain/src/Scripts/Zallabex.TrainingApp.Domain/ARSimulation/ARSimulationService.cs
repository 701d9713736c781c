/*
 * Tracks whether AR mode is on and tells subscribers when the mode changes or when AR content is
 * hidden or shown. Enabling AR pauses the time-tracking service, and disabling it resumes that
 * service.
 */
using JetBrains.Annotations;
using System;
using Zallabex.TrainingApp.Domain.Workflows;

namespace Zallabex.TrainingApp.Domain
{
	public class ARSimulationService : IARSimulationService
	{
		[NotNull]
		private readonly ITimeTrackingService _timeTrackingService;

		public ARSimulationService([NotNull] ITimeTrackingService timeTrackingService)
		{
			_timeTrackingService = timeTrackingService ?? throw new ArgumentNullException(nameof(timeTrackingService));
		}

		public event Action<bool> ARModeChanged;
		public event Action<bool> ARContentHidden;

		public bool CurrentARMode { get; private set; }

		public void EnableAR()
		{
			CurrentARMode = true;
			ARModeChanged?.Invoke(true);
			_timeTrackingService.Pause();
		}

		public void DisableAR()
		{
			CurrentARMode = false;
			ARModeChanged?.Invoke(false);
			_timeTrackingService.Resume();
		}

		/// <summary>
		/// Hiding and showing raise the event only while AR mode is on. Outside AR mode these calls
		/// do nothing.
		/// </summary>
		public void HideAR()
		{
			if (CurrentARMode)
			{
				ARContentHidden?.Invoke(true);
			}
		}

		public void ShowAR()
		{
			if (CurrentARMode)
			{
				ARContentHidden?.Invoke(false);
			}
		}
	}
}
