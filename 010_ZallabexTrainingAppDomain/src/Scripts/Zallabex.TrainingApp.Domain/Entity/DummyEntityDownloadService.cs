/*
 * Simulates a download that adds 0.001 progress per frame, from 0 up to 1. It completes after 1001
 * frames whatever the entity is.
 */
using System;
using UniRx;

namespace Zallabex.TrainingApp.Domain
{
	public sealed class DummyEntityDownloadService<T> : IEntityDownloadService<T> where T : IInstallableEntity
	{
		public IObservable<CurrentDownloadProgress> Download(T entity)
		{
			return Observable.EveryUpdate()
				.Select((time, index) => index / 1000.0f)
				.TakeWhile(progress => progress <= 1)
				.Select(t => new CurrentDownloadProgress(t, "Dummy progress..."));
		}
	}
}
