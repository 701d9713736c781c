using System;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Utilities;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;
using Zenject;
using Zalvalor.Base.SiteFileData;
using Zallabex.TrainingApp.UI;
using UnityEngine.Events;
using Zallabex.TrainingApp.Data;
using UnityEngine.SceneManagement;

// ReSharper disable once CheckNamespace
namespace Zallabex.TrainingApp
{
    /// <summary>
    /// A configuration service setup script.
    /// </summary>
    public class ConfigurationSetup : MonoBehaviour
    {
        /// <summary>
        /// Fired when any configuration is changed.
        /// </summary>
        [SerializeField]
        [Tooltip("Occurs when any configuration is changed.")]
        private UnityEvent _configurationChanged = new UnityEvent();

        /// <summary>
        /// The crrent devieconfiguration.
        /// </summary>
        [Inject]
        private CurrentDeviceConfiguration currentDeviceConfiguration;
        /// <summary>
        /// The current configurationservice.
        /// </summary>
        [Inject]
        private IConfigurationService _configurationService;
        [Inject]
        private IGameObjectWrapper _gameObject;
        /// <summary>
        /// The progress observer
        /// </summary>
        [CanBeNull]
        private IObserver<float> _progress;

        /// <summary>
        /// The progress service.
        /// </summary>
        [Inject]
        private IProgressReporterService progress;

        /// <summary>
        /// The configuration button.
        /// </summary>
        [SerializeField]
        private GameObject Configuration_Button;

        /// <summary>
        /// The configuration box
        /// </summary>
        [SerializeField]
        private GameObject Configuration_Box;
        /// <summary>
        /// The control unit siemens.
        /// </summary>
        [SerializeField]
        private GameObject Control_Unit_Siemens;
        /// <summary>
        /// The control unit magnus.
        /// </summary>
        [SerializeField]
        private GameObject Control_Unit_Magnus;
        /// <summary>
        /// The siemens table.
        /// </summary>
        private GameObject SiemensTable;
        /// <summary>
        /// The magnus table.
        /// </summary>
        private GameObject MagnusTable;
        /// <summary>
        /// The loader.
        /// </summary>
        [Inject]
        private IAddressableSceneLoader _loader;
        /// <summary>
        /// The current scene.
        /// </summary>
        private Scene currentScene;

        // Start is called before the first frame update
        /// <summary>
        /// Start of the method intializes the config service with initil table as siemens
        /// and keeps track fo the toggle events
        /// </summary>
        void Start()
        {
            // Every start puts the service on Siemens. The stored table type is applied afterwards
            // through LoadCurrentConfig.
            _configurationService.SetCurrentTableType(CurrentTableType.Siemens);
            _configurationService.ConfigChanged += toggleValueChanged;
        }

        /// <summary>
        /// Removing event handler for proper cleanup
        /// </summary>
        private void OnDestroy()
        {
            // This unsubscribes so the destroyed component is not called on later changes,
            // including after the scene reload that the handler itself starts.
            _configurationService.ConfigChanged -= toggleValueChanged;

        }

        /// <summary>
        /// The toggle valuechanged. Listens for table change events and reloads the site
        /// </summary>
        /// <param name="value">The value.</param>
        private void toggleValueChanged(bool value)
        {
            // False maps to Siemens and true to Magnus. The service and the stored device
            // configuration are both updated before the reload, so the reloaded scene can read the
            // choice back.
            if (value == false)
            {
                _configurationService.SetCurrentTableType(CurrentTableType.Siemens);
                currentDeviceConfiguration.currentTableType = ConfigurationConstants.SIEMENS;
            }
            else
            {
                _configurationService.SetCurrentTableType(CurrentTableType.Magnus);
                currentDeviceConfiguration.currentTableType = ConfigurationConstants.MAGNUS;
            }
            // The active scene is reloaded, this component with it, and progress is reported
            // through the observer.
            currentScene = SceneManager.GetActiveScene();
            _progress = progress.StartReporting();
            _loader.ReloadScene(currentScene, new ProgressObserver<float>(_progress));
        }

