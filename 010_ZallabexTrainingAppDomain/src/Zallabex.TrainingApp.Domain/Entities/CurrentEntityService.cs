/*
 * Holds the selected entity and raises Changed only when a value that is not equal to the current
 * one is selected. Reselecting the same value does nothing.
 */
using JetBrains.Annotations;
using System;
using UnityEngine;

namespace Zallabex.TrainingApp.Domain
{
	public sealed class CurrentEntityService<T> : ICurrentEntityProvider<T>, IEntitySelector<T> where T : class
	{
		public event Action<T> Changed;

		public T Current { get; private set; }

		public void Select(T entity)
		{
			if (Equals(entity, Current)) return;

			Current = entity;
			Changed?.Invoke(entity);
		}
	}
}
