namespace Zallabex.TrainingApp
{
    /// <summary>
    /// The lowercase values are what currentTableType stores and what SetConfig compares against.
    /// The table names are looked up as object names, so they must match the scene exactly.
    /// </summary>
    public class ConfigurationConstants
    {
        /// <summary>
        /// Siemens text
        /// </summary>
        public const string SIEMENS = "siemens";
        /// <summary>
        /// Magnus text
        /// </summary>
        public const string MAGNUS = "magnus";

        /// <summary>
        /// Magnus Table Name
        /// </summary>
        public const string MagnusTable = "MagnusTable";

        /// <summary>
        /// Siemens Table Name
        /// </summary>
        public const string SiemensTable = "Table";

        /// <summary>
        /// Siemens Control Unit Name
        /// </summary>
        public const string SIEMENSCONTROLUNIT = "Siemens";

        /// <summary>
        /// Magnus Control Unit Name
        /// </summary>
        public const string MAGNUSCONTROLUNIT = "Magnus";
    }
}
