/*
 * Tracks whether VR mode is on and raises events when it changes. Enabling VR pauses the time
 * tracking service and disabling VR resumes it. Hiding or showing VR content raises an event only
 * while VR mode is on.
 */
using System;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain {
  public class VRSimulationService : IVRSimulationService {
    [NotNull]
    private readonly Zallabex.TrainingApp.Domain.Workflows.ITimeTrackingService _timeTrackingService;

    public VRSimulationService([NotNull] Zallabex.TrainingApp.Domain.Workflows.ITimeTrackingService timeTrackingService) {
      _timeTrackingService = timeTrackingService ?? throw new ArgumentNullException(nameof(timeTrackingService));
    }

    public event Action<bool> VRModeChanged;
    public event Action<bool> VRContentHidden;

    public bool CurrentVRMode {
      get;
      private set;
    }

    public void EnableVR() {
      CurrentVRMode = true;

      // Listeners see the new mode before time tracking is paused.
      VRModeChanged?.Invoke(true);
      _timeTrackingService.Pause();
    }

    public void DisableVR() {
      CurrentVRMode = false;

      VRModeChanged?.Invoke(false);
      _timeTrackingService.Resume();
    }

    public void HideVR() {
      if (CurrentVRMode) {
        VRContentHidden?.Invoke(true);
      }
    }

    public void ShowVR() {
      if (CurrentVRMode) {
        VRContentHidden?.Invoke(false);
      }
    }
  }
}
