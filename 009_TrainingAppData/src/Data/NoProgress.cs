using System;

namespace Zallabex.TrainingApp.Data
{
    /// <summary>
    /// A progress that nobody watches.
    /// </summary>
    public sealed class NoProgress : IProgress<float>
    {
        public static readonly IProgress<float> Instance = new NoProgress();

        private NoProgress()
        {
        }

        public void Report(float value)
        {
        }
    }
}
