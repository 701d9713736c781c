/*
 * Holds the movement assignments for a biplane rig's left stick, right stick and table area, each
 * entry a BiplaneManualMovementSetting. The same object can be filled by Unity serialization or by
 * Newtonsoft.Json, and both store each entry under its camel-case name without the leading
 * underscore. BiplaneController reads every getter while turning stick positions and button
 * presses into speed factors. The class has no logic, and nothing in it writes the fields after
 * loading.
 */
using JetBrains.Annotations;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Serialization;

namespace Zallabex.TrainingApp.Content.Biplanar.Simulation.Controller
{
    /// <summary>
    /// MemberSerialization.OptIn makes Json.NET read and write only the fields marked JsonProperty,
    /// so a new field without that attribute stays out of JSON even though Unity still serializes
    /// it through SerializeField.
    /// </summary>
    [System.Serializable]
    [JsonObject(MemberSerialization.OptIn)]
    public sealed class BiplaneControlMapping
    {
        /// <summary>
        /// FormerlySerializedAs and the JsonProperty key both carry the name "leftDown", so the
        /// underscore rename keeps values already saved in scenes, prefabs or JSON. Changing either
        /// string would stop existing data from loading into this field. Header only groups fields
        /// in the Inspector.
        /// </summary>
        [SerializeField, Header("Left Stick"), FormerlySerializedAs("leftDown")] [JsonProperty("leftDown")]
        private BiplaneManualMovementSetting _leftDown;

        /// <summary>
        /// Joined entries are read while the arcs are joined, Pressed entries while this stick's
        /// own toggle is on, and JoinedPressed entries when both hold. X and Y entries receive the
        /// stick's axis value, while Up and Down entries receive a fixed factor of 1 from the
        /// buttons.
        /// </summary>
        [SerializeField, FormerlySerializedAs("leftJoinedPressedX")] [JsonProperty("leftJoinedPressedX")]
        private BiplaneManualMovementSetting _leftJoinedPressedX;

        [SerializeField, FormerlySerializedAs("leftJoinedPressedY")] [JsonProperty("leftJoinedPressedY")]
        private BiplaneManualMovementSetting _leftJoinedPressedY;

        [SerializeField, FormerlySerializedAs("leftJoinedX")] [JsonProperty("leftJoinedX")]
        private BiplaneManualMovementSetting _leftJoinedX;

        [SerializeField, FormerlySerializedAs("leftJoinedY")] [JsonProperty("leftJoinedY")]
        private BiplaneManualMovementSetting _leftJoinedY;

        [SerializeField, FormerlySerializedAs("leftPressedX")] [JsonProperty("leftPressedX")]
        private BiplaneManualMovementSetting _leftPressedX;

        [SerializeField, FormerlySerializedAs("leftPressedY")] [JsonProperty("leftPressedY")]
        private BiplaneManualMovementSetting _leftPressedY;

        [SerializeField, FormerlySerializedAs("leftUp")] [JsonProperty("leftUp")]
        private BiplaneManualMovementSetting _leftUp;

        [SerializeField, FormerlySerializedAs("leftX")] [JsonProperty("leftX")]
        private BiplaneManualMovementSetting _leftX;

        [SerializeField, FormerlySerializedAs("leftY")] [JsonProperty("leftY")]
        private BiplaneManualMovementSetting _leftY;

        /// <summary>
        /// The right-stick group mirrors the left one entry for entry, giving each stick the same
        /// ten combinations.
        /// </summary>
        [SerializeField, Header("Right Stick"), FormerlySerializedAs("rightDown")] [JsonProperty("rightDown")]
        private BiplaneManualMovementSetting _rightDown;

        [SerializeField, FormerlySerializedAs("rightJoinedPressedX")] [JsonProperty("rightJoinedPressedX")]
        private BiplaneManualMovementSetting _rightJoinedPressedX;

        [SerializeField, FormerlySerializedAs("rightJoinedPressedY")] [JsonProperty("rightJoinedPressedY")]
        private BiplaneManualMovementSetting _rightJoinedPressedY;

        [SerializeField, FormerlySerializedAs("rightJoinedX")] [JsonProperty("rightJoinedX")]
        private BiplaneManualMovementSetting _rightJoinedX;

