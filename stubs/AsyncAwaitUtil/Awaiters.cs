// Stand-in for AsyncAwaitUtil (third-party Unity package; like the original, in the global namespace): `await` on
// Unity's yield instructions and async operations, and Awaiters.Seconds. The instruction is waited for by a coroutine
// on the main thread; the continuation runs there, in the player loop.
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;

public static class Awaiters
{
    public static WaitForSeconds Seconds(float seconds) => new WaitForSeconds(seconds);
}

public static class IEnumeratorAwaitExtensions
{
    public static SimpleCoroutineAwaiter GetAwaiter(this WaitForSeconds instruction) => new SimpleCoroutineAwaiter(instruction);

    public static SimpleCoroutineAwaiter GetAwaiter(this WaitForEndOfFrame instruction) => new SimpleCoroutineAwaiter(instruction);

    public static SimpleCoroutineAwaiter GetAwaiter(this AsyncOperation instruction) => new SimpleCoroutineAwaiter(instruction);

    public sealed class SimpleCoroutineAwaiter : INotifyCompletion
    {
        private static readonly Action s_Done = () => { };
        private Action _continuation;

        internal SimpleCoroutineAwaiter(object instruction)
        {
            if (instruction is AsyncOperation { isDone: true }) _continuation = s_Done;
            else MainThread.Run(() => MainThread.StartCoroutine(Wait(instruction)));
        }

        public bool IsCompleted => _continuation == s_Done;

        public void OnCompleted(Action continuation)
        {
            if (Interlocked.CompareExchange(ref _continuation, continuation, null) == s_Done) continuation();
        }

        public void GetResult()
        {
        }

        private IEnumerator Wait(object instruction)
        {
            yield return instruction;
            Interlocked.Exchange(ref _continuation, s_Done)?.Invoke();
        }
    }
}
