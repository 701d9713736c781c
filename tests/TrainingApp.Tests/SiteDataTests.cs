/*
 * Checks that VAL access tokens come from two providers and that ValTokens picks one by the
 * current site type. The customer provider reads a stored refresh token from a local folder, and
 * the samples provider fetches from a local Backend server. The constructor sets the site type to
 * sample sites and points the samples provider at the backend's "val/" path; Dispose stops the
 * backend.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Zallabex.TrainingApp.Data;
using Zallabex.TrainingApp.Data.SitePlanner;
using UnityEngine;
using Xunit;

namespace TrainingApp.Tests
{
    /// <summary>Sites against ContentServer's VAL side: its tokens.</summary>
    [Collection("Engine")]
    public sealed class SiteDataTests : IDisposable
    {
        private readonly Backend _backend = new Backend();
        private readonly SiteType _siteType = new SiteType();
        private readonly ValSamplesTokenProvider _samples;

        public SiteDataTests()
        {
            _siteType.SetSiteType(SitePlannerContext.SampleSites);
            _samples = new ValSamplesTokenProvider(new RemoteConnection(new Uri(_backend.Url, "val/")), _backend.State, "{}", "user@example.com");
        }

        public void Dispose() => _backend.Dispose();

        [Fact]
        public void ValTokensAreFetchedAndRefreshedWhenExpired()
        {
            var folder = Directory.CreateTempSubdirectory().FullName;
            var file = Path.Combine(folder, "val", "refreshToken");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            // The token's payload holds an exp claim 60 seconds in the past, so the customer
            // provider must first see its stored token as expired.
            var expired = Convert.ToBase64String(Encoding.UTF8.GetBytes($"{{\"exp\":{DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 60}}}"));
            File.WriteAllText(file, $"{{\"token\":\"e30.{expired}.\"}}");
            var customer = new ValTokenProvider(new LocalDataLoader(folder));
            var tokens = new ValTokens(_siteType, new IValTokenProvider[] { customer, _samples });

            tokens.RequestValTokenForAllTokenTypes();
            Assert.True(Engine.RunUntil(() => customer.IsTokenAvailable() && _samples.IsTokenAvailable(), 600));
            Assert.Equal((true, false), (customer.IsTokenExpired(), _samples.IsTokenExpired()));
            // Writing the samples provider's fresh access token into the file and requesting again
            // makes the customer token valid, with no engine frames run in between.
            File.WriteAllText(file, $"{{\"token\":\"{_samples.GetAccessToken()}\"}}");
            tokens.RequestValTokenForAllTokenTypes();

            Assert.False(customer.IsTokenExpired());
            Assert.Same(_samples, tokens.GetValTokenProviderForCurrentSiteplannerType());
            _siteType.SetSiteType(SitePlannerContext.CustomerArea);
            // Switching the site type to the customer area switches which provider is chosen.
            Assert.Same(customer, tokens.GetValTokenProviderForCurrentSiteplannerType());
            Assert.Equal(new[] { "harbor-clinic", "lakeside-hospital" },
                         Backend.Run(((IAssignedSites)new AssignedSitesService(_backend.Remote, "val/getAssignedSites")).GetAssigedSites()).Single());
        }
    }
}
