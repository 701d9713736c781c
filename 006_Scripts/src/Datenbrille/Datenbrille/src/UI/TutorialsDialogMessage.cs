using JetBrains.Annotations;
using Zallabex.Common.Localization;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Zallabex.TrainingApp.UI.Components
{
	/// <summary>
	/// Dialog Box with a title and a message with confirm button.
	/// </summary>
	public sealed class TutorialDialogMessage : DialogBase
	{
		/// <summary>
		/// Initialize uses this without a null check, so it must be assigned in the inspector.
		/// </summary>
		[SerializeField]
		[Required]
		[Tooltip("Localization text component for the dialog text.")]
		private LocalizedTextBase _message;
		
		/// <summary>
		///	Changes the text displayed in the message.
		/// </summary>
		public void Initialize([NotNull] TranslationReference message) { _message.ChangeTranslation(message); }
	}
}
