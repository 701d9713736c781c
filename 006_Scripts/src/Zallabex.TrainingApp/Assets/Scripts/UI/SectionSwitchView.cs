namespace Zallabex.TrainingApp.UI
{
    /// <summary>
    /// The screen shown while switching between sections.
    /// </summary>
    internal sealed class SectionSwitchView : ViewBase
    {
        protected override void OnAwake()
        {
        }
    }
}
