/*
 * Enumerations used across the UI: background levels BASE0 to BASE4 with explicit values 0 to 4,
 * button and color kinds, motion durations, font colors and font types. Motion.GetDurationInSecs
 * turns a Durations value into seconds, and Fonts.GetFont turns a FontType into a font family and
 * size.
 */
namespace ALRAREL
{
    public enum BackgroundType
    {
        BASE0=0,
        BASE1=1,
        BASE2=2,
        BASE3=3,
        BASE4=4
    }

    public enum ButtonType
    {
        TEXTBUTTON,
        ICONBUTTON,
    }

    public enum ColorType
    {
        PRIMARY,
        SECONDARY,
        TERTIARY
    }

    public enum Durations
    {
        FAST,
        MEDIUM,
        SLOW
    }

    public enum FontColor
    {
        WHITE,
        HIGHLIGHT,
        PRIMARY,
        SECONDARY,
        DISABLED,
        DISABLED_WHITE
    }

    public enum FontType
    {
        SUPERHEADER,
        HEADER1,
        HEADER2,
        TITLE1,
        TITLE2,
        BODY1,
        BODY2,
    }
}
