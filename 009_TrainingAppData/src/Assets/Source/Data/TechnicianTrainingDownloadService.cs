/*
 * Downloads an installer and a version file through a DownloadDriver into local storage, runs the
 * installer with msiexec, and deletes the downloaded files afterwards. Download and
 * DownloadVersion are cold observables, so each subscription starts a new load-and-store, with
 * progress split by weights 99 and 1 between loading and storing. Only Download reports progress,
 * under a translated label. Install looks for the installer under persistentDataPath/content/ plus
 * the configured path and records that location, so DeleteInstaller does nothing until Install has
 * been subscribed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Utilities;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;
using Zallabex.Common.Localization;

namespace Zallabex.TrainingApp.Data
{
    public sealed class TechnicianTrainingDownloadService : ITechnicianTrainingDownloadService
    {
        [NotNull] private readonly string _path;
        [NotNull] private DownloadDriver _driver;
        [NotNull] private readonly IProcessService _processService;
        /// <summary>
        /// Set only when Install runs, and null before that.
        /// </summary>
        private string _localMsiPath;
        [NotNull] private readonly string _versionPath;
        /// <summary>
        /// Name under which DownloadVersion stores the file; the constructor does not set it, so
        /// callers assign it before DownloadVersion runs.
        /// </summary>
        [NotNull] public String versionFileName;
        private readonly Translations _translations;

        public string VersionFileName
        {
            get => versionFileName;

            set => versionFileName = value;
        }

        public TechnicianTrainingDownloadService([NotNull] DownloadDriver driver, [NotNull] string path, [NotNull] string versionPath,
                                        [NotNull]IProcessService processService, [NotNull] Translations translations)
        {
            _processService =  processService ?? throw new ArgumentNullException("processService");
            _driver = driver ?? throw new ArgumentNullException("driver");
            _path = path ?? throw new ArgumentNullException("path");
            _versionPath = versionPath ?? throw new ArgumentNullException("versionPath");
            _translations = translations ?? throw new ArgumentNullException("translations");
        }

        public IObservable<bool> Install()
            => Observable.Create<bool>(Install);

        [NotNull]
        private IDisposable Install([NotNull] IObserver<bool> observer)
        {
            // Example: _path "tt/setup.msi" resolves to persistentDataPath/content/tt/setup.msi
            // with platform separators. currentPath drops the last segment of dataPath, so
            // "C:/Games/App/App_Data" becomes "C:\Games\App".
            _localMsiPath = Path.Combine(Application.persistentDataPath, "content/" + _path );
            _localMsiPath = _localMsiPath.Replace('/', Path.DirectorySeparatorChar);
            string currentPath = Application.dataPath.Substring(0,Application.dataPath.LastIndexOf('/'));
            currentPath = currentPath.Replace("/","\\");
            if (File.Exists(_localMsiPath))
            {
                // /i installs the package, INSTALLFOLDER is passed as a property, and /qb shows a
                // basic UI; both paths are quoted so spaces survive.
                string args = @"/i " + "\"" + _localMsiPath + "\"" + " INSTALLFOLDER="+"\"" + currentPath + "\"" +" /qb";  // MSI installing args

                // The observer only gets an error or completion, never a true or false value;
                // disposing the result disposes the process subscription.
                return _processService.StartProcess("msiexec.exe", args)
                                      .ObserveOnMainThread()
                                      .DoOnError( observer.OnError)
                                      .DoOnTerminate(observer.OnCompleted)
                                      .Subscribe();
            }
            // A missing file is reported at once, and there is nothing to dispose.
            observer.OnError(new FileNotFoundException("Installer file not found.", _localMsiPath));
            return Disposable.Empty;
        }

        public void DeleteInstaller()
        {
            if(string.IsNullOrEmpty(_localMsiPath))
                return;

            if (File.Exists(_localMsiPath))
            {
                File.Delete(_localMsiPath);
            }
        }

        public void DeleteVersionFile(String fileName)
        {
            // The version file is expected in the installer's folder: _path "tt/setup.msi" with
            // fileName "v.txt" gives content/tt/v.txt. A _path without '/' makes LastIndexOf
            // return -1, and Substring then throws.
            string _localVersionFilePath = Path.Combine(Application.persistentDataPath, "content/" + _path.Substring(0, _path.LastIndexOf("/"))  + "/" + fileName);
            if (File.Exists(_localVersionFilePath))
            {
                File.Delete(_localVersionFilePath);
            }
        }
        public IObservable<CurrentDownloadProgress> Download()
            => Observable.Create<CurrentDownloadProgress>(DownloadTechnicianTraining);

        [NotNull]
        private IDisposable DownloadTechnicianTraining([NotNull] IObserver<CurrentDownloadProgress> observer)
            => DownloadTechnicianTraining(new ProgressObserver<CurrentDownloadProgress>(observer))
              .DoOnError(observer.OnError)
              .DoOnTerminate(observer.OnCompleted)
              .Subscribe();

        [NotNull]
        private IObservable<Unit> DownloadTechnicianTraining([NotNull] IProgress<CurrentDownloadProgress> downloadProgress)
        {
            // Builds a driver for this download with appended paths and labelled progress, then
            // passes it to the overload below, whose parameter hides the field.
            return DownloadTechnicianTraining(_driver.AppendPaths(_path, "ttapp")
                .WithProgress(downloadProgress, _translations.GetText(new TranslationKey("techniciantraining/downloading"))));
        }

        [NotNull]
        private IObservable<Unit> DownloadTechnicianTraining([NotNull] DownloadDriver _driver)
        {
            // Loading fills the first slice and storing the second; storing starts only once
            // loading emits its data.
            IReadOnlyList<IProgress<float>> slices = _driver.BalancedSplit(99f, 1f);
            // The data is stored as "TechTraining.msi", whatever _path names.
            return _driver.LoadData(_path, slices[0])
                        .SelectMany(data => _driver.StoreData("TechTraining.msi",data, slices[1]));
        }

        public IObservable<Unit> DownloadVersion()
            => Observable.Create<Unit>(DownloadVersionFile);

        [NotNull]
        private IDisposable DownloadVersionFile([NotNull] IObserver<Unit> observer)
            => DownloadVersionFile()
              .DoOnError(observer.OnError)
              .DoOnTerminate(observer.OnCompleted)
              .Subscribe();

        [NotNull]
        private IObservable<Unit> DownloadVersionFile()
            => DownloadVersionFile(_driver.AppendPaths(_versionPath, "ttapp"));

        [NotNull]
        private IObservable<Unit> DownloadVersionFile([NotNull] DownloadDriver _driver)
        {
            IReadOnlyList<IProgress<float>> slices = _driver.BalancedSplit(99f, 1f);
            return _driver.LoadData(_versionPath, slices[0])
                        .SelectMany(data => _driver.StoreData(versionFileName, data, slices[1]));
        }
    }
}
