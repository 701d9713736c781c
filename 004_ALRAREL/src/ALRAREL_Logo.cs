/*
 * Swaps the sprite on this GameObject's Image between a light logo and a dark logo to match the
 * active scheme. SetupUI loads both sprites and must run before SetColors.
 */
using UnityEngine;
using Sprite = UnityEngine.Sprite;
using Resources = UnityEngine.Resources;
using UnityEngine.UI;

namespace ALRAREL {
    public class ALRAREL_Logo : ALRAREL_Element, I_ALRAREL_Logo {
        #region Private Variables
        [SerializeField] private Sprite _lightLogo;
        [SerializeField] private Sprite _darkLogo;
        #endregion

        public override void SetupUI () {
            // Loading here replaces any sprites assigned in the inspector.
            _lightLogo = Resources.Load<Sprite>("Textures/Logo_205px");
            _darkLogo = Resources.Load<Sprite>("Textures/Logo_white_205px");
            Ensure.ArgumentNotNull(_lightLogo, "_lightLogo");
            Ensure.ArgumentNotNull(_darkLogo, "_darkLogo");
        }

        public override void InitializeUI () {

        }

        public override void SetColors ( SchemeType scheme ) {
            // Any scheme other than LIGHT shows the dark logo; an Image must already be on this
            // GameObject.
            GetComponent<Image>().sprite = scheme == SchemeType.LIGHT ? _lightLogo : _darkLogo;
        }
    }
}
