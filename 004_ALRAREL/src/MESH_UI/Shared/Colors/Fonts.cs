/*
 * Builds Font descriptors for each FontType from font assets that are loaded once from the
 * Resources "Fonts" folder. The static constructor finds two Unity fonts and three TextMeshPro
 * assets by exact name. GetFont then copies the matching pair, style and point size into a new
 * Font, so every call returns a fresh object that callers may modify.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;

namespace ALRAREL
{
    [ExecuteInEditMode]
    public static class Fonts
    {
        private static readonly string _siemensValvirixBreeRegularFontName = "SH-Bree-Headline-Regular";
        private static readonly string _siemensSansFontName                     = "SiemensSans-Roman";
        private static readonly string _siemensValvirixBreeRegularTMPFontName = "SH-Bree-Headline-Regular SDF";
        private static readonly string _siemensSansTMPFontName = "SiemensSans-Roman SDF";
        private static readonly string _siemensSansBoldTMPFontName = "SiemensSans-Bold SDF";

        /// <summary>
        /// Static field initializers run before this body, so the name strings are already set
        /// here. First throws InvalidOperationException when no asset has the exact name, which
        /// fails the whole type, and any later use of Fonts then throws
        /// TypeInitializationException.
        /// </summary>
        static Fonts()
        {
            _fontFamilies = Resources.LoadAll<UnityEngine.Font>("Fonts").ToList();
            _regularFontFamily = _fontFamilies.First(x => x.name == _siemensValvirixBreeRegularFontName);
            _romanFontFamily = _fontFamilies.First(x => x.name == _siemensSansFontName);
            var tmpFontAssets = Resources.LoadAll<TMP_FontAsset>("Fonts").ToList();
            _regularTMPFontFamily = tmpFontAssets.First(x => x.name == _siemensValvirixBreeRegularTMPFontName);
            _romanTMPFontFamily = tmpFontAssets.First(x => x.name == _siemensSansTMPFontName);
            _siemensSansBoldTMPFontFamily = tmpFontAssets.First(x => x.name == _siemensSansBoldTMPFontName);
            Ensure.ArgumentNotNull(_regularFontFamily, nameof(_regularFontFamily));
            Ensure.ArgumentNotNull(_romanFontFamily, nameof(_romanFontFamily));
            Ensure.ArgumentNotNull(_regularTMPFontFamily, nameof(_regularTMPFontFamily));
            Ensure.ArgumentNotNull(_romanTMPFontFamily, nameof(_romanTMPFontFamily));
            Ensure.ArgumentNotNull(_siemensSansBoldTMPFontFamily, nameof(_siemensSansBoldTMPFontFamily));
        }

        /// <summary>
        /// Example: GetFont(TITLE1, PRIMARY) yields the roman Unity font, the bold TMP asset,
        /// Normal style, size 14 and _fontColor PRIMARY. Sizes are 18 for SUPERHEADER, 16 for both
        /// headers, 14 for TITLE1 and BODY1, and 12 for TITLE2 and BODY2.
        /// </summary>
        public static Font GetFont(FontType type, FontColor fontColor)
        {
            var font = new Font
            {
                _type = type
            };

            switch (type)
            {
                case FontType.SUPERHEADER:
                    font._family = _regularFontFamily;
                    font._tmpFamily = _regularTMPFontFamily;
                    font._style = UnityEngine.FontStyle.Normal;
                    font._size = 18;
                    break;
                case FontType.HEADER1:
                    font._family = _regularFontFamily;
                    font._tmpFamily = _regularTMPFontFamily;
                    font._style = UnityEngine.FontStyle.Normal;
                    font._size = 16;
                    break;
                // HEADER2 and the two titles pair the roman Unity font and Normal style with the
                // bold TMP asset, so they appear bold only through TextMeshPro.
                case FontType.HEADER2:
                    font._family = _romanFontFamily;
                    font._tmpFamily = _siemensSansBoldTMPFontFamily;
                    font._style = UnityEngine.FontStyle.Normal;
                    font._size = 16;
                    break;
                case FontType.TITLE1:
                    font._family = _romanFontFamily;
                    font._tmpFamily = _siemensSansBoldTMPFontFamily;
                    font._style = UnityEngine.FontStyle.Normal;
                    font._size = 14;
                    break;
                case FontType.TITLE2:
                    font._family = _romanFontFamily;
                    font._tmpFamily = _siemensSansBoldTMPFontFamily;
                    font._style = UnityEngine.FontStyle.Normal;
                    font._size = 12;
                    break;
                case FontType.BODY1:
                    font._family = _romanFontFamily;
                    font._tmpFamily = _romanTMPFontFamily;
                    font._style = UnityEngine.FontStyle.Normal;
                    font._size = 14;
                    break;
                    
                case FontType.BODY2:
                    font._family = _romanFontFamily;
                    font._tmpFamily = _romanTMPFontFamily;
                    font._style = UnityEngine.FontStyle.Normal;
                    font._size = 12;
                    break;
                    
                // Reached only by a value cast from an int outside the declared members.
                default:
                    throw new ArgumentOutOfRangeException($"Font '{type}' unknown!");
            }

            font._fontColor = fontColor;

            return font;
        }

        /// <summary>
        /// Assigned once in the static constructor and shared by every Font that GetFont returns.
        /// </summary>
        private static readonly System.Collections.Generic.List<UnityEngine.Font> _fontFamilies;
        private static readonly UnityEngine.Font _regularFontFamily;
        private static readonly UnityEngine.Font _romanFontFamily;
        private static readonly TMP_FontAsset _regularTMPFontFamily;
        private static readonly TMP_FontAsset _romanTMPFontFamily;
        private static readonly TMP_FontAsset _siemensSansBoldTMPFontFamily;
    }
}
