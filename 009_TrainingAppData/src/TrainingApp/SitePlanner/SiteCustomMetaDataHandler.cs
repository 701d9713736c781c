/*
 * Reads the business unit of a site from its free-form custom metadata. Parsing happens only when
 * the current site type equals SitePlannerContext.SampleSites. In that case the object is
 * converted to a string and deserialized into CustomSiteCategory. Other site types, and any
 * failure while parsing, return the enum's default value.
 */
using System;
using JetBrains.Annotations;
using Newtonsoft.Json;
using UnityEngine;

namespace Zallabex.TrainingApp.Data.SitePlanner
{
    public class SiteCustomMetaDataHandler : ISiteCustomMetaDataHandler
    {
        [NotNull] private readonly ISiteType _siteType;
        public SiteCustomMetaDataHandler([NotNull] ISiteType siteType)
        {
            _siteType = siteType ?? throw new ArgumentNullException(nameof(siteType));
        }

        public BusinessUnit ParseCustomMetaDataForSite(object customMetaDataJSON)
        {
            BusinessUnit businessUnit = default;
            if (_siteType.GetSiteType().Equals(SitePlannerContext.SampleSites))
            {
                try
                {
                    // If deserialization yields null, the property access throws and lands in the
                    // catch, so the default is returned.
                    businessUnit = JsonConvert.DeserializeObject<CustomSiteCategory>(Convert.ToString(customMetaDataJSON))
                        .BusinessUnit;
                }
                catch (Exception e)
                {
                    // The exception is logged as a warning and swallowed, not rethrown.
                    Debug.LogWarning("Unable to deserialize custom meta data. " + e);
                }
            }

            return businessUnit;
        }
    }

    public class CustomSiteCategory
    {
        /// <summary>
        /// StringEnumConverter lets the JSON give the unit by its name text rather than a number.
        /// </summary>
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public BusinessUnit BusinessUnit { get; set; }
    }
}
