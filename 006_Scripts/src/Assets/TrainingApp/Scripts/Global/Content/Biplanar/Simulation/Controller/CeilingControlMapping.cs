/*
 * Holds the ceiling rig's movement assignments for arm and table inputs, each a
 * CeilingManualMovementSetting. It loads through Unity serialization or Newtonsoft.Json, with only
 * the JsonProperty fields included. CeilingController reads it to decide which system factor each
 * stick axis or button drives.
 */
using JetBrains.Annotations;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Serialization;

namespace Zallabex.TrainingApp.Content.Biplanar.Simulation.Controller
{
    [System.Serializable]
    [JsonObject(MemberSerialization.OptIn)]
    public sealed class CeilingControlMapping
    {
        /// <summary>
        /// The stored names, not the field names, decide which saved entry fills each field. Data
        /// under "leftDown" loads into _armLaoRao, and data under "leftPressedX" loads into
        /// _armCranCaud. Renaming those strings would drop existing data.
        /// </summary>
        [SerializeField, Header("Left Stick"), FormerlySerializedAs("leftDown")] [JsonProperty("leftDown")]
        private CeilingManualMovementSetting _armLaoRao;

        [SerializeField, FormerlySerializedAs("leftPressedX")] [JsonProperty("leftPressedX")]
        private CeilingManualMovementSetting _armCranCaud;

        [SerializeField, FormerlySerializedAs("Swivel")] [JsonProperty("Swivel")]
        private CeilingManualMovementSetting _armSwivel;

        [SerializeField, FormerlySerializedAs("leftUp")] [JsonProperty("leftUp")]
        private CeilingManualMovementSetting _armDetector;

        [SerializeField, FormerlySerializedAs("leftX")] [JsonProperty("leftX")]
        private CeilingManualMovementSetting _armLongitudinal;

        /// <summary>
        /// The table entries use the same stored names as the biplane mapping's table group.
        /// </summary>
        [SerializeField, Header("Table Area"), FormerlySerializedAs("tableDown")] [JsonProperty("tableDown")]
        private CeilingManualMovementSetting _tableDown;

        [SerializeField, FormerlySerializedAs("tableUp")] [JsonProperty("tableUp")]
        private CeilingManualMovementSetting _tableUp;

        [SerializeField, FormerlySerializedAs("tableX")] [JsonProperty("tableX")]
        private CeilingManualMovementSetting _tableX;

        [SerializeField, FormerlySerializedAs("tableY")] [JsonProperty("tableY")]
        private CeilingManualMovementSetting _tableY;

        [NotNull] internal CeilingManualMovementSetting ArmLaoRao => _armLaoRao;
        [NotNull] internal CeilingManualMovementSetting ArmCranCaud => _armCranCaud;
        [NotNull] internal CeilingManualMovementSetting ArmDetector => _armDetector;
        [NotNull] internal CeilingManualMovementSetting ArmSwivel => _armSwivel;
        [NotNull] internal CeilingManualMovementSetting ArmLongitudinal => _armLongitudinal;
        [NotNull] internal CeilingManualMovementSetting TableDown => _tableDown;
        [NotNull] internal CeilingManualMovementSetting TableUp => _tableUp;
        [NotNull] internal CeilingManualMovementSetting TableX => _tableX;
        [NotNull] internal CeilingManualMovementSetting TableY => _tableY;
    }
}
