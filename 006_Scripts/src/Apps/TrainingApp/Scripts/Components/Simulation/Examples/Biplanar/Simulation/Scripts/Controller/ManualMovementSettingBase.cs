/*
 * Serializable pair of a movement enum value and an invert flag, read-only from code; subclasses
 * fix the enum type so Unity can serialize them.
 */
using System;
using UnityEngine;

namespace Zallabex.TrainingApp.Content.Biplanar.Simulation.Controller
{
    [Serializable]
    internal abstract class ManualMovementSettingBase<T>
        where T : Enum
    {
        [SerializeField] [Tooltip("Assigned movement setting.")]
        private T _movement;
        [SerializeField] [Tooltip("Set to true to invert the movement.")]
        private bool _inverted;

        internal T Movement { get { return _movement; } }
        internal bool Inverted { get { return _inverted; } }
    }
}
