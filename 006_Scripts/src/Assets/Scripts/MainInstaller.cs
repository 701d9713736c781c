/*
 * Holds the string constants and inspector-set fields of a partial Zenject installer, where the
 * internal constants can be reached from elsewhere in the assembly and the private ones stay
 * within the class.
 */
using Zallabex.Common.Configuration;
using Zallabex.TrainingApp.UI;
using Sirenix.OdinInspector;
using UnityEngine;
using Zenject;

namespace Zallabex.TrainingApp
{
    /// <summary>
    /// Installs all the necessary mandatory platform services and container mappings
    /// using <see cref="Zenject"/>.
    /// </summary>
    public sealed partial class MainInstaller : MonoInstaller
    {
        internal const string AssessmentID = "Assessment";
        internal const string EquipmentID = "Equipment";
        internal const string FallbackID = "Fallback";
        internal const string WorkflowID = "Workflow";
        internal const string SitePlannerID = "SitePlanner";
        /// <summary>
        /// nameof makes the value the text "SitePlannerPublicContent", so renaming this constant
        /// also changes its string.
        /// </summary>
        internal const string SitePlannerPublicContent = nameof(SitePlannerPublicContent);

        /// <summary>
        /// This is a relative path that steps one directory above whatever base it is resolved
        /// against.
        /// </summary>
        private const string LegalPagesPath = "../legal_pages.json";

        internal const string LocalID = "Local";
        internal const string CacheID = "Cache";
        private const string RemoteID = "Remote";
        private const string ValRemoteID = "ValRemote";
        private const string ValPublicContentRemoteID = "ValPublicContentRemote";

        private const string TranslationsPath = "translations.json";
        private const string PersistentDataKey = "(PersistentData)";
        private const string StreamingDataKey = "(StreamingAssets)";

        /// <summary>
        /// Odin's Required flags this field in the inspector when left empty, and AssetsOnly allows
        /// only project assets, not scene objects.
        /// </summary>
        [Required]
        [AssetsOnly]
        [Tooltip("The setup for the environment configuration.")]
        [SerializeField]
        private EnvironmentConfiguration _environmentConfiguration;

        [Required]
        [AssetsOnly]
        [SerializeField]
        private SelectableItemView _selectableItemTemplate;

        /// <summary>
        /// When left unset, Unity serializes this as false, so fallback product loading starts off.
        /// </summary>
        [Tooltip("Enable loading of fallback products.")]
        [SerializeField]
        private bool _fallbackProducts;
    }
}
