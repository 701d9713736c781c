/*
 * Holds one PhenoManualMovementSetting for each input slot of PhenoController, the same slots as
 * the Floor mapping plus one for swivel. Unity serializes every field, and because the class opts
 * in, Newtonsoft.Json reads only fields that carry a JsonProperty name. The FormerlySerializedAs
 * and JSON names keep the left, table and Swivel keys, so existing scene data and JSON files still
 * load into the arm fields. PhenoController chooses per frame which getter's setting to apply.
 */
using System;
using JetBrains.Annotations;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Serialization;

namespace Zallabex.TrainingApp.Content.Biplanar.Simulation.Controller
{
    /// <summary>
    ///     Referenced by Unity Event in <see cref="PhenoController" />
    /// </summary>
    [Serializable]
    [JsonObject(MemberSerialization.OptIn)]
    public sealed class PhenoControlMapping
    {
        /// <summary>
        /// Applied at factor 1 while the right-hand down button is held, and with TableDown when
        /// the link toggle is on.
        /// </summary>
        [FormerlySerializedAs("leftDown")]
        [JsonProperty("leftDown")]
        [UnityEngine.Header("Left Stick")]
        [UnityEngine.SerializeField]
        private PhenoManualMovementSetting _armDown;

        /// <summary>
        /// Used for arm stick x while the arm toggle is on, and always for the right stick x.
        /// </summary>
        [FormerlySerializedAs("leftPressedX")]
        [JsonProperty("leftPressedX")]
        [UnityEngine.SerializeField]
        private PhenoManualMovementSetting _armPressedX;

        /// <summary>
        /// Only the right stick y reads this; the left stick's toggled y uses Swivel instead.
        /// </summary>
        [FormerlySerializedAs("leftPressedY")]
        [JsonProperty("leftPressedY")]
        [UnityEngine.SerializeField]
        private PhenoManualMovementSetting _armPressedY;

        /// <summary>
        /// Applied to arm stick y while the arm toggle is on.
        /// </summary>
        [FormerlySerializedAs("Swivel")]
        [JsonProperty("Swivel")]
        [UnityEngine.SerializeField]
        private PhenoManualMovementSetting _armSwivel;

        /// <summary>
        /// Applied at factor 1 while the right-hand up button is held, and with TableUp when the
        /// link toggle is on.
        /// </summary>
        [FormerlySerializedAs("leftUp")]
        [JsonProperty("leftUp")]
        [UnityEngine.SerializeField]
        private PhenoManualMovementSetting _armUp;

        /// <summary>
        /// Arm stick x and y while the arm toggle is off.
        /// </summary>
        [FormerlySerializedAs("leftX")]
        [JsonProperty("leftX")]
        [UnityEngine.SerializeField]
        private PhenoManualMovementSetting _armX;

        [FormerlySerializedAs("leftY")]
        [JsonProperty("leftY")]
        [UnityEngine.SerializeField]
        private PhenoManualMovementSetting _armY;

        /// <summary>
        /// Table buttons apply these at factor 1, with up taking priority when both are held.
        /// </summary>
        [FormerlySerializedAs("tableDown")]
        [JsonProperty("tableDown")]
        [UnityEngine.Header("Table Area")]
        [UnityEngine.SerializeField]
        private PhenoManualMovementSetting _tableDown;

        [FormerlySerializedAs("tableUp")]
        [JsonProperty("tableUp")]
        [UnityEngine.SerializeField]
        private PhenoManualMovementSetting _tableUp;

        /// <summary>
        /// Driven by the table stick's x axis; TableY takes its y axis.
        /// </summary>
        [FormerlySerializedAs("tableX")]
        [JsonProperty("tableX")]
        [UnityEngine.SerializeField]
        private PhenoManualMovementSetting _tableX;

        [FormerlySerializedAs("tableY")]
        [JsonProperty("tableY")]
        [UnityEngine.SerializeField]
        private PhenoManualMovementSetting _tableY;

        internal PhenoManualMovementSetting ArmDown { get { return _armDown; } }
        internal PhenoManualMovementSetting ArmPressedX { get { return _armPressedX; } }
        internal PhenoManualMovementSetting ArmPressedY { get { return _armPressedY; } }
        internal PhenoManualMovementSetting Swivel { get { return _armSwivel; } }
        internal PhenoManualMovementSetting ArmUp { get { return _armUp; } }
        internal PhenoManualMovementSetting ArmX { get { return _armX; } }
        internal PhenoManualMovementSetting ArmY { get { return _armY; } }
        internal PhenoManualMovementSetting TableDown { get { return _tableDown; } }
        internal PhenoManualMovementSetting TableUp { get { return _tableUp; } }
        internal PhenoManualMovementSetting TableX { get { return _tableX; } }
        internal PhenoManualMovementSetting TableY { get { return _tableY; } }
    }
}
