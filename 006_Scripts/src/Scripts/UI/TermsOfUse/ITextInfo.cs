/*
 * Kinds of text item: link text, link id and licence text.
 */
namespace Zallabex.TrainingApp.UI
{
    public enum TextInfoType
    {
        LinkText,
        LinkId,
        LicenseText
    }
}