        /// <summary>
        /// Loads the current configuration
        /// </summary>
        public void LoadCurrentConfig()
        {
            // DefaultSetup runs first so both tables are looked up and the Siemens layout is
            // active even when no stored configuration applies.
            DefaultSetup();
            if (currentDeviceConfiguration != null)
            {
                // SetConfig reads tableType.Length, so it is only reached when tableType is set.
                if (currentDeviceConfiguration.tableType != null)
                {
                    SetConfig(currentDeviceConfiguration.currentTableType);
                }
            }
        }

        /// <summary>
        ///  Loads the defualt view to siemens table and control unit
        /// </summary>
        public void DefaultSetup()
        {
            // The tables are found by name on each call. EnableSiemensTable and EnableMagnusTable
            // need both to be found before they run.
            SiemensTable =  _gameObject.FindByName(ConfigurationConstants.SiemensTable);
            MagnusTable =  _gameObject.FindByName(ConfigurationConstants.MagnusTable);
            EnableSiemensTable();
            // The button stays hidden unless SetConfig sees more than one table type.
            Configuration_Button.SetActive(false);
        }

        /// <summary>
        /// Enables the first table as siemens.
        /// </summary>
        public void EnableSiemensTable()
        {
            _configurationService.SetCurrentTableType(CurrentTableType.Siemens);
            SiemensTable.SetActive(true);
            MagnusTable.SetActive(false);
            Control_Unit_Siemens.SetActive(true);
            Control_Unit_Magnus.SetActive(false);
        }

        /// <summary>
        /// Enables the second table as magnus.
        /// </summary>
        public void EnableMagnusTable()
        {
            _configurationService.SetCurrentTableType(CurrentTableType.Magnus);
            SiemensTable.SetActive(false);
            MagnusTable.SetActive(true);
            Control_Unit_Siemens.SetActive(false);
            Control_Unit_Magnus.SetActive(true);

        }
        /// <summary>
        /// Sets the current configuration to siemens or magnus.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        public void SetConfig([CanBeNull] [ItemCanBeNull] string configuration)
        {
            // The comparisons are exact and case-sensitive. Only the lowercase constants switch
            // tables; any other value, null included, keeps the current layout and is logged.
            if (configuration == ConfigurationConstants.MAGNUS)
            {
                EnableMagnusTable();
            }

            if (configuration == ConfigurationConstants.SIEMENS)
            {
                EnableSiemensTable();
            }

            // With more than one table type the configuration button is shown. Once shown, only
            // DefaultSetup hides it again.
            if (currentDeviceConfiguration.tableType.Length > 1)
            {
                Configuration_Button.SetActive(true);
            }


            if (configuration != ConfigurationConstants.MAGNUS && configuration != ConfigurationConstants.SIEMENS)
            {
                Debug.Log("Null or Invalid inputs");
            }
        }

        /// <summary>
        /// set currentconfiguration.
        /// </summary>
        /// <param name="_config">Current device configuration.</param>
        public void SetCurrentConfig(CurrentDeviceConfiguration _config)
        {
            // These setters replace the injected dependencies and must run before Start or
            // LoadCurrentConfig use them.
            currentDeviceConfiguration = _config;
        }

        /// <summary>
        /// Sets the current configurationservice.
        /// </summary>
        /// <param name="_configService">Configuration service.</param>
        public void SetCurrentConfigurationService(IConfigurationService _configService)
        {
            _configurationService = _configService;
        }

        /// <summary>
        /// set gameObjects - magnus, siemens and configurationbutton.
        /// </summary>
        /// <param name="gameobject1">Siemens control unit.</param>
        /// <param name="gameobject2">Magnus control unit.</param>
        /// <param name="gameobject3">Configuration button.</param>
        public void SetGameObjectsRequired(GameObject gameobject1, GameObject gameobject2, GameObject gameobject3)
        {
            Control_Unit_Siemens = gameobject1;
            Control_Unit_Magnus = gameobject2;
            Configuration_Button = gameobject3;
        }

        public void SetGameobjectWrapper(IGameObjectWrapper _gameObjectWrapper)
        {
            _gameObject = _gameObjectWrapper;
        }
    }
}
