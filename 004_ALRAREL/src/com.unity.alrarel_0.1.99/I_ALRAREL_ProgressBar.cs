/*
 * Declares a progress bar contract on top of the shared element interface, with a float percentage
 * setter and getter plus separate setters for header, info text, type and radial size.
 */
namespace ALRAREL
{
    using UnityEngine;

    public interface I_ALRAREL_ProgressBar : I_ALRAREL_Element
    {
        void SetHeader(string header);
        void SetPercentage(float value);
        float GetPercentage();
        void SetInfoText(string infoText);
        void SetType(ALRAREL_ProgressBar.Type type);
        void SetPercentageTextActive(bool active);
        void SetRadialSize(ALRAREL_ProgressBar.RadialSize size);
    }
}
