// Stand-in for AWSSDK.CognitoIdentityProvider's client, the user pool service itself: users, passwords and attributes live in the JSON file UsersFile (default cognito-users.json in the current directory).
using System;
using System.Buffers.Text;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Amazon.CognitoIdentityProvider.Model;
using Amazon.Runtime;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace Amazon.CognitoIdentityProvider
{
    public sealed class AmazonCognitoIdentityProviderClient
    {
        /// <summary>The users file: an object mapping each user name to its record (see UserRecord).</summary>
        public static string UsersFile { get; set; } = "cognito-users.json";
        /// <summary>When set, every call fails with the TimeoutException the app takes for "offline".</summary>
        public static bool Offline { get; set; }

        private static readonly object Gate = new();
        private static readonly byte[] Key = RandomNumberGenerator.GetBytes(32);
        private static readonly JsonSerializerSettings Json = new()
        {
            ContractResolver     = new DefaultContractResolver { NamingStrategy = new CamelCaseNamingStrategy() },
            DefaultValueHandling = DefaultValueHandling.Ignore,
            Formatting           = Formatting.Indented
        };

        public AmazonCognitoIdentityProviderClient(AWSCredentials credentials, RegionEndpoint region) { }

        /// <summary>Runs one service call on the user's record (names match case-insensitively), writing the file back if asked, even when the call fails.</summary>
        internal Task<T> Run<T>(string username, bool save, Func<string, UserRecord, T> call)
        {
            try
            {
                if (Offline) throw new TimeoutException("The Cognito stand-in is offline.");
                lock (Gate)
                {
                    var users =
                        (File.Exists(UsersFile)
                            ? JsonConvert.DeserializeObject<Dictionary<string, UserRecord>>(File.ReadAllText(UsersFile), Json)
                            : null) ?? new Dictionary<string, UserRecord>();
                    var (name, user) = users.FirstOrDefault(u => string.Equals(u.Key, username, StringComparison.OrdinalIgnoreCase));
                    if (user == null) throw new UserNotFoundException("User does not exist.");
                    try { return Task.FromResult(call(name, user)); }
                    finally { if (save) File.WriteAllText(UsersFile, JsonConvert.SerializeObject(users, Json)); }
                }
            }
            catch (Exception e) { return Task.FromException<T>(e); }
        }

        /// <summary>A JWT signed with this process's key, for the user, of the given use ("id" or "access").</summary>
        internal static string Token(string username, string use, DateTime issued, DateTime expires)
        {
            var claims =
                new JObject
                {
                    ["sub"] = username, ["username"] = username, ["token_use"] = use, ["jti"] = Guid.NewGuid().ToString(),
                    ["iat"] = new DateTimeOffset(issued).ToUnixTimeSeconds(), ["exp"] = new DateTimeOffset(expires).ToUnixTimeSeconds()
                };
            var content = Encode("{\"alg\":\"HS256\",\"typ\":\"JWT\"}") + "." + Encode(claims.ToString(Formatting.None));
            return content + "." + Sign(content);
        }

        /// <returns>Whether the token is an unexpired access token this service signed for the user.</returns>
        internal static bool Authorizes(string accessToken, string username)
        {
            var parts = accessToken?.Split('.');
            if (parts is not { Length: 3 } || Sign(parts[0] + "." + parts[1]) != parts[2]) return false;
            var claims = JObject.Parse(Encoding.UTF8.GetString(Base64Url.DecodeFromChars(parts[1])));
            return (string)claims["username"] == username && (string)claims["token_use"] == "access"
                && (long)claims["exp"] > DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        private static string Encode(string text) => Base64Url.EncodeToString(Encoding.UTF8.GetBytes(text));
        private static string Sign(string content) =>
            Base64Url.EncodeToString(HMACSHA256.HashData(Key, Encoding.UTF8.GetBytes(content)));
    }

    /// <summary>One user in the users file; the fields after Attributes are the service's own state.</summary>
    internal sealed class UserRecord
    {
        internal const string ForceChangePassword = "FORCE_CHANGE_PASSWORD", ResetRequired = "RESET_REQUIRED";
        public string Password;
        /// <summary>Cognito's user status: CONFIRMED (or absent), FORCE_CHANGE_PASSWORD or RESET_REQUIRED.</summary>
        public string Status;
        public Dictionary<string, string> Attributes = new();
        public string RefreshToken;
        public string Session;
        public string ResetCode;
        public DateTime? ResetCodeExpires;
        public int CodeAttempts;
    }
}
