/*
 * Holds one FloorManualMovementSetting for each input slot of FloorController: the arm stick axes
 * in plain and toggled form, the arm up and down buttons, the table stick axes and the table up
 * and down buttons. Unity serializes every field, and because the class opts in, Newtonsoft.Json
 * reads only fields that carry a JsonProperty name. The JSON names and the FormerlySerializedAs
 * names keep the left and table keys, so existing scene data and JSON files still load into the
 * arm fields. FloorController reads the getters and chooses which setting to apply each frame.
 */
using System;
using JetBrains.Annotations;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Serialization;

namespace Zallabex.TrainingApp.Content.Biplanar.Simulation.Controller
{
    /// <summary>
    ///     Referenced by Unity Event in <see cref="FloorController" />
    /// </summary>
    [Serializable]
    [JsonObject(MemberSerialization.OptIn)]
    public sealed class FloorControlMapping
    {
        /// <summary>
        /// Applied at factor 1 while the arm down button is held and the up button is not.
        /// </summary>
        [FormerlySerializedAs("leftDown")]
        [JsonProperty("leftDown")]
        [UnityEngine.Header("Left Stick")]
        [UnityEngine.SerializeField]
        private FloorManualMovementSetting _armDown;

        /// <summary>
        /// Used for arm stick x while the arm toggle is on, and always for the right stick x.
        /// </summary>
        [FormerlySerializedAs("leftPressedX")]
        [JsonProperty("leftPressedX")]
        [UnityEngine.SerializeField]
        private FloorManualMovementSetting _armPressedX;

        /// <summary>
        /// Used for arm stick y while the arm toggle is on, and always for the right stick y.
        /// </summary>
        [FormerlySerializedAs("leftPressedY")]
        [JsonProperty("leftPressedY")]
        [UnityEngine.SerializeField]
        private FloorManualMovementSetting _armPressedY;

        /// <summary>
        /// Applied at factor 1 while the arm up button is held; wins if both arm buttons are
        /// pressed.
        /// </summary>
        [FormerlySerializedAs("leftUp")]
        [JsonProperty("leftUp")]
        [UnityEngine.SerializeField]
        private FloorManualMovementSetting _armUp;

        /// <summary>
        /// Arm stick x while the toggle is off.
        /// </summary>
        [FormerlySerializedAs("leftX")]
        [JsonProperty("leftX")]
        [UnityEngine.SerializeField]
        private FloorManualMovementSetting _armX;

        [FormerlySerializedAs("leftY")]
        [JsonProperty("leftY")]
        [UnityEngine.SerializeField]
        private FloorManualMovementSetting _armY;

        /// <summary>
        /// Applied at factor 1 while the table down button is held and the up button is not.
        /// </summary>
        [FormerlySerializedAs("tableDown")]
        [JsonProperty("tableDown")]
        [UnityEngine.Header("Table Area")]
        [UnityEngine.SerializeField]
        private FloorManualMovementSetting _tableDown;

        [FormerlySerializedAs("tableUp")]
        [JsonProperty("tableUp")]
        [UnityEngine.SerializeField]
        private FloorManualMovementSetting _tableUp;

        /// <summary>
        /// Driven by the table stick's x axis; TableY takes its y axis.
        /// </summary>
        [FormerlySerializedAs("tableX")]
        [JsonProperty("tableX")]
        [UnityEngine.SerializeField]
        private FloorManualMovementSetting _tableX;

        [FormerlySerializedAs("tableY")]
        [JsonProperty("tableY")]
        [UnityEngine.SerializeField]
        private FloorManualMovementSetting _tableY;

        internal FloorManualMovementSetting ArmDown { get { return _armDown; } }
        internal FloorManualMovementSetting ArmPressedX { get { return _armPressedX; } }
        internal FloorManualMovementSetting ArmPressedY { get { return _armPressedY; } }
        internal FloorManualMovementSetting ArmUp { get { return _armUp; } }
        internal FloorManualMovementSetting ArmX { get { return _armX; } }
        internal FloorManualMovementSetting ArmY { get { return _armY; } }
        internal FloorManualMovementSetting TableDown { get { return _tableDown; } }
        internal FloorManualMovementSetting TableUp { get { return _tableUp; } }
        internal FloorManualMovementSetting TableX { get { return _tableX; } }
        internal FloorManualMovementSetting TableY { get { return _tableY; } }
    }
}
