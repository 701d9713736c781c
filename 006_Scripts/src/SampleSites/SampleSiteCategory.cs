/*
 * Holds a single BusinessUnit, set once in the constructor and exposed read-only.
 */
using Zallabex.TrainingApp.Domain;

namespace Zallabex.TrainingApp
{
    public class SampleSiteCategory
    {
        public BusinessUnit CurrentBusinessUnit { get; }
        
        public SampleSiteCategory(BusinessUnit businessUnit)
        {
            CurrentBusinessUnit = businessUnit;
        }
    }
}
