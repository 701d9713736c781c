using UnityEngine;
using UnityEngine.UI;

namespace Zallabex.TrainingApp.UI
{
    /// <summary>
    /// Background masking image that support cutting the shape to fit our purpose,
    /// it supports two mask, parentMask and childCutOutMask the hierarchy is below
    /// - parentMask (whole background that has the mask property)
    ///     - childCutOutMask (masking shape inside parentMask that can be used to masking the place where we want user to ignore)
    /// normally we would need to use parentMask to create a mask and use childMask as cutout shape that help us to cutout element. 
    /// </summary>
    public class CutOutImage : Image
    {

        /// <summary>
        /// Inverts the stencil test so this image draws only where the stencil value differs from
        /// the mask's reference, which means outside the masked shape rather than inside it.
        /// </summary>
        public override Material materialForRendering
        {
            get
            {
                //Invert the Mask Shader
                var invertMaterial = new Material(base.materialForRendering);
                //Apply Invert Stencil Comp Shader
                invertMaterial.SetInt("_StencilComp", (int)UnityEngine.Rendering.CompareFunction.NotEqual);
                return invertMaterial;
            }
        }   
    }
}
