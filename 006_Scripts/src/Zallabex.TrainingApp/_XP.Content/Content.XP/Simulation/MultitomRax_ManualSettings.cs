/*
 * Declares enums naming the movable tube axes, detector axes, table movement and collimator axes
 * of the Multitom Rax. It also declares empty serializable classes that close
 * ManualMovementSettingBase over each enum, so fields such as those in the control mappings can
 * use a concrete type.
 */
using Zallabex.TrainingApp.Content.Biplanar.Simulation.Controller;
using System;

namespace Zallabex.TrainingApp.Content.XP.Simulation
{
    public class MultitomRax_ToggleAxisMapping
    {
        /// <summary>
        /// List of movable tube
        /// </summary>
        public enum Tube
        {
            /// <summary>
            /// Each enum begins with None, which as the first member has the value 0 and is
            /// therefore the default of any unset field.
            /// </summary>
            None,

            YellowAxisTube, GreenAxisTube, HeightTube,

            BAxisTube, AAxisTube
        }

        /// <summary>
        /// List of movable detector
        /// </summary>
        public enum Detector
        {
            None,

            YellowAxisDetector, GreenAxisDetector,
            HeightDetector, RlaAxisDetector, RtaAxisDetector
        }

        /// <summary>
        /// List of table movements
        /// </summary>
        public enum Table
        {
            None,

            TableHeight,
        }

        /// <summary>
        /// List of collimator movement
        /// </summary>
        public enum Collimator
        {
            None,

            LongitudinalAxisCollimator, TransversalAxisCollimator
        }
    }

    internal sealed class MultitomRax_ManualSettings
    {
        #region Tube

        /// <summary>
        /// An empty subclass; all of its behaviour comes from ManualMovementSettingBase.
        /// </summary>
        [Serializable]
        internal class MultitomRax_ManualSettings_Tube :
            ManualMovementSettingBase<MultitomRax_ToggleAxisMapping.Tube> { }

        #endregion

        #region Detector

        [Serializable]
        internal class MultitomRax_ManualSettings_Detector :
            ManualMovementSettingBase<MultitomRax_ToggleAxisMapping.Detector> { }

        #endregion

        #region Table

        [Serializable]
        internal class MultitomRax_ManualSettings_Table :
            ManualMovementSettingBase<MultitomRax_ToggleAxisMapping.Table> { }

        #endregion

        #region Collimator

        [Serializable]
        internal class MultitomRax_ManualSettings_Collimator :
            ManualMovementSettingBase<MultitomRax_ToggleAxisMapping.Collimator> { }

        #endregion
    }
}
