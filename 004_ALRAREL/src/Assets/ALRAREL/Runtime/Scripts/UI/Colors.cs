/*
 * Holds the shared palette as static colors in light and dark variants, plus seven opacity levels.
 * The colors are fixed, while the Opacity fields can change: when the scheme changes in a linear
 * color space project, UpdateOpacity rewrites them from the private original constants. Dark
 * schemes pass each value through gamma encoding, and light schemes through linear decoding
 * applied twice. Because each conversion starts from the constants, repeated switches do not
 * compound. In a gamma color space the Opacity fields keep their original values.
 */
using UnityEngine;

namespace ALRAREL
{
    public static class Colors
    {
        public static readonly Color Base0_Light = Color.white;
        public static readonly Color Base1_Light = new Color32(235, 235, 235, 255);
        public static readonly Color Base2_Light = new Color32(245, 245, 245, 255);
        public static readonly Color Base3_Light = new Color32(255, 255, 255, 255);
        public static readonly Color Base4_Light = new Color32(255, 255, 255, 255);

        /// <summary>
        /// The dark Base values step by 10 per channel, from 20 up to 60.
        /// </summary>
        public static readonly Color Base0_Dark = new Color32(20, 20, 20, 255);
        public static readonly Color Base1_Dark = new Color32(30, 30, 30, 255);
        public static readonly Color Base2_Dark = new Color32(40, 40, 40, 255);
        public static readonly Color Base3_Dark = new Color32(50, 50, 50, 255);
        public static readonly Color Base4_Dark = new Color32(60, 60, 60, 255);

        public static readonly Color White = Color.white;
        public static readonly Color UI0_Light = new Color32(0, 153, 153, 255);
        public static readonly Color UI1_Light = Color.black;
        public static readonly Color UI2_Light = new Color32(236, 102, 2, 255);
        public static readonly Color UI3_Light = new Color32(207, 75, 0, 255);
        public static readonly Color UI4_Light = new Color32(216, 88, 8, 255);
        public static readonly Color UI5_Light = new Color32(125, 125, 125, 255);
        public static readonly Color UI6_Light = new Color32(200, 200, 200, 255);
        public static readonly Color UI7_Light = new Color32(255, 255, 255, 255);

        public static readonly Color UI0_Dark = new Color32(0, 153, 153, 255);
        public static readonly Color UI1_Dark = Color.white;
        public static readonly Color UI2_Dark = new Color32(236, 102, 2, 255);
        public static readonly Color UI3_Dark = new Color32(207, 75, 0, 255);
        public static readonly Color UI4_Dark = new Color32(171, 70, 6, 255);
        public static readonly Color UI5_Dark = new Color32(125, 125, 125, 255);
        public static readonly Color UI6_Dark = new Color32(60, 60, 60, 255);
        public static readonly Color UI7_Dark = new Color32(0, 0, 0, 255);

        public static readonly Color Functional_Red = new Color32(231, 0, 29, 255);
        public static readonly Color Functional_Yellow = new Color32(255, 210, 0, 255);
        public static readonly Color Functional_Green = new Color32(0, 154, 56, 255);
        public static readonly Color Support1 = new Color32(50, 158, 188, 255);
        public static readonly Color Support2 = new Color32(139, 50, 188, 255);
        public static readonly Color Support3 = new Color32(50, 188, 77, 255);
        public static readonly Color Support4 = new Color32(50, 188, 167, 255);
        public static readonly Color Support5 = new Color32(50, 144, 188, 255);
        public static readonly Color Support6 = new Color32(180, 50, 155, 255);

        public static readonly Color Support1_Tint = new Color32(61, 195, 176, 255);
        public static readonly Color Support2_Tint = new Color32(221, 111, 255, 255);
        public static readonly Color Support3_Tint = new Color32(17, 217, 0, 255);
        public static readonly Color Support4_Tint = new Color32(241, 158, 106, 255);
        public static readonly Color Support5_Tint = new Color32(108, 174, 255, 255);
        public static readonly Color Support6_Tint = new Color32(240, 93, 143, 255);

        public static readonly Color Support1_Shade = new Color32(0, 79, 65, 255);
        public static readonly Color Support2_Shade = new Color32(76, 0, 211, 255);
        public static readonly Color Support3_Shade = new Color32(0, 98, 0, 255);
        public static readonly Color Support4_Shade = new Color32(105, 41, 0, 255);
        public static readonly Color Support5_Shade = new Color32(0, 61, 166, 255);
        public static readonly Color Support6_Shade = new Color32(127, 0, 52, 255);

        // opacity
        public static float Opacity1 = 1;
        public static float Opacity2 = 0.9f;
        public static float Opacity3 = 0.6f;
        public static float Opacity4 = 0.4f;
        public static float Opacity5 = 0.2f;
        public static float Opacity6 = 0.1f;
        public static float Opacity7 = 0.05f;

        /// <summary>
        /// Fixed sources for the Opacity fields, so every conversion starts from these and never
        /// from an already converted value.
        /// </summary>
        private const float _originalOpacity1 = 1;
        private const float _originalOpacity2 = 0.9f;
        private const float _originalOpacity3 = 0.6f;
        private const float _originalOpacity4 = 0.4f;
        private const float _originalOpacity5 = 0.2f;
        private const float _originalOpacity6 = 0.1f;
        private const float _originalOpacity7 = 0.05f;

        /// <summary>
        /// Last scheme applied; it lets UpdateOpacity skip repeated calls with the same scheme.
        /// </summary>
        private static SchemeType _scheme;

        public static void UpdateOpacity(SchemeType scheme)
        {
            // Gamma projects keep the original opacities, and a call with the scheme already
            // applied changes nothing.
            if (QualitySettings.activeColorSpace == ColorSpace.Gamma || _scheme == scheme)
            {
                return;
            }

            _scheme = scheme;

            Opacity1 = UpdateOpacity(_originalOpacity1, scheme);
            Opacity2 = UpdateOpacity(_originalOpacity2, scheme);
            Opacity3 = UpdateOpacity(_originalOpacity3, scheme);
            Opacity4 = UpdateOpacity(_originalOpacity4, scheme);
            Opacity5 = UpdateOpacity(_originalOpacity5, scheme);
            Opacity6 = UpdateOpacity(_originalOpacity6, scheme);
            Opacity7 = UpdateOpacity(_originalOpacity7, scheme);
        }

        private static float UpdateOpacity(float opacity, SchemeType scheme)
        {
            // Both ends stay fixed: an opacity of 1 maps to 1 and 0 maps to 0 either way. Between
            // them the dark branch lowers the value, because gamma encoding raises 1 - opacity,
            // and the light branch raises it, because linear decoding lowers 1 - opacity, twice.
            return scheme == SchemeType.DARK ? ToGamma(opacity) : ToLinear(ToLinear(opacity));
        }

        /// <summary>
        /// Converts the transparency 1 - opacity rather than the opacity itself, then turns the
        /// result back into an opacity.
        /// </summary>
        private static float ToGamma(float opacity)
        {
            return 1 - Mathf.LinearToGammaSpace(1 - opacity);
        }

        /// <summary>
        /// Applied twice for light schemes, which pushes intermediate opacities further toward 1
        /// than one pass would.
        /// </summary>
        private static float ToLinear(float opacity)
        {
            return 1 - Mathf.GammaToLinearSpace(1 - opacity);
        }
    }
}
