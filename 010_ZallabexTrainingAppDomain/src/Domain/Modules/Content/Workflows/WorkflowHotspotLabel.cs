using Zallabex.Common.Localization;

namespace Zallabex.TrainingApp.Domain.Workflows
{
	/// <summary>
	/// A label of a <see cref="WorkflowHotspotIcon"/>.
	/// </summary>
	public sealed class WorkflowHotspotLabel
	{
		/// <summary>
		/// Neither argument is checked, so Text may be null.
		/// </summary>
		public WorkflowHotspotLabel(IImmediateTranslations text, WorkflowHotspotLabelAlignment alignment)
		{
			Text = text;
			Alignment = alignment;
		}

		/// <summary>
		/// Gets the alignment of this label.
		/// </summary>
		/// <value>Alignment of this label.</value>
		public WorkflowHotspotLabelAlignment Alignment { get; }
		/// <summary>
		/// Gets the text of this label.
		/// </summary>
		/// <value>Text of this label.</value>
		public IImmediateTranslations Text { get; }
	}
}
