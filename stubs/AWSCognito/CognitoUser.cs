// Stand-in for Amazon.Extensions.CognitoAuthentication (the Cognito user pool helpers): the user's calls, carried out by the AmazonCognitoIdentityProviderClient stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Amazon.CognitoIdentityProvider;
using Amazon.CognitoIdentityProvider.Model;

namespace Amazon.Extensions.CognitoAuthentication
{
    public sealed class CognitoUserPool
    {
        private readonly AmazonCognitoIdentityProviderClient _provider;

        /// <summary>
        /// The library keeps the pool ID, client ID and client secret for its requests; this stub
        /// drops all three and keeps only the client, so any IDs work.
        /// </summary>
        public CognitoUserPool(string poolID, string clientID, AmazonCognitoIdentityProviderClient provider, string clientSecret = null) =>
            _provider = provider;

        public CognitoUser GetUser(string userID) => new(userID, _provider);
    }

    /// <summary>
    /// The library's session also exposes IdToken, IssuedTime, ExpirationTime and IsValid(); this
    /// stub keeps only the access and refresh tokens and drops the other arguments.
    /// </summary>
    public sealed class CognitoUserSession
    {
        // The expiry travels in the access token's "exp" claim, which the service checks.
        public CognitoUserSession(string idToken, string accessToken, string refreshToken, DateTime issuedTime, DateTime expirationTime)
        {
            AccessToken  = accessToken;
            RefreshToken = refreshToken;
        }

        public string AccessToken { get; }
        public string RefreshToken { get; }
    }

    public sealed class AuthFlowResponse
    {
        public string SessionID { get; init; }
        public ChallengeNameType ChallengeName { get; init; }
        public AuthenticationResultType AuthenticationResult { get; init; }
    }

    public sealed class InitiateSrpAuthRequest
    {
        public string Password { get; set; }
    }

    public sealed class InitiateRefreshTokenAuthRequest
    {
        public AuthFlowType AuthFlowType { get; set; }
    }

    public sealed class RespondToNewPasswordRequiredRequest
    {
        public string SessionID { get; set; }
        public string NewPassword { get; set; }
    }

    public sealed class CognitoUser
    {
        private readonly AmazonCognitoIdentityProviderClient _provider;

        /// <summary>
        /// The library's CognitoUser has a public constructor taking the pool and client details;
        /// here a user is made only through CognitoUserPool.GetUser.
        /// </summary>
        internal CognitoUser(string userID, AmazonCognitoIdentityProviderClient provider)
        {
            UserID    = Username = userID;
            _provider = provider;
        }

        public string UserID { get; }
        public string Username { get; }
        public CognitoUserSession SessionTokens { get; set; }

        public Task<AuthFlowResponse> StartWithSrpAuthAsync(InitiateSrpAuthRequest request) =>
            _provider.Run(Username, true, (name, user) =>
            {
                if (user.Status == UserRecord.ResetRequired)
                {
                    // The code the administrator's reset would have mailed.
                    if (user.ResetCode == null || !(user.ResetCodeExpires > DateTime.UtcNow)) SendCode(name, user);
                    throw new PasswordResetRequiredException("Password reset required for the user");
                }
                // The library runs the SRP exchange, which never sends the password itself; this
                // stub compares it as plain text with the one in the users file.
                if (user.Password != request.Password) throw new NotAuthorizedException("Incorrect username or password.");
                if (user.Status != UserRecord.ForceChangePassword) return SignIn(name, user, true);
                user.Session = Convert.ToHexString(RandomNumberGenerator.GetBytes(32));
                return new AuthFlowResponse { ChallengeName = ChallengeNameType.NEW_PASSWORD_REQUIRED, SessionID = user.Session };
            });

        public Task<AuthFlowResponse> StartWithRefreshTokenAuthAsync(InitiateRefreshTokenAuthRequest request) =>
            _provider.Run(Username, false, (name, user) =>
                user.RefreshToken != null && user.RefreshToken == SessionTokens?.RefreshToken
                    ? SignIn(name, user, false)
                    : throw new NotAuthorizedException("Invalid Refresh Token"));

