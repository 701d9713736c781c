/*
 * Contract for scaling an object between a minimum and a maximum scale, each tied to a camera
 * distance. Scaling runs automatically or through UpdateScale, with optional linear interpolation.
 */
using UnityEngine;

namespace ALRAREL
{
    public interface I_ALRAREL_XR_GameObjectScaler : I_ALRAREL_XR_Element
    {
        public void UpdateScale(Camera camera);
        public void SetMaxScale(float maxScale);
        public void SetMinScale(float minScale);
        public void SetDistanceForMaxScale(float distance);
        public void SetDistanceForMinScale(float distance);
        public void SetCamera(Camera cam);
        public void SetAutoUpdate(bool autoUpdate);
        public void SetLinearInterpolation(bool useLinearInterpolation);
    }
}
