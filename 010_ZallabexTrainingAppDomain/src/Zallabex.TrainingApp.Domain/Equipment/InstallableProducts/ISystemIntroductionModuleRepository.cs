/*
 * Extends the SystemIntroductionModule repository with an event raised when modules change.
 */
using System;

namespace Zallabex.TrainingApp.Domain.Equipment
{
    public interface ISystemIntroductionModuleRepository : IRepository<SystemIntroductionModule>
    {
        event Action ModulesChanged;
    }
}
