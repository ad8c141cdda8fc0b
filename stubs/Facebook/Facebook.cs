// Stand-in for the Facebook SDK for Unity (namespace Facebook.Unity), written for this project: only
// the sign-in that the game calls. It signs in the user id in the setting FACEBOOK_USER_ID, or
// reports a cancelled login when that is not set.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result);

    public interface ILoginResult
    {
        bool Cancelled { get; }
        string Error { get; }
        AccessToken AccessToken { get; }
    }

    public class AccessToken
    {
        public string UserId { get; set; }
    }

    public static class FB
    {
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            string userId = Environment.GetEnvironmentVariable("FACEBOOK_USER_ID");
            callback(new LoginResult { Cancelled = string.IsNullOrEmpty(userId), AccessToken = string.IsNullOrEmpty(userId) ? null : new AccessToken { UserId = userId } });
        }

        class LoginResult : ILoginResult
        {
            public bool Cancelled { get; set; }
            public string Error { get; set; }
            public AccessToken AccessToken { get; set; }
        }
    }
}
