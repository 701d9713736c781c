/*
 * Shows the user's email, name and organization, and each value may be null.
 */
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI
{
    public interface IUserInformationView
    {
        #region Public Methods

        void SetEMail([CanBeNull] string email);
        void SetUserName([CanBeNull] string userName);
        void SetOrganization([CanBeNull] string organization);
        #endregion
    }
}
