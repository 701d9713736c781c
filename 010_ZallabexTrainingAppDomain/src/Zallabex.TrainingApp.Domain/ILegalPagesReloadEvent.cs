/*
 * Exposes the ReloadTriggered event, which subscribers observe to react when legal pages are
 * reloaded.
 */
using System;

namespace Zallabex.TrainingApp.Domain
{
    public interface ILegalPagesReloadEvent
    {
        event Action ReloadTriggered;
    }
}
