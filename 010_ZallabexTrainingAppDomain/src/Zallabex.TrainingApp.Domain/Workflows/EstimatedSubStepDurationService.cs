/*
 * Estimates a sub step's duration from its assets using a time table: each asset gets a table
 * value, and the values are summed.
 */
using System;
using System.Linq;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    using UniRx;

    /// <inheritdoc cref="ITimeEstimationService{TEntity}" />
    [UsedImplicitly]
    public sealed class EstimatedSubStepDurationService : ITimeEstimationService<WorkflowSubStep>
    {
        [NotNull] private readonly IEstimatedDurationTimeTable _timeTable;

        /// <inheritdoc />
        public EstimatedSubStepDurationService([NotNull] IEstimatedDurationTimeTable timeTable)
        {
            _timeTable = timeTable;
        }

        /// <inheritdoc />
        public IObservable<TimeSpan> GetDuration(WorkflowSubStep entity)
        {
            // The sum is seeded with zero, so a sub step without assets estimates to zero; the
            // value is emitted synchronously as a single item.
            return Observable.Return(entity.Assets.Select(EstimateAssetDuration)
                                            .Aggregate(TimeSpan.Zero, (s, t) => s.Add(t)));
        }

        private TimeSpan EstimateAssetDuration(WorkflowAssetBase asset)
        {
            switch (asset)
            {
                case WorkflowVideoAsset videoAsset:
                    // A video counts its clip length plus the fallback, so a fallback of 5 s and a
                    // clip from 10 s to 40 s give 35 s.
                    return _timeTable.Fallback.Add(videoAsset.To.Subtract(videoAsset.From));
                case WorkflowSimulationAsset _:
                    return _timeTable.Simulation;
                default:
                    return _timeTable.Fallback;
            }
        }
    }
}
