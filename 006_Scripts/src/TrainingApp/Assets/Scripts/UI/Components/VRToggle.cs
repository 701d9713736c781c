/*
 * Connects a Toggle to the VR simulation service and swaps its localized label between the on and
 * off translations. Wiring finds the Toggle and the child LocalizedText and subscribes
 * TrackToggle. It happens on the first SetToggle or in Start, whichever comes first, so callers
 * can set the state before Start. Each value change enables or disables VR and raises Toggled.
 */
using System;
using Zallabex.Common.Localization;
using Zallabex.TrainingApp.Domain;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Zallabex.TrainingApp.UI.Components
{
  [RequireComponent(typeof(Toggle))]
  public sealed class VRToggle : MonoBehaviour
  {
    [SerializeField] private TranslationReference _offTranslation = new TranslationReference();
    [SerializeField] private TranslationReference _onTranslation = new TranslationReference();
    [Inject] IVRSimulationService _vrSimulationService;

    LocalizedText _label;
    Toggle _toggle;

    public event Action<bool> Toggled;

    /// <remarks>
    /// This method is here to support whoever needs to set the toggle. As the toggle may not
    /// be wired yet, we need to do it before set the state and the label.
    /// </remarks>
    public void SetToggle(bool state)
    {
      if (_label == null)
      {
        Wire();
      }

      // When the value actually changes, setting isOn fires onValueChanged, which reaches
      // TrackToggle and this method again. The second pass finds the value unchanged and stops
      // there.
      _toggle.isOn = state;
      _label.ChangeTranslation(state ? _onTranslation : _offTranslation);
      RefreshLabel();
    }

    void Start()
    {
      if (_label == null)
      {
        Wire();
      }

      _offTranslation.Wire();
      _onTranslation.Wire();
    }

    void OnDestroy()
    {
      _offTranslation.Unwire();
      _onTranslation.Unwire();
    }

    void OnValidate()
    {
      _offTranslation.Wire();
      _onTranslation.Wire();
    }

    void Reset()
    {
      _offTranslation.Reset();
      _onTranslation.Reset();
    }

    void TrackToggle(bool value)
    {
      SetToggle(value);

      if (value)
      {
        _vrSimulationService.EnableVR();
      }
      else
      {
        _vrSimulationService.DisableVR();
      }

      Toggled?.Invoke(value);
    }

    void RefreshLabel()
    {
      // Cycling enabled off and on makes the label run its enable callbacks again after the
      // translation change.
      _label.enabled = false;
      _label.enabled = true;
    }

    void Wire()
    {
      _toggle = GetComponent<Toggle>();
      _toggle.onValueChanged.AddListener(TrackToggle);
      _label = GetComponentInChildren<LocalizedText>();
    }
  }
}
