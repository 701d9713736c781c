// Stand-in for AWSSDK.CognitoIdentityProvider's model types: the enumerations, results and service exceptions the app reads.
using System.Collections.Generic;
using Amazon.Runtime;

namespace Amazon.CognitoIdentityProvider
{
    /// <summary>
    /// The SDK's ChallengeNameType and AuthFlowType hold many more constants, such as SMS_MFA and
    /// USER_SRP_AUTH; this stub defines one value each.
    /// </summary>
    public sealed class ChallengeNameType : ConstantClass
    {
        public static readonly ChallengeNameType NEW_PASSWORD_REQUIRED = new("NEW_PASSWORD_REQUIRED");
        private ChallengeNameType(string value) : base(value) { }
    }

    public sealed class AuthFlowType : ConstantClass
    {
        public static readonly AuthFlowType REFRESH_TOKEN = new("REFRESH_TOKEN");
        private AuthFlowType(string value) : base(value) { }
    }
}

namespace Amazon.CognitoIdentityProvider.Model
{
    public sealed class AttributeType
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }

    public sealed class AuthenticationResultType
    {
        public string AccessToken { get; set; }
        public string IdToken { get; set; }
        public string RefreshToken { get; set; }
    }

    public sealed class GetUserResponse
    {
        public List<AttributeType> UserAttributes { get; set; }
    }

    public sealed class CodeMismatchException(string message) : AmazonServiceException(message);
    public sealed class ExpiredCodeException(string message) : AmazonServiceException(message);
    public sealed class InvalidParameterException(string message) : AmazonServiceException(message);
    public sealed class LimitExceededException(string message) : AmazonServiceException(message);
    public sealed class NotAuthorizedException(string message) : AmazonServiceException(message);
    public sealed class PasswordResetRequiredException(string message) : AmazonServiceException(message);
    public sealed class UserNotFoundException(string message) : AmazonServiceException(message);
}
