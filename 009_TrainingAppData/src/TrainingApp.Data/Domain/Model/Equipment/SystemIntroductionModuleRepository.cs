/*
 * Builds system introduction modules for the current product from a hotspots.json file under the
 * product's resolved path. The constructor subscribes to the product provider and applies its
 * current value, and each product change raises ModulesChanged so consumers can call GetAll again.
 * GetAll maps every section in the file to a module with a title, a description, a thumbnail and
 * screens. Each screen gets its image and one combined sequence of info, back and navigation
 * hotspots. A missing required field throws IncompleteDataException, labelled with the section key
 * or with the item's index.
 */
namespace Zallabex.TrainingApp.Data.Equipment
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Zallabex.TrainingApp.Domain;
    using Zallabex.TrainingApp.Domain.Equipment;
    using JetBrains.Annotations;
    using UniRx;
    using UnityEngine;
    using Unit = UniRx.Unit;

    public sealed class SystemIntroductionModuleRepository : ISystemIntroductionModuleRepository
    {
        [NotNull]
        private readonly IDataLoader _loader;

        [NotNull]
        private readonly IEntityPathResolver<InstallableProduct> _pathResolver;

        /// <summary>
        /// Null until a product is supplied or after it changes to null; while it is null, GetAll
        /// returns an empty stream without loading anything.
        /// </summary>
        [CanBeNull]
        private InstallableProduct _product;

        public SystemIntroductionModuleRepository([NotNull] IDataLoader loader, [NotNull] ICurrentEntityProvider<InstallableProduct> productProvider, [NotNull] IEntityPathResolver<InstallableProduct> pathResolver)
        {
            if (productProvider == null)
            {
                throw new ArgumentNullException("productProvider");
            }

            _loader = loader ?? throw new ArgumentNullException("loader");
            _pathResolver = pathResolver ?? throw new ArgumentNullException("pathResolver");

            // The handler is attached first and the current product is applied directly
            // afterwards. That first call notifies nobody, because no handler can be attached to
            // ModulesChanged yet inside the constructor.
            productProvider.Changed += ChangeProduct;
            ChangeProduct(productProvider.Current);
        }

        /// <summary>
        /// Carries no data; handlers read the new modules by calling GetAll again.
        /// </summary>
        public event Action ModulesChanged;

        public IObservable<SystemIntroductionModule> GetAll()
        {
            if (_product == null)
            {
                return Observable.Empty<SystemIntroductionModule>();
            }

            // A null resolved path falls back to "", which gives "/hotspots.json". A path of
            // "products/a" gives "products/a/hotspots.json".
            string basePath = _pathResolver.ResolveRelativePath(_product) ?? "";

            // The indexed Select overload numbers the sections from 0, so a section without a key
            // can still be reported by its position.
            return _loader.LoadDataArray<HotspotSectionData>(basePath + "/hotspots.json")
                             .Select((section, index) =>
                             {
                                 // The key is checked first because every later error for this
                                 // section is labelled with it.
                                 string key = section.Key ?? throw new IncompleteDataException(index, nameof(section.Key));
                                 // A null at any step of the ?. chain ends in the throw, which
                                 // names the missing field.
                                 var title = section.Title?.ConvertToTranslationData()?.ToTranslation() ?? throw new IncompleteDataException(section.Key, nameof(section.Title));
                                 var description = section.Description?.ConvertToTranslationData()?.ToTranslation() ?? throw new IncompleteDataException(section.Key, nameof(section.Description));
                                 // The thumbnail name is not checked; string concatenation turns a
                                 // null name into "", giving basePath + "/".
                                 var thumbnail = _loader.LoadTexture(basePath + "/" + section.Thumbnail);
                                 // The screens come back as a lazy LINQ query. Per-screen key
                                 // checks and image loads run only when the module enumerates
                                 // them, not when this lambda runs.
                                 var screens = LoadScreens(basePath, section);

                                 return new SystemIntroductionModule(key, title, description, thumbnail, screens);
                             });
        }

        /// <summary>
        /// Builds a back hotspot from its position and target key. The index is the hotspot's
        /// position within its own array and labels the error when TargetKey is missing.
        /// </summary>
        [NotNull]
        private static SystemIntroductionBackHotspot LoadBackHotspot([NotNull] BackHotspotData hotspot, int index)
        {
            var position = LoadPosition(hotspot);
            var target = hotspot.TargetKey ?? throw new IncompleteDataException(index, nameof(hotspot.TargetKey));

            return new SystemIntroductionBackHotspot(position, target);
        }

        [ItemNotNull, NotNull]
        private static IEnumerable<SystemIntroductionHotspotBase> LoadBackHotspots([CanBeNull, ItemNotNull] IEnumerable<BackHotspotData> hotspots)
        {
            // A null array becomes an empty one, so screens without back hotspots contribute
            // nothing. The method group fits Select's (item, index) overload.
            return hotspots?.Select<BackHotspotData, SystemIntroductionHotspotBase>(LoadBackHotspot) ?? new SystemIntroductionHotspotBase[0];
        }

        [NotNull]
        private static SystemIntroductionInfoHotspot LoadInfoHotspot([NotNull] InfoHotspotData hotspot, int index)
        {
            var position = LoadPosition(hotspot);
            // Info hotspots require both a title and a text; the title is checked first, so it is
            // reported when both are missing.
            var title = hotspot.Title?.ConvertToTranslationData()?.ToTranslation() ?? throw new IncompleteDataException(index, nameof(hotspot.Title));
            var text = hotspot.Text?.ConvertToTranslationData()?.ToTranslation() ?? throw new IncompleteDataException(index, nameof(hotspot.Text));

            return new SystemIntroductionInfoHotspot(position, title, text);
        }

        [ItemNotNull, NotNull]
        private static IEnumerable<SystemIntroductionHotspotBase> LoadInfoHotspots([CanBeNull, ItemNotNull] IEnumerable<InfoHotspotData> hotspots)
        {
            // Same null-to-empty rule as the back hotspots; the items are upcast to the common
            // base type so the three groups can be concatenated.
            return hotspots?.Select<InfoHotspotData, SystemIntroductionHotspotBase>(LoadInfoHotspot) ?? new SystemIntroductionHotspotBase[0];
        }

        [NotNull]
        private static SystemIntroductionNavigationHotspot LoadNavigationHotspot([NotNull] ForwardHotspotData hotspot, int index)
        {
            var position = LoadPosition(hotspot);
            var title = hotspot.Title?.ConvertToTranslationData()?.ToTranslation() ?? throw new IncompleteDataException(index, nameof(hotspot.Title));
            var text = hotspot.Text?.ConvertToTranslationData()?.ToTranslation() ?? throw new IncompleteDataException(index, nameof(hotspot.Text));
            // Navigation hotspots need a title, a text and a target key. The checks run in that
            // order, so only the first missing field is reported.
            var target = hotspot.TargetKey ?? throw new IncompleteDataException(index, nameof(hotspot.TargetKey));

            return new SystemIntroductionNavigationHotspot(position, title, text, target);
        }

        [ItemNotNull, NotNull]
        private static IEnumerable<SystemIntroductionHotspotBase> LoadNavigationHotspots([CanBeNull, ItemNotNull] IEnumerable<ForwardHotspotData> hotspots)
        {
            // A null SwitchToScreens array yields no navigation hotspots.
            return hotspots?.Select<ForwardHotspotData, SystemIntroductionHotspotBase>(LoadNavigationHotspot) ?? new SystemIntroductionHotspotBase[0];
        }

        /// <summary>
        /// Copies X and Y straight into a Vector2, with no scaling or conversion.
        /// </summary>
        private static Vector2 LoadPosition([NotNull] HotspotDataBase hotspot)
        {
            return new Vector2(hotspot.X, hotspot.Y);
        }

        /// <summary>
        /// Handler for the provider's Changed event; it stores the product even when null, then
        /// notifies listeners.
        /// </summary>
        private void ChangeProduct([CanBeNull] InstallableProduct product)
        {
            _product = product;
            ModulesChanged?.Invoke();
        }

        [ItemNotNull, NotNull]
        private IEnumerable<SystemIntroductionHotspotBase> LoadHotspots([NotNull] ScreenData screen)
        {
            // The result order is info hotspots, then back hotspots, then navigation hotspots,
            // each group in its array order. Error indices restart at 0 in each group.
            var hotspots = Enumerable.Concat(
                LoadInfoHotspots(screen.Informations),
                LoadBackHotspots(screen.BackToScreens));

            return Enumerable.Concat(hotspots, LoadNavigationHotspots(screen.SwitchToScreens));
        }

        [ItemNotNull, NotNull]
        private IEnumerable<SystemIntroductionScreen> LoadScreens([NotNull] string basePath, [NotNull] HotspotSectionData section)
        {
            // A missing Screens array throws at once, labelled with the section key, while the
            // per-screen checks wait until enumeration.
            return LoadScreens(basePath, section.Screens ?? throw new IncompleteDataException(section.Key, nameof(section.Screens)));
        }

        [ItemNotNull, NotNull]
        private IEnumerable<SystemIntroductionScreen> LoadScreens([NotNull] string basePath, [ItemNotNull, NotNull] IEnumerable<ScreenData> screens)
        {
            return screens.Select((screen, index) =>
            {
                // The index is the screen's position within the section's array and identifies a
                // screen that has no key.
                string key = screen.Key ?? throw new IncompleteDataException(index, nameof(screen.Key));
                // The image path is built the same way as the thumbnail path: basePath, a slash,
                // then the file name.
                var image = _loader.LoadTexture(basePath + "/" + screen.Image);
                var hotspots = LoadHotspots(screen);

                return new SystemIntroductionScreen(key, image, hotspots);
            });
        }
    }
}
