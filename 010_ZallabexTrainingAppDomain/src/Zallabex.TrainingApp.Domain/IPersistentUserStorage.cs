using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// Provides objects which allow access to persistent storage used to store
    /// and retrieve user data.
    /// </summary>
    public interface IPersistentUserStorage
    {
        /// <summary>
        /// Gets or sets the user's full name.
        /// </summary>
        /// <value>The full name.</value>
        [CanBeNull]
        string FullName { get; set; }

        /// <summary>
        /// Gets or sets the user's organization.
        /// </summary>
        /// <value>The organization.</value>
        [CanBeNull]
        string Organization { get; set; }

        /// <summary>
        /// Gets or sets the refresh token.
        /// </summary>
        /// <value>The refresh token.</value>
        [CanBeNull]
        string RefreshToken { get; set; }

        /// <summary>
        /// Gets or sets the subject.
        /// </summary>
        /// <value>The user ID.</value>
        [CanBeNull]
        string UserID { get; set; }

        /// <summary>
        /// Gets or sets the username.
        /// </summary>
        /// <value>The username.</value>
        [CanBeNull]
        string Username { get; set; }

        /// <summary>
        /// This is a nullable string, while IUserInformation exposes AreSitesAvailable as a bool.
        /// Callers therefore convert between the two and must handle null.
        /// </summary>
        [CanBeNull]
        string AreSitesAvailable { get; set; }
        
        /// <summary>
        /// It has the same string form as AreSitesAvailable; its bool counterpart is on
        /// IUserInformation.
        /// </summary>
        [CanBeNull]
        string IsTechnicianTrainingAvailable { get; set; }
    }
}
