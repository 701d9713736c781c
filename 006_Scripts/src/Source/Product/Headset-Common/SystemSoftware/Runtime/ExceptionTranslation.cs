namespace Zallabex.TrainingApp
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Common.Localization;
    using JetBrains.Annotations;

    /// <summary>
    /// Translates the exceptions it knows into a message for the user.
    /// </summary>
    public interface IExceptionTranslationMapping
    {
        [CanBeNull]
        IImmediateTranslations Translate([NotNull] Exception exception);
    }

    /// <summary>
    /// Looks up the message for the user that an exception translates into.
    /// </summary>
    public interface IExceptionTranslationDictionary
    {
        [CanBeNull]
        IImmediateTranslations GetTranslation([NotNull] Exception exception);
    }

    /// <summary>
    /// The first translation of the mappings in the scene that knows the exception.
    /// </summary>
    internal sealed class ExceptionTranslationMappingDictionary : IExceptionTranslationDictionary
    {
        [NotNull, ItemNotNull]
        private readonly List<IExceptionTranslationMapping> _mappings;

        public ExceptionTranslationMappingDictionary([NotNull, ItemNotNull] List<IExceptionTranslationMapping> mappings)
        {
            _mappings = mappings ?? throw new ArgumentNullException(nameof(mappings));
        }

        public IImmediateTranslations GetTranslation(Exception exception) =>
            _mappings.Select(m => m.Translate(exception)).FirstOrDefault(t => t != null);
    }
}
