/*
 * Turns typed values into the exporter's raw calls: objects go through Json.NET with default
 * settings to StoreText, and textures are PNG-encoded for StoreData; both return the exporter's
 * observable.
 */
using System;
using JetBrains.Annotations;
using Newtonsoft.Json;
using UniRx;
using UnityEngine;
using Zallabex.TrainingApp.Data;

namespace Zallabex.TrainingApp
{
    /// <summary>
    /// Typed storing over <see cref="IDataExporter"/>: objects as JSON text, textures as PNG data.
    /// </summary>
    public static class DataExporterExtensions
    {
        /// <summary>
        /// Null data serializes to the text null rather than failing.
        /// </summary>
        [NotNull]
        public static IObservable<Unit> Store<T>([NotNull] this IDataExporter exporter, [NotNull] string relativePath, T data,
            [CanBeNull] IProgress<float> progress = null) =>
            exporter.StoreText(relativePath, JsonConvert.SerializeObject(data), progress);

        [NotNull]
        public static IObservable<Unit> StoreTexture([NotNull] this IDataExporter exporter, [NotNull] string relativePath,
            [NotNull] Texture2D texture, [CanBeNull] IProgress<float> progress = null) =>
            exporter.StoreData(relativePath, texture.EncodeToPNG(), progress);
    }
}
