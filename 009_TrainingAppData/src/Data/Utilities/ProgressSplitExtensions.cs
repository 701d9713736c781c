/*
 * Divides one progress into weighted slices laid side by side over 0..1, so sequential steps can
 * each report their own 0..1 while the parent advances steadily. Each slice maps its value onto
 * its offset and share before passing it to the same parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Utilities
{
    /// <summary>
    /// Splits a progress into slices: each slice reports its own 0..1, the parent sees its share of the whole.
    /// </summary>
    public static class ProgressSplitExtensions
    {
        [NotNull, ItemNotNull]
        public static IReadOnlyList<IProgress<float>> BalancedSplit([NotNull] this IProgress<float> progress, [NotNull] params float[] weights)
        {
            var total = weights.Sum();
            var offset = 0f;
            var slices = new IProgress<float>[weights.Length];
            for (var i = 0; i < weights.Length; i++)
            {
                // Weights 3 and 1 give shares 0.75 and 0.25 at offsets 0 and 0.75; if the weights
                // sum to zero or less, every share is 0 and every slice reports 0.
                var share = total > 0 ? weights[i] / total : 0;
                slices[i] = new Slice(progress, offset, share);
                offset += share;
            }

            return slices;
        }

        [NotNull, ItemNotNull]
        public static IReadOnlyList<IProgress<float>> Split([NotNull] this IProgress<float> progress, int count) =>
            progress.BalancedSplit(Enumerable.Repeat(1f, count).ToArray());

        public static void Complete([NotNull] this IProgress<float> progress) => progress.Report(1f);

        private sealed class Slice : IProgress<float>
        {
            private readonly IProgress<float> _parent;
            private readonly float _offset;
            private readonly float _share;

            internal Slice(IProgress<float> parent, float offset, float share)
            {
                _parent = parent;
                _offset = offset;
                _share = share;
            }

            /// <summary>
            /// Values are clamped first, so a slice at offset 0.75 with share 0.25 that reports 2
            /// sends 1 to the parent.
            /// </summary>
            public void Report(float value) => _parent.Report(_offset + Math.Clamp(value, 0f, 1f) * _share);
        }
    }
}