        [SerializeField, FormerlySerializedAs("rightJoinedY")] [JsonProperty("rightJoinedY")]
        private BiplaneManualMovementSetting _rightJoinedY;

        [SerializeField, FormerlySerializedAs("rightPressedX")] [JsonProperty("rightPressedX")]
        private BiplaneManualMovementSetting _rightPressedX;

        [SerializeField, FormerlySerializedAs("rightPressedY")] [JsonProperty("rightPressedY")]
        private BiplaneManualMovementSetting _rightPressedY;

        [SerializeField, FormerlySerializedAs("rightUp")] [JsonProperty("rightUp")]
        private BiplaneManualMovementSetting _rightUp;

        [SerializeField, FormerlySerializedAs("rightX")] [JsonProperty("rightX")]
        private BiplaneManualMovementSetting _rightX;

        [SerializeField, FormerlySerializedAs("rightY")] [JsonProperty("rightY")]
        private BiplaneManualMovementSetting _rightY;

        /// <summary>
        /// The table area has only four entries with no joined or pressed variants, and the
        /// controller reads them whatever state the toggles are in.
        /// </summary>
        [SerializeField, Header("Table Area"), FormerlySerializedAs("tableDown")] [JsonProperty("tableDown")]
        private BiplaneManualMovementSetting _tableDown;

        [SerializeField, FormerlySerializedAs("tableUp")] [JsonProperty("tableUp")]
        private BiplaneManualMovementSetting _tableUp;

        [SerializeField, FormerlySerializedAs("tableX")] [JsonProperty("tableX")]
        private BiplaneManualMovementSetting _tableX;

        [SerializeField, FormerlySerializedAs("tableY")] [JsonProperty("tableY")]
        private BiplaneManualMovementSetting _tableY;

        /// <summary>
        /// These getters are read-only views. NotNull is a JetBrains annotation with no runtime
        /// check, and callers pass the result straight to PerformManualMovement, which reads
        /// Inverted and Movement from it.
        /// </summary>
        [NotNull]
        internal BiplaneManualMovementSetting LeftDown => _leftDown;

        [NotNull]
        internal BiplaneManualMovementSetting LeftJoinedPressedX => _leftJoinedPressedX;

        [NotNull]
        internal BiplaneManualMovementSetting LeftJoinedPressedY => _leftJoinedPressedY;

        [NotNull]
        internal BiplaneManualMovementSetting LeftJoinedX => _leftJoinedX;

        [NotNull]
        internal BiplaneManualMovementSetting LeftJoinedY => _leftJoinedY;

        [NotNull]
        internal BiplaneManualMovementSetting LeftPressedX => _leftPressedX;

        [NotNull]
        internal BiplaneManualMovementSetting LeftPressedY => _leftPressedY;

        [NotNull]
        internal BiplaneManualMovementSetting LeftUp => _leftUp;

        [NotNull]
        internal BiplaneManualMovementSetting LeftX => _leftX;

        [NotNull]
        internal BiplaneManualMovementSetting LeftY => _leftY;

        [NotNull]
        internal BiplaneManualMovementSetting RightDown => _rightDown;

        [NotNull]
        internal BiplaneManualMovementSetting RightJoinedPressedX => _rightJoinedPressedX;

        [NotNull]
        internal BiplaneManualMovementSetting RightJoinedPressedY => _rightJoinedPressedY;

        [NotNull]
        internal BiplaneManualMovementSetting RightJoinedX => _rightJoinedX;

        [NotNull]
        internal BiplaneManualMovementSetting RightJoinedY => _rightJoinedY;

        [NotNull]
        internal BiplaneManualMovementSetting RightPressedX => _rightPressedX;

        [NotNull]
        internal BiplaneManualMovementSetting RightPressedY => _rightPressedY;
        
        [NotNull]
        internal BiplaneManualMovementSetting RightUp => _rightUp;

        [NotNull]
        internal BiplaneManualMovementSetting RightX => _rightX;

        [NotNull]
        internal BiplaneManualMovementSetting RightY => _rightY;

        [NotNull]
        internal BiplaneManualMovementSetting TableDown => _tableDown;

        [NotNull]
        internal BiplaneManualMovementSetting TableUp => _tableUp;

        [NotNull]
        internal BiplaneManualMovementSetting TableX => _tableX;

        [NotNull]
        internal BiplaneManualMovementSetting TableY => _tableY;
    }
}
