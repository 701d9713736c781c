/*
 * Starts a program without the shell and emits its exit code once it exits; Defer starts a new
 * process on each subscription, not when StartProcess is called.
 */
using System;
using System.Diagnostics;
using UniRx;

namespace Zallabex.TrainingApp.Data
{
    public sealed class ProcessService : IProcessService
    {
        public IObservable<int> StartProcess(string fileName, string arguments) =>
            Observable.Defer(() =>
            {
                var process = Process.Start(new ProcessStartInfo(fileName, arguments) { UseShellExecute = false });
                return process.WaitForExitAsync().ToObservable().Select(_ => process.ExitCode);
            });
    }
}
