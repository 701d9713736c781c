using JetBrains.Annotations;

namespace Zallabex.ALRAREL.StyleSettings
{
    /// <summary>
    /// Contravariant in the enum key, covariant in the settings type returned.
    /// </summary>
    internal interface ITypeDependentStylesSettings<in TType, out TSettings> where TType : System.Enum where TSettings : StyleSettingsBase
    {
        /// <summary> Retrieve settings of the specified type. </summary>
        [NotNull] TSettings GetSettings(TType type);
    }
}
