/*
 * Platform choices for an asset: iOS, Android or Universal.
 */
namespace Zallabex.TrainingApp.Data
{
    public enum AssetPlatform
    {
        iOS,
        Android,
        Universal
    }
}
