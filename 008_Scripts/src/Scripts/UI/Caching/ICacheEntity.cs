/*
 * Supplies the CachedData asset that a CacheContentHandler reads and writes.
 */
using Zallabex.TrainingApp.Data;

namespace Zallabex.TrainingApp.UI
{
    public interface ICacheEntity
    {
        CachedData GetCachedData();
    }
}
