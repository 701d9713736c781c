/*
 * Picks and refreshes access-token providers from a fixed array according to the current site
 * type. Lookup returns the first ValTokenProvider when the site type equals CustomerArea, and the
 * first ValSamplesTokenProvider otherwise. It returns null when the array holds no provider of the
 * needed kind.
 */
using System;
using Zallabex.TrainingApp.Data.SitePlanner;
using JetBrains.Annotations;
using UniRx;

namespace Zallabex.TrainingApp.Data
{
    public  class ValTokens : IValTokens
    {
        [NotNull]
        private readonly ISiteType _siteType;

        [NotNull]
        private readonly IValTokenProvider[] _valTokenProviderList;

        public ValTokens([NotNull] ISiteType siteType, [NotNull] IValTokenProvider[] valTokenProviderList)
        {
            _valTokenProviderList = valTokenProviderList ?? throw new ArgumentNullException(nameof(valTokenProviderList));
            _siteType = siteType ?? throw new ArgumentNullException(nameof(siteType));
        }

        public IValTokenProvider GetValTokenProviderForCurrentSiteplannerType()
        {
            foreach (var valToken in _valTokenProviderList)
            {
                if(_siteType.GetSiteType().Equals(SitePlannerContext.CustomerArea) &&  valToken as ValTokenProvider !=null)
                {
                    return valToken;
                }else if(!_siteType.GetSiteType().Equals(SitePlannerContext.CustomerArea) && valToken as ValSamplesTokenProvider != null)
                {
                    return valToken;
                }
            }
            return null;
        }

        public void RequestValTokenForAllTokenTypes()
        {
            foreach (var valToken in _valTokenProviderList)
            {
                // Each provider with no token or an expired one gets a fire-and-forget request
                // whose result is not handled here.
                if(!valToken.IsTokenAvailable() || valToken.IsTokenExpired())
                valToken.RequestAccessToken().Subscribe();
            }
        }

        public void RequestValTokenForPublicToken()
        {
            foreach (var valToken in _valTokenProviderList)
            {
                if (valToken as ValSamplesTokenProvider != null)
                {
                    // Only the first ValSamplesTokenProvider that needs a token is refreshed, and
                    // the method returns right after starting that request. It does nothing if
                    // every such provider already holds an unexpired token.
                    if (!valToken.IsTokenAvailable() || valToken.IsTokenExpired())
                    {
                        valToken.RequestAccessToken().Subscribe();
                        return;
                    }
                }
            }
        }
    }
}
