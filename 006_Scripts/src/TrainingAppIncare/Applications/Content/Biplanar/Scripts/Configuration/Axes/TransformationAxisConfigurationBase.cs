/*
 * Stores the serialized axis direction, origin and range shared by the translation and rotation
 * axis configurations. Defaults are the local X axis, the origin type's default value and the
 * range the subclass passes in.
 */
using System;
using Zallabex.TrainingApp.Domain.Simulation;
using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.TrainingApp.Configuration
{
    [Serializable]
    public abstract class TransformationAxisConfigurationBase<TAxis, TOrigin>
        : AxisConfigurationBase<TAxis>, ITransformationAxis<TOrigin>
        where TAxis : ITransformationAxis<TOrigin>
        where TOrigin : struct
    {
        [SerializeField]
        [Tooltip("Translation axis relative to parent transform.")]
        private Vector3 _axis = Vector3.right;

        [SerializeField]
        [Tooltip("Translation origin relative to parent transform.")]
        private TOrigin _origin;

        [SerializeField]
        [Tooltip("Transformation range.")]
        private float _range;

        protected TransformationAxisConfigurationBase(float range)
        {
            _range = range;
        }

        public Vector3 Axis => _axis;

        public TOrigin Origin => _origin;

        public float Range => _range;

        /// <summary>
        /// Called from SetupFrom after its null check and before SetupBaseFrom. It overwrites all
        /// three serialized values with those of the given axis.
        /// </summary>
        protected override void OnSetupFrom([NotNull] TAxis axis)
        {
            _axis = axis.Axis;
            _origin = axis.Origin;
            _range = axis.Range;
        }
    }
}
