/*
 * Stores three strings in Unity PlayerPrefs under fixed keys so they persist between sessions: a
 * device token, a last-active date and an endpoint ARN. Each getter returns an empty string if its
 * key was never written, so callers should treat empty as missing.
 */
using UnityEngine;

namespace Zallabex.TrainingApp.Utilities
{
    public class AWSSNSCacheData
    {
        public void AddDeviceTokenInCache(string DeviceToken)
        {
            // PlayerPrefs.Save is never called here, so writes reach disk only when Unity flushes
            // them itself, for example on a normal quit.
            PlayerPrefs.SetString("DeviceToken", DeviceToken);
        }

        public string GetDeviceTokenFromCache()
        {
            return PlayerPrefs.GetString("DeviceToken", string.Empty);
        }

        public void UpdateLastActiveDate(string LastActiveDate)
        {
            PlayerPrefs.SetString("LastActiveDate", LastActiveDate);
        }

        public string GetLastActiveDate()
        {
            return PlayerPrefs.GetString("LastActiveDate", string.Empty);
        }

        public void AddEndPointARN(string ARN)
        {
            PlayerPrefs.SetString("ARN", ARN);
        }

        public string GetEndPointARN()
        {
            return PlayerPrefs.GetString("ARN", string.Empty);
        }
    }
}
