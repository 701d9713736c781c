/*
 * Exposes a single Reset event with no payload for listeners to subscribe to.
 */
#pragma warning disable SA1649
#pragma warning disable CS1591

namespace Zallabex.TrainingApp.Data
{
    using System;

    public interface IResetTrigger
    {
        event Action Reset;
    }
}
