/*
 * Serializable inspector containers that pair each direction of the tube axes and the table height
 * with a manual movement setting, exposed through read-only properties.
 */
using UnityEngine;

namespace Zallabex.TrainingApp.Content.XP.Simulation
{
    /// <summary>
    /// Holds ten tube settings, two directions each for the yellow, green, height, B and A axes.
    /// </summary>
    [System.Serializable]
    public class MultitomRaxTubeControlMapping
    {
        /// <summary>
        /// Header labels this group in the Unity inspector. The fields are private and serialized,
        /// so they are assigned there and read only through the properties below.
        /// </summary>
        [Header("Tube"), SerializeField]
        private MultitomRax_ManualSettings.MultitomRax_ManualSettings_Tube _yellowAxisPos;
        [SerializeField]
        private MultitomRax_ManualSettings.MultitomRax_ManualSettings_Tube _yellowAxisNeg;

        [SerializeField]
        private MultitomRax_ManualSettings.MultitomRax_ManualSettings_Tube _greenAxisPos;
        [SerializeField]
        private MultitomRax_ManualSettings.MultitomRax_ManualSettings_Tube _greenAxisNeg;
        
        [SerializeField]
        private MultitomRax_ManualSettings.MultitomRax_ManualSettings_Tube _heightpos;
        [SerializeField]
        private MultitomRax_ManualSettings.MultitomRax_ManualSettings_Tube _heightneg;

        [SerializeField]
        private MultitomRax_ManualSettings.MultitomRax_ManualSettings_Tube _bAxisClockwise;
        [SerializeField]
        private MultitomRax_ManualSettings.MultitomRax_ManualSettings_Tube _bAxisAntiClockWise;

        [SerializeField]
        private MultitomRax_ManualSettings.MultitomRax_ManualSettings_Tube _aAxisClockwise;
        [SerializeField]
        private MultitomRax_ManualSettings.MultitomRax_ManualSettings_Tube _aAxisAntiClockwise;

        #region Tube properties

        internal MultitomRax_ManualSettings.MultitomRax_ManualSettings_Tube YellowAxisPos => _yellowAxisPos;
        internal MultitomRax_ManualSettings.MultitomRax_ManualSettings_Tube YellowAxisNeg => _yellowAxisNeg;

        internal MultitomRax_ManualSettings.MultitomRax_ManualSettings_Tube GreenAxisPos => _greenAxisPos;
        internal MultitomRax_ManualSettings.MultitomRax_ManualSettings_Tube GreenAxisNeg => _greenAxisNeg;

        internal MultitomRax_ManualSettings.MultitomRax_ManualSettings_Tube HeightPos => _heightneg;
        internal MultitomRax_ManualSettings.MultitomRax_ManualSettings_Tube HeightNeg => _heightpos;


        /// <summary>
        /// For the rotational B and A axes, clockwise and anticlockwise stand in place of positive
        /// and negative.
        /// </summary>
        internal MultitomRax_ManualSettings.MultitomRax_ManualSettings_Tube BAxisClockwise => _bAxisClockwise;
        internal MultitomRax_ManualSettings.MultitomRax_ManualSettings_Tube BAxisAntiClockwise => _bAxisAntiClockWise;

        internal MultitomRax_ManualSettings.MultitomRax_ManualSettings_Tube AAxisClockWise => _aAxisClockwise;
        internal MultitomRax_ManualSettings.MultitomRax_ManualSettings_Tube AAxisAntiClockWise => _aAxisAntiClockwise;
        #endregion
    }

    /// <summary>
    /// Follows the same pattern for the table, with one setting for each direction of table height.
    /// </summary>
    [System.Serializable]
    public class MultitomRaxTableControlMapping
    {
        [Header("Table"), SerializeField]
        private MultitomRax_ManualSettings.MultitomRax_ManualSettings_Table _tableHeightPos;
        [SerializeField]
        private MultitomRax_ManualSettings.MultitomRax_ManualSettings_Table _tableHeightNeg;

        #region Table properties
        internal MultitomRax_ManualSettings.MultitomRax_ManualSettings_Table TableHeightPos => _tableHeightPos;
        internal MultitomRax_ManualSettings.MultitomRax_ManualSettings_Table TableHeightNeg => _tableHeightNeg;
        #endregion

    }
}
