namespace Zallabex.TrainingApp
{
    using System;
    using Domain.Workflows;
    using UnityEngine;

    /// <summary>
    /// The asset with the durations estimated for a sub-step's asset: a simulation's, and any other's (a video's adds its length).
    /// </summary>
    [CreateAssetMenu(menuName = "TrainingApp/Estimated Duration Time Table")]
    public sealed class EstimatedDurationTimeTable : ScriptableObject, IEstimatedDurationTimeTable
    {
        [SerializeField, Tooltip("Seconds estimated for an asset without an estimate of its own.")]
        private float _fallbackSeconds = 10f;

        [SerializeField, Tooltip("Seconds estimated for a simulation.")]
        private float _simulationSeconds = 60f;

        public TimeSpan Fallback => TimeSpan.FromSeconds(_fallbackSeconds);

        public TimeSpan Simulation => TimeSpan.FromSeconds(_simulationSeconds);
    }
}
