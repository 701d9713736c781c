/*
 * Asset that maps each business unit to a display title, description and thumbnail, with a lookup
 * that returns the title for a unit.
 */
using UnityEngine;

namespace Zallabex.TrainingApp
{
	[CreateAssetMenu]
    public class SampleSitesCategoryMapping : ScriptableObject
    {
        [System.Serializable]
        public sealed class SampleSitesCategory
        {
            public BusinessUnit  SampleSitesBusinessUnit;
            public string           Title;
            public string           Description;
            public Texture          CategoryThumbnail;
        }
        
        public      SampleSitesCategory[]   Categories = new SampleSitesCategory[] {};

        public string GetCategoryTitle (BusinessUnit businessUnit)
        {
            // Scans in array order, so the first entry for a unit wins over later duplicates; an
            // empty array or a missing unit yields string.Empty, not null.
            foreach (SampleSitesCategory category in Categories)
            {
                if (category.SampleSitesBusinessUnit == businessUnit)
                {
                    return category.Title;
                }
            }

            return string.Empty;
        }
    }
}
