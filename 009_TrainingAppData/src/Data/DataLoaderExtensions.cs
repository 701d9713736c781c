using System;
using JetBrains.Annotations;
using Newtonsoft.Json;
using UniRx;
using UnityEngine;
using Zallabex.TrainingApp.Data;

namespace Zallabex.TrainingApp
{
    /// <summary>
    /// Typed loading over <see cref="IDataLoader"/>: JSON documents come as text, binaries (textures) as data.
    /// </summary>
    public static class DataLoaderExtensions
    {
        /// <summary>Loads a JSON array and passes on its elements one by one.</summary>
        [NotNull]
        public static IObservable<T> LoadDataArray<T>([NotNull] this IDataLoader loader, [NotNull] string relativePath,
            [CanBeNull] IProgress<float> progress = null) =>
            loader.LoadText(relativePath, progress).SelectMany(text => JsonConvert.DeserializeObject<T[]>(text) ?? new T[0]);

        /// <summary>Loads one JSON object.</summary>
        [NotNull]
        public static IObservable<T> LoadData<T>([NotNull] this IDataLoader loader, [NotNull] string relativePath,
            [CanBeNull] IProgress<float> progress = null) =>
            loader.LoadText(relativePath, progress).Select(JsonConvert.DeserializeObject<T>);

        [NotNull]
        public static IObservable<string> LoadText([NotNull] this IDataLoader loader, [NotNull] string relativePath) =>
            loader.LoadText(relativePath, null);

        [NotNull]
        public static IObservable<Texture2D> LoadTexture([NotNull] this IDataLoader loader, [NotNull] string relativePath,
            [CanBeNull] IProgress<float> progress = null) =>
            loader.LoadData(relativePath, progress).Select(data =>
            {
                var texture = new Texture2D(2, 2);
                texture.LoadImage(data);
                return texture;
            });
    }
}
