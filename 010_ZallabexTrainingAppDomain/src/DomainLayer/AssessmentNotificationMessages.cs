/*
 * Unity component that holds eight serialized translation references, a message and a title for
 * the success notification and for each of the first, second and third failures, and exposes them
 * as immediate translations. Awake wires all eight, OnDestroy unwires them and Reset resets them.
 * Each of the three lifecycle methods touches all eight references, messages first and then
 * titles.
 */
using Zallabex.Common.Localization;
using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.TrainingApp.Domain.Workflows
{
  public sealed class AssessmentNotificationMessages : MonoBehaviour
  {
    [NotNull]
    [SerializeField]
    private TranslationReference _successMessage = new TranslationReference();
    [NotNull]
    [SerializeField]
    private TranslationReference _successTitle = new TranslationReference();
    [NotNull]
    [SerializeField]
    private TranslationReference _firstFailMessage = new TranslationReference();
    [NotNull]
    [SerializeField]
    private TranslationReference _firstFailTitle = new TranslationReference();
    [NotNull]
    [SerializeField]
    private TranslationReference _secondFailMessage = new TranslationReference();
    [NotNull]
    [SerializeField]
    private TranslationReference _secondFailTitle = new TranslationReference();
    [NotNull]
    [SerializeField]
    private TranslationReference _thirdFailMessage = new TranslationReference();
    [NotNull]
    [SerializeField]
    private TranslationReference _thirdFailTitle = new TranslationReference();

    /// <summary>
    /// Each getter calls ToImmediate on its reference at every access; the class keeps no result of
    /// its own.
    /// </summary>
    [NotNull]
    public IImmediateTranslations SuccessMessage => _successMessage.ToImmediate();
    [NotNull]
    public IImmediateTranslations SuccessTitle => _successTitle.ToImmediate();

    [NotNull]
    public IImmediateTranslations FirstFailMessage => _firstFailMessage.ToImmediate();
    [NotNull]
    public IImmediateTranslations FirstFailTitle => _firstFailTitle.ToImmediate();

    [NotNull]
    public IImmediateTranslations SecondFailMessage => _secondFailMessage.ToImmediate();
    [NotNull]
    public IImmediateTranslations SecondFailTitle => _secondFailTitle.ToImmediate();

    [NotNull]
    public IImmediateTranslations ThirdFailMessage => _thirdFailMessage.ToImmediate();
    [NotNull]
    public IImmediateTranslations ThirdFailTitle => _thirdFailTitle.ToImmediate();

    /// <summary>
    /// Unity calls Awake once when the component is loaded, so the references are wired before
    /// later lifecycle code reads the getters.
    /// </summary>
    private void Awake()
    {
      _successMessage.Wire();
      _firstFailMessage.Wire();
      _secondFailMessage.Wire();
      _thirdFailMessage.Wire();

      _successTitle.Wire();
      _firstFailTitle.Wire();
      _secondFailTitle.Wire();
      _thirdFailTitle.Wire();
    }

    /// <summary>
    /// Mirrors Awake so every reference wired there is unwired when the component is destroyed. A
    /// reference added to one of the three lifecycle methods has to be added to the other two.
    /// </summary>
    private void OnDestroy()
    {
      _successMessage.Unwire();
      _firstFailMessage.Unwire();
      _secondFailMessage.Unwire();
      _thirdFailMessage.Unwire();

      _successTitle.Unwire();
      _firstFailTitle.Unwire();
      _secondFailTitle.Unwire();
      _thirdFailTitle.Unwire();
    }

    /// <summary>
    /// Unity calls Reset in the editor when the component is first added or is reset from the
    /// Inspector; this passes the reset on to all eight references.
    /// </summary>
    private void Reset()
    {
      _successMessage.Reset();
      _firstFailMessage.Reset();
      _secondFailMessage.Reset();
      _thirdFailMessage.Reset();

      _successTitle.Reset();
      _firstFailTitle.Reset();
      _secondFailTitle.Reset();
      _thirdFailTitle.Reset();
    }
  }
}
