/*
 * Picks the token provider for the current site planner type and requests tokens.
 */
namespace Zallabex.TrainingApp.Data
{
    public interface IValTokens
    {
        IValTokenProvider GetValTokenProviderForCurrentSiteplannerType();

        void RequestValTokenForAllTokenTypes();

        void RequestValTokenForPublicToken();
    }
}
