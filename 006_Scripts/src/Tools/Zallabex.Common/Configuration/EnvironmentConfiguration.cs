/*
 * Holds, as a ScriptableObject asset created from the editor menu, settings that other code reads:
 * the selected environment asset, five scene names, a local path, a fallback content path, three
 * relative remote paths, and references to further configuration assets such as sample sites,
 * notifications, translations, hotspot glyphs and cached data. Each serialized field is exposed
 * only through a get-only expression-bodied property, so callers can read values but cannot
 * replace them at runtime.
 */
using System.Collections.Generic;
using Zallabex.TrainingApp;
using Zallabex.Common.Localization;
using Zallabex.TrainingApp.Data.Workflows;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;
using Zallabex.TrainingApp.Data;

namespace Zallabex.Common.Configuration
{
    [CreateAssetMenu(menuName = "TrainingApp/Environment Configuration/Environment Configuration")]
    public class EnvironmentConfiguration : ScriptableObject
    {
        #region menu

        /// <summary>
        /// The Odin dropdown gets its choices by calling EnumerateEnvironments through its name
        /// string, so renaming that method breaks the dropdown without a compile error.
        /// </summary>
        [Space(2), Header("Environments")]
        [NotNull]
        [ValueDropdown("EnumerateEnvironments", IsUniqueList = true), SerializeField]
        private Environments _currentEnvironment;

        /// <summary>
        /// Static, because the dropdown calls it without an instance. It returns every Environments
        /// asset that AssetTools finds.
        /// </summary>
        [NotNull]
        private static IEnumerable<Environments> EnumerateEnvironments()
        {
            return AssetTools.EnumerateAssets<Environments>();
        }

        public Environments GetEnvironments => _currentEnvironment;

        #endregion

        #region scenes

        /// <summary>
        /// These initializers only give defaults to newly created assets. Existing assets keep
        /// their serialized values, so editing these literals does not change them.
        /// </summary>
        [Space(5), Header("Scenes"), Required]
        [SerializeField, Tooltip("The name of the main scene to be loaded during initialization.")]
        private string _mainScene = "Main";

        [Required, SerializeField, Tooltip("The name of the scene for product handling.")]
        private string _productScene = "Products";

        [Required, SerializeField, Tooltip("The name of the scene for workflow handling.")]
        private string _workflowsScene = "Workflows";

        [Required, SerializeField, Tooltip("The name of the scene for site planner handling.")]
        private string _sitePlannerScene = "SitePlanner";

        [Required, SerializeField, Tooltip("The name of the scene for technician training handling.")]
        private string _technicianTrainingScene = "TechnicianTraining";

        public string GetMainScene => _mainScene;

        public string GetProductScene => _productScene;

        public string GetWorkflowScene => _workflowsScene;

        public string GetSiteplannerScene => _sitePlannerScene;

        public string GetTechnicianTrainingScene => _technicianTrainingScene;


        #endregion

        #region paths

        /// <summary>
        /// The parenthesized prefixes are part of the stored string, and the getters below return
        /// them unchanged.
        /// </summary>
        [Space(5), Header("Paths"), Required, SerializeField]private string _localContentPath = "(PersistentData)/content";

        [Required, SerializeField] private string _fallbackContentPath = "(StreamingAssets)/content";

        /// <summary>
        /// These three values are relative and contain no host part. They are returned exactly as
        /// stored.
        /// </summary>
        [Required, SerializeField]private string _relativeRemoteFrontendVersionPath = "frontEnd_product_versions";
        
        [Required, SerializeField]private string _relativeRemoteAssignedSitesPath = "val/getAssignedSites";

        [Required, SerializeField]private string _relativeRemoteAWSCredentialsPath = "environmentKeys";

        public string GetLocalContentPath => _localContentPath;

        public string GetFallbackContentPath => _fallbackContentPath;

        public string GetRelativeRemoteFrontendVersionPath => _relativeRemoteFrontendVersionPath;
        
        public string GetRelativeRemoteAssignedSitesPath => _relativeRemoteAssignedSitesPath;

        public string GetRelativeAWSCredentialsPath => _relativeRemoteAWSCredentialsPath;

        #endregion

        #region configurations
        /// <summary>
        /// Required only drives Odin's inspector validation. If a reference is left unassigned, its
        /// getter below returns null.
        /// </summary>
        [Space(5), Header("Configurations"), Required, SerializeField]
        private SampleSitesConfiguration _sampleSitesConfiguration;
        
        [Required, SerializeField]
        private LoginResultNotifications _loginNotifications;

        [Required, SerializeField]
        private ResetPasswordResultNotifications _passwordResetNotifications;

        [Required, SerializeField]
        private Translations _translations;
        
        [Required]
        [SerializeField] private WorkflowHotspotGlyphRepository _glyphRepository;

        [Required]
        [SerializeField] private CachedData _cachedData;

        public SampleSitesConfiguration GetSampleSitesConfiguration => _sampleSitesConfiguration;
        public LoginResultNotifications GetLoginResultNotifications => _loginNotifications;

        public ResetPasswordResultNotifications GetResetPasswordResultNotifications => _passwordResetNotifications;

        public Translations GetTranslations => _translations;

        public WorkflowHotspotGlyphRepository GetWorkflowHotspotGlyphRepository => _glyphRepository;

        public CachedData GetCachedData => _cachedData;


        #endregion
    }
}
