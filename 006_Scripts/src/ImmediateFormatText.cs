/*
 * Combines two translation sources: for a language key it fetches the format text, then puts the
 * argument's text for the same key into it with string.Format.
 */
using System;
using Zallabex.Common.Localization;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI.Workflows
{
	/// <summary>
	/// A translated format text with a translated argument put in, in the same language.
	/// </summary>
	public sealed class ImmediateFormatText : IImmediateTranslations
	{
		[NotNull]
		private readonly IImmediateTranslations _format;

		[NotNull]
		private readonly IImmediateTranslations _argument;

		public ImmediateFormatText([NotNull] IImmediateTranslations format, [NotNull] IImmediateTranslations argument)
		{
			_format = format ?? throw new ArgumentNullException(nameof(format));
			_argument = argument ?? throw new ArgumentNullException(nameof(argument));
		}

		public string GetText(string languageKey)
		{
			var format = _format.GetText(languageKey);
			// A missing format gives null rather than an exception. For example, format "Step {0}"
			// with argument "Intro" gives "Step Intro".
			return format == null ? null : string.Format(format, _argument.GetText(languageKey));
		}
	}
}
