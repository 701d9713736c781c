/*
 * Decorates another loader: loaded text is parsed as JSON, and every property named StartAt,
 * EndAt, DisplayInterval or FadeInDuration with a numeric value is rewritten at any depth as a
 * TimeSpan string. Byte loads and path resolution pass through unchanged, and AppendPath wraps the
 * new inner loader, so the conversion applies there too. Values that are already strings are left
 * alone.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UniRx;

namespace Zallabex.TrainingApp.Data
{
    /// <summary>
    /// Loads JSON with its times given in seconds (video slices, instruction intervals) turned into time spans.
    /// </summary>
    public sealed class TimeConvertingDataLoader : IDataLoader
    {
        [NotNull] private static readonly string[] TimeFields = { "StartAt", "EndAt", "DisplayInterval", "FadeInDuration" };
        [NotNull] private readonly IDataLoader _loader;

        public TimeConvertingDataLoader([NotNull] IDataLoader loader)
        {
            _loader = loader ?? throw new ArgumentNullException(nameof(loader));
        }

        public string BasePath => _loader.BasePath;

        public IDataLoader AppendPath(string path) => new TimeConvertingDataLoader(_loader.AppendPath(path));

        public IObservable<byte[]> LoadData(string relativePath, IProgress<float> progress) => _loader.LoadData(relativePath, progress);

        public IObservable<string> LoadText(string relativePath, IProgress<float> progress) =>
            _loader.LoadText(relativePath, progress).Select(ConvertTimes);

        public string ResolvePath(string relativePath) => _loader.ResolvePath(relativePath);

        [NotNull]
        private static string ConvertTimes([NotNull] string json)
        {
            // The cast needs the text to be a JSON object or array; a bare value fails the cast.
            var document = (JContainer) JToken.Parse(json);
            foreach (var time in document.Descendants().OfType<JProperty>()
                                         .Where(p => TimeFields.Contains(p.Name) && p.Value.Type is JTokenType.Integer or JTokenType.Float)
                                         .ToArray())
            {
                // The invariant 'c' format turns 90.5 seconds into '00:01:30.5000000'.
                time.Value = TimeSpan.FromSeconds(time.Value.Value<double>()).ToString("c");
            }

            return document.ToString(Formatting.None);
        }
    }
}
