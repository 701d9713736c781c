/*
 * Turns a site's custom metadata object into a business unit.
 */
namespace Zallabex.TrainingApp.Data.SitePlanner
{
    using Newtonsoft.Json;

    public interface ISiteCustomMetaDataHandler
    {
        BusinessUnit ParseCustomMetaDataForSite(object customMetaDataJSON);
    }
}
