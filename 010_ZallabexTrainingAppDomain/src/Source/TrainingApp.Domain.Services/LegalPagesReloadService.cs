/*
 * Connects reload triggers to listeners through one event; triggering with no listeners does
 * nothing.
 */
using System;

namespace Zallabex.TrainingApp.Domain
{
    public sealed class LegalPagesReloadService : ILegalPagesReloadEvent, ILegalPagesReloadTrigger
    {
        public event Action ReloadTriggered;

        public void TriggerReload()
        {
            ReloadTriggered?.Invoke();
        }
    }
}
