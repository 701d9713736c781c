/*
 * Hardcoded legal pages list in the user menu whose only method empties it.
 */
using Zallabex.Common.Localization;
using Zallabex.TrainingApp.Domain;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI
{
    internal interface IUserMenuLegalPagesViewHardcoded
    {
        #region Internal Methods

        void Clear();

        #endregion
    }
}
