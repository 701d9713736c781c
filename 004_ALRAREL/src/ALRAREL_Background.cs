/*
 * Colors a UI Image from a serialized background level and the active light or dark scheme.
 * SetupUI must run before SetColors, because it provides the Image that SetColors writes into. The
 * static lookup maps each level and scheme pair to a palette entry, and other code can call it
 * without an instance.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ALRAREL {
    [ExecuteInEditMode]
    public class ALRAREL_Background : ALRAREL_Element, I_ALRAREL_Background {
        public BackgroundType type;
        private Image _background;

        public override void SetupUI () {
            _background = gameObject.GetOrAddComponent<Image>();
        }

        public override void InitializeUI () {

        }

        public override void SetColors ( SchemeType scheme ) {
            // The color comes from the serialized type field, read through GetBackgroundType.
            Color color = GetBackgroundColor(scheme, GetBackgroundType());
            _background.color = color;
        }

        public BackgroundType GetBackgroundType () {
            return type;
        }

        public static Color GetBackgroundColor ( SchemeType scheme, BackgroundType type ) {
            switch ( type ) {
                case BackgroundType.BASE0:
                    // Any scheme other than LIGHT gets the dark variant, in this case and every
                    // case below.
                    return scheme == SchemeType.LIGHT ? Colors.Base0_Light : Colors.Base0_Dark;
                case BackgroundType.BASE1:
                    return scheme == SchemeType.LIGHT ? Colors.Base1_Light : Colors.Base1_Dark;
                case BackgroundType.BASE2:
                    return scheme == SchemeType.LIGHT ? Colors.Base2_Light : Colors.Base2_Dark;
                case BackgroundType.BASE3:
                    return scheme == SchemeType.LIGHT ? Colors.Base3_Light : Colors.Base3_Dark;
                case BackgroundType.BASE4:
                    return scheme == SchemeType.LIGHT ? Colors.Base4_Light : Colors.Base4_Dark;
                // Any value outside BASE0 to BASE4 falls back to the BASE0 colors.
                default:
                    return scheme == SchemeType.LIGHT ? Colors.Base0_Light : Colors.Base0_Dark;
            }
        }
    }
}
