/*
 * Wraps an Addressables operation handle as a state. Enter starts the operation, the owner polls
 * Completed, and Exit hands the finished result to an optional callback. The static Create helper
 * lets callers omit the type argument, which is inferred from the operation delegate.
 */
using FrankenBit.Utilities;
using JetBrains.Annotations;
using System;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace Zallabex.TrainingApp
{
    internal static class AsyncOperationHandleState
    {
        [NotNull]
        internal static AsyncOperationHandleState<T> Create<T>([NotNull] Func<AsyncOperationHandle<T>> operation, [CanBeNull] Action<T> onCompleted = null)
        {
            if (operation == null)
            {
                throw new ArgumentNullException(nameof(operation));
            }

            return new AsyncOperationHandleState<T>(operation, onCompleted);
        }
    }

    internal sealed class AsyncOperationHandleState<T> : IState
    {
        [CanBeNull] private readonly Action<T> _onCompleted;
        [NotNull] private readonly Func<AsyncOperationHandle<T>> _operation;
        /// <summary>
        /// Holds the default handle until Enter runs, so Completed and Exit are only meaningful
        /// after Enter.
        /// </summary>
        private AsyncOperationHandle<T> _handle;

        internal AsyncOperationHandleState([NotNull] Func<AsyncOperationHandle<T>> operation, [CanBeNull] Action<T> onCompleted = null)
        {
            _operation = operation ?? throw new ArgumentNullException(nameof(operation));
            _onCompleted = onCompleted;
        }

        public bool Completed => _handle.IsDone;
        private T Result => _handle.Result;

        public void Enter()
        {
            _handle = _operation();
        }

        public void Exit()
        {
            // The callback receives the handle's Result; with no callback, Exit does nothing.
            _onCompleted?.Invoke(Result);
        }

        public void Update(float deltaTime)
        {
            
        }
    }
}
