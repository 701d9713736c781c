/*
 * Maps each item of an observable to a child observable while splitting one progress reporter
 * among the items, then gathers every child result into one array. The public overloads first
 * collect the source into an array, so mapping starts only after the source completes. The private
 * overloads then give each item an equal or weighted progress slice, merge the children's outputs
 * and emit a single array when all children complete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zallabex.TrainingApp.Utilities;
using JetBrains.Annotations;
using UniRx;

namespace Zallabex.TrainingApp.Data
{
    public static class ProgressExtensions
    {
        [NotNull]
        public static IObservable<IEnumerable<T2>> SelectManyWithProgress<T1, T2>(
            [NotNull] this IObservable<T1> observable,
            [NotNull] IProgress<float> progress,
            [NotNull] Func<T1, IProgress<float>, IObservable<T2>> selector)
        {
            return observable
                .ToArray()
                .SelectManyWithProgress(progress, selector);
        }

        [NotNull]
        public static IObservable<IEnumerable<T2>> SelectManyWithProgress<T1, T2>(
            [NotNull] this IObservable<T1> observable,
            [NotNull] IProgress<float> progress,
            [NotNull] Func<T1, float> weightSelector,
            [NotNull] Func<T1, IProgress<float>, IObservable<T2>> selector)
        {
            return observable.ToArray().SelectManyWithProgress(progress, weightSelector, selector);
        }

        [NotNull]
        private static IObservable<IEnumerable<T2>> SelectManyWithProgress<T1, T2>(
            [NotNull] this IObservable<IEnumerable<T1>> observable,
            [NotNull] IProgress<float> progress,
            [NotNull] Func<T1, IProgress<float>, IObservable<T2>> selector)
        {
            // SelectWithProgress is lazy, so the selector for each item runs as SelectMany
            // enumerates the sequence. The second SelectMany merges the children, so the final
            // array follows arrival order, not source order.
            return observable.SelectMany(enumeration => enumeration.ToArray()
                    .SelectWithProgress(progress, selector))
                .SelectMany(selection => selection)
                .ToArray();
        }

        [NotNull]
        private static IObservable<IEnumerable<T2>> SelectManyWithProgress<T1, T2>(
            [NotNull] this IObservable<IEnumerable<T1>> observable,
            [NotNull] IProgress<float> progress,
            [NotNull] Func<T1, float> weightSelector,
            [NotNull] Func<T1, IProgress<float>, IObservable<T2>> selector)
        {
            return observable.SelectMany(enumeration => enumeration.ToArray()
                    .SelectWithProgress(progress, weightSelector, selector))
                .SelectMany(selection => selection)
                .ToArray();
        }

        [NotNull]
        private static IEnumerable<T2> SelectWithProgress<T1, T2>(
            [NotNull] this IReadOnlyList<T1> items,
            [NotNull] IProgress<float> progress,
            [NotNull] Func<T1, IProgress<float>, T2> selector)
        {
            // Split returns one slice per item, and the index pairs slice i with item i.
            return progress.Split(items.Count)
                .Select((slice, i) => selector(items[i], slice));
        }

        [NotNull]
        private static IEnumerable<T2> SelectWithProgress<T1, T2>(
            [NotNull] this IReadOnlyList<T1> items,
            [NotNull] IProgress<float> progress,
            [NotNull] Func<T1, float> weightSelector,
            [NotNull] Func<T1, IProgress<float>, T2> selector)
        {
            // Weights are read in item order, so slice i matches item i and its weight.
            return progress.BalancedSplit(items.Select(weightSelector).ToArray())
                .Select((slice, i) => selector(items[i], slice));
        }
    }
}
