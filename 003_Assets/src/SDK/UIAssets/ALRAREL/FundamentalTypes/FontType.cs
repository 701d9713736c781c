/*
 * Lists the text types from super header down to links. Each header, title and body type has a
 * Unicode variant, and Body2 also has an underlined variant.
 */
namespace Zallabex.ALRAREL
{
    public enum FontType
    {
        SuperHeader,
        Header1,
        Header2,
        Title1,
        Title2,
        Body1,
        Body2,
        Link1,
        Link2,
        UniCodeSuperHeader,
        UniCodeHeader1,
        UniCodeHeader2,
        UniCodeTitle1,
        UniCodeTitle2,
        UniCodeBody1,
        UniCodeBody2,
        Body2Underline
    }
}
