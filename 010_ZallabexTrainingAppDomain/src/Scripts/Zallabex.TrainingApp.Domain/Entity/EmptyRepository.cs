/*
 * Repository that completes at once without yielding any item.
 */
using System;
using UniRx;

namespace Zallabex.TrainingApp.Domain
{
	public sealed class EmptyRepository<T> : IRepository<T>
	{
		public IObservable<T> GetAll() => Observable.Empty<T>();
	}
}
