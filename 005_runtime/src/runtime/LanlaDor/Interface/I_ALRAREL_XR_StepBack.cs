/*
 * Contract for a step-back element whose move distance can be set and read.
 */
namespace ALRAREL
{
    public interface I_ALRAREL_XR_StepBack : I_ALRAREL_XR_Element
    {
        public void SetMoveDistance(float distance);
        public float GetMoveDistance();
    }
}
