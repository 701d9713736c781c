using System;
using Zallabex.TrainingApp.UI.Components;

namespace Zallabex.TrainingApp.UI.Equipment
{
    /// <summary>
    /// A system introduction module's entry in the module selection: its title, description and thumbnail; a click selects it.
    /// </summary>
    public sealed class SystemIntroductionModuleSelectionItem : ClickableContentBox
    {
        public event Action Selected;

        protected override void OnSelected() => Selected?.Invoke();
    }
}
