/*
 * Keeps at most one running download per entity key. Install starts a download, multicasts its
 * progress, and stores it by key until it ends. A repeated Install for that key returns the
 * running download instead of starting another. Cancelling or disposing completes the observers
 * and disconnects the downloads.
 */
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

namespace Zallabex.TrainingApp.Domain
{
	public sealed class EntityInstallationService<T> : IDisposable, IEntityInstallationService where T : IInstallableEntity
	{
		[NotNull]
		private readonly IRepository<T> _entityService;
		[NotNull]
		private readonly IRemoteLoaderRelativePathProcessor _relativePathProcessor;
		[NotNull]
		private readonly IEntityDownloadService<T> _downloadService;
		/// <summary>
		/// An entry lives from StartDownload until its download terminates, is cancelled, or the
		/// service is disposed.
		/// </summary>
		private readonly IDictionary<string, Download> _downloads = new Dictionary<string, Download>();

		public EntityInstallationService([NotNull] IRepository<T> entityService, [NotNull] IEntityDownloadService<T> downloadService,
			IRemoteLoaderRelativePathProcessor relativePathProcessor)
		{
			_entityService = entityService ?? throw new ArgumentNullException(nameof(entityService));
			_downloadService = downloadService ?? throw new ArgumentNullException(nameof(downloadService));
			_relativePathProcessor = relativePathProcessor;
		}

		public void CancelInstallation(IInstallableEntity entity)
		{
			if (!_downloads.TryGetValue(entity.Key, out Download download))
			{
				return;
			}
			download.Dispose();
			_downloads.Remove(entity.Key);
		}

		public void Dispose()
		{
			foreach (Download download in _downloads.Values)
			{
				download.Dispose();
			}
			_downloads.Clear();
		}

		/// <summary>
		/// Casts the entity to T, so an entity of another type throws InvalidCastException.
		/// Subscribers to a running download see only the progress emitted after they subscribe.
		/// </summary>
		public IObservable<CurrentDownloadProgress> Install(IInstallableEntity entity)
		{
			if (!_downloads.TryGetValue(entity.Key, out Download download))
			{
				return StartDownload((T)entity);
			}
			IObservable<CurrentDownloadProgress> observable = download;
			return observable;
		}

		public bool IsInstalling(IInstallableEntity entity) => _downloads.ContainsKey(entity.Key);

		[NotNull]
		private IObservable<CurrentDownloadProgress> StartDownload([NotNull] string entityKey, [NotNull] Version version)
		{
			if (_relativePathProcessor != null)
			{
				_relativePathProcessor.EnablePathProcessing = false;
			}
			return _entityService.GetAll()
				.Where(entity => String.Equals(entity.Key, entityKey, StringComparison.OrdinalIgnoreCase))
				.Where(entity => entity.AvailableVersion == version)
				.Single()
				.SelectMany(StartDownload);
		}

		[NotNull]
		private IObservable<CurrentDownloadProgress> StartDownload([NotNull] T entity)
		{
			string entityKey = entity.Key;
			// DoOnTerminate removes the entry on completion or error, so a later Install starts a
			// fresh download.
			Download download = new Download(_downloadService.Download(entity).DoOnTerminate(() => _downloads.Remove(entityKey)));
			_downloads.Add(entityKey, download);
			return download;
		}

		private sealed class Download : IDisposable, IObservable<CurrentDownloadProgress>
		{
			[NotNull]
			private readonly IDisposable _connection;
			[NotNull]
			private readonly IConnectableObservable<CurrentDownloadProgress> _published;
			[NotNull]
			private readonly Subject<CurrentDownloadProgress> _subject = new Subject<CurrentDownloadProgress>();

			internal Download([NotNull] IObservable<CurrentDownloadProgress> download)
			{
				if (download == null) throw new ArgumentNullException(nameof(download));

				// Connect subscribes immediately, so the download runs even with no subscribers.
				// Dispose completes the subject before cutting the source, so current subscribers
				// see completion.
				_published = download.Multicast(_subject);
				_connection = _published.Connect();
			}

			public void Dispose()
			{
				_subject.OnCompleted();
				_subject.Dispose();
				_connection.Dispose();
			}

			public IDisposable Subscribe(IObserver<CurrentDownloadProgress> observer) => _published.Subscribe(observer);
		}
	}
}