        public Task<AuthFlowResponse> RespondToNewPasswordRequiredAsync(RespondToNewPasswordRequiredRequest request) =>
            _provider.Run(Username, true, (name, user) =>
            {
                if (user.Status != UserRecord.ForceChangePassword || user.Session == null || user.Session != request.SessionID)
                {
                    throw new NotAuthorizedException("Invalid session for the user.");
                }
                CheckPolicy(request.NewPassword);
                user.Password = request.NewPassword;
                user.Status   = null;
                user.Session  = null;
                return SignIn(name, user, true);
            });

        public Task ForgotPasswordAsync() =>
            _provider.Run(Username, true, (name, user) =>
                user.Status == UserRecord.ForceChangePassword
                    ? throw new NotAuthorizedException("User password cannot be reset in the current state.")
                    : SendCode(name, user));

        public Task ConfirmForgotPasswordAsync(string confirmationCode, string newPassword) =>
            _provider.Run(Username, true, (name, user) =>
            {
                CheckPolicy(newPassword);
                if (user.ResetCode == null || !(user.ResetCodeExpires > DateTime.UtcNow))
                {
                    throw new ExpiredCodeException("Invalid code provided, please request a code again.");
                }
                if (confirmationCode != user.ResetCode)
                {
                    if (++user.CodeAttempts < 5) throw new CodeMismatchException("Invalid verification code provided, please try again.");
                    user.ResetCode = null;
                    throw new LimitExceededException("Attempt limit exceeded, please try after some time.");
                }
                user.Password         = newPassword;
                user.Status           = null;
                user.ResetCode        = null;
                user.ResetCodeExpires = null;
                user.CodeAttempts     = 0;
                return true;
            });

        public Task<GetUserResponse> GetUserDetailsAsync() =>
            _provider.Run(Username, false, (name, user) =>
            {
                Authorize(name);
                return new GetUserResponse
                {
                    UserAttributes = user.Attributes.Select(a => new AttributeType { Name = a.Key, Value = a.Value }).ToList()
                };
            });

        public Task UpdateAttributesAsync(IDictionary<string, string> attributes) =>
            _provider.Run(Username, true, (name, user) =>
            {
                Authorize(name);
                foreach (var (key, value) in attributes) user.Attributes[key] = value;
                return true;
            });

        private void Authorize(string name)
        {
            if (!AmazonCognitoIdentityProviderClient.Authorizes(SessionTokens?.AccessToken, name))
            {
                throw new NotAuthorizedException("User is not authenticated.");
            }
        }

        /// <summary>Issues the tokens (valid for an hour) and keeps them as the session; a refresh returns no new refresh token.</summary>
        private AuthFlowResponse SignIn(string name, UserRecord user, bool withRefreshToken)
        {
            var issued  = DateTime.UtcNow;
            var expires = issued.AddHours(1);
            var result =
                new AuthenticationResultType
                {
                    IdToken      = AmazonCognitoIdentityProviderClient.Token(name, "id", issued, expires),
                    AccessToken  = AmazonCognitoIdentityProviderClient.Token(name, "access", issued, expires),
                    RefreshToken =
                        withRefreshToken ? user.RefreshToken ??= Convert.ToHexString(RandomNumberGenerator.GetBytes(32)) : null
                };
            SessionTokens =
                new CognitoUserSession(
                    result.IdToken, result.AccessToken, result.RefreshToken ?? SessionTokens?.RefreshToken, issued, expires);
            return new AuthFlowResponse { AuthenticationResult = result };
        }

        /// <summary>Makes a reset code and writes it to the log, standing in for the e-mail that carries it.</summary>
        private static string SendCode(string name, UserRecord user)
        {
            user.ResetCode        = RandomNumberGenerator.GetInt32(1_000_000).ToString("D6");
            user.ResetCodeExpires = DateTime.UtcNow.AddHours(1);
            user.CodeAttempts     = 0;
            Console.Error.WriteLine($"[Cognito] password reset code for {name}: {user.ResetCode}");
            return user.ResetCode;
        }

        private static void CheckPolicy(string password)
        {
            // The service applies the pool's configured policy, which can also require digits,
            // capitals and symbols; this stub rejects only null and passwords shorter than 8
            // characters.
            if (password == null || password.Length < 8)
            {
                throw new InvalidParameterException("Password does not conform to policy: Password not long enough");
            }
        }
    }
}
