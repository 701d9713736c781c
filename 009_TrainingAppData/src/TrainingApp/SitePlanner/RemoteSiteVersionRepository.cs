/*
 * Serves the asset versions of a site as an observable. GetAll loads nothing remotely. It picks
 * the asset with the highest content version from the site's already-parsed asset list, emits it
 * and completes. The constructor validates both arguments and keeps the loader and the app version
 * in encoded text form.
 */
using System;
using System.Globalization;
using System.Linq;
using JetBrains.Annotations;
using UniRx;

namespace Zallabex.TrainingApp.Data.SitePlanner
{
    public sealed class RemoteSiteVersionRepository : Domain.ISubRepository<SiteData, SiteAssetData>
    {
        [NotNull] private readonly string _appVersion;
        [NotNull] private readonly IDataLoader _loader;

        public RemoteSiteVersionRepository([NotNull] IDataLoader loader, [NotNull] Version appVersion)
        {
            if (appVersion == null) throw new ArgumentNullException(nameof(appVersion));

            _loader = loader ?? throw new ArgumentNullException(nameof(loader));
            // The version is turned into a number through EncodedVersion and kept as its
            // invariant-culture string.
            _appVersion = EncodedVersion
                .Encode(appVersion)
                .ToString(CultureInfo.InvariantCulture);
        }

        public IObservable<SiteAssetData> GetAll(SiteData key) =>
            Observable.Create<SiteAssetData>(observer =>
            {
                // Runs synchronously on every subscription and orders by the IVersionData
                // ContentVersion. An empty Assets list makes FirstOrDefault emit a single null.
                observer.OnNext(key.Assets.OrderByDescending(p => ((Domain.IVersionData) p).ContentVersion).FirstOrDefault());
                observer.OnCompleted();
                return Disposable.Empty;
            });
    }
}
