namespace Zallabex.TrainingApp
{
    using JetBrains.Annotations;

    /// <summary>
    /// Translates a key into the current language.
    /// </summary>
    internal interface ITranslationService
    {
        [CanBeNull]
        string GetTranslatedText([NotNull] string key);
    }
}
