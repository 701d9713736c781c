/*
 * Runs a Unity AsyncOperation as a state: it starts the operation on Enter and reports completion
 * through Completed, while Update and Exit do nothing.
 */
using System;
using FrankenBit.Utilities;
using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.TrainingApp
{
    internal sealed class AsyncOperationState : IState
    {
        [NotNull] private readonly Func<AsyncOperation> _operationStart;
        [CanBeNull] private AsyncOperation _operation;
        
        internal AsyncOperationState([NotNull] Func<AsyncOperation> operationStart)
        {
            _operationStart = operationStart ?? throw new ArgumentNullException(nameof(operationStart));
        }

        /// <summary>
        /// False before Enter, since no operation exists yet, then mirrors isDone.
        /// </summary>
        public bool Completed => _operation?.isDone ?? false;

        public void Enter()
        {
            _operation = _operationStart();
        }

        public void Exit()
        {
        }

        public void Update(float deltaTime)
        {
        }
    }
}
