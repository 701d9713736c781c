using Zallabex.Common.Localization;
using JetBrains.Annotations;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Zallabex.TrainingApp.Domain.Workflows
{
	/// <summary>
	/// A workflow asset containing instructions.
	/// </summary>
	public sealed class WorkflowInstructionsAsset : WorkflowAssetBase
	{
		[NotNull]
		private readonly IImmediateTranslations[] _instructions;

		/// <summary>
		/// The base constructor validates target and hotspots first. The indent may be null.
		/// Interval and fade durations are stored unvalidated, so zero or negative values pass
		/// through.
		/// </summary>
		public WorkflowInstructionsAsset([NotNull] string target, [NotNull] IEnumerable<WorkflowHotspotBase> hotspots, [NotNull] IEnumerable<IImmediateTranslations> instructions, [CanBeNull] string indent, InstructionListType listType, TimeSpan displayInterval, TimeSpan fadeInDuration) : base(target, hotspots)
		{
			// Copied once, so later changes to the source sequence have no effect. A null sequence
			// makes ToArray throw ArgumentNullException.
			_instructions = instructions.ToArray();
			Indent = indent;
			ListType = listType;
			DisplayInterval = displayInterval;
			FadeInDuration = fadeInDuration;
		}

		/// <summary>
		/// The time interval between the next instruction.
		/// </summary>
		public TimeSpan DisplayInterval { get; }
		/// <summary>
		/// Fade in duration for each instruction.
		/// </summary>
		public TimeSpan FadeInDuration { get; }
		/// <summary>
		/// Indent of each instruction.
		/// </summary>
		[CanBeNull]
		public string Indent { get; }
		/// <summary>
		/// Gets the instruction texts to display.
		/// </summary>
		/// <value>Instruction texts to display.</value>
		[NotNull]
		public IEnumerable<IImmediateTranslations> Instructions => _instructions;
		/// <summary>
		/// List type of the instructions.
		/// </summary>
		public InstructionListType ListType { get; }
	}
}
