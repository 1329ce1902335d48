// Stand-in for the Facebook SDK for Unity (Facebook.Unity): sign-in only. There is no Facebook
// service here, so nobody is signed in: a login answers "cancelled" with no token, unless a test
// first hands the next login a token with FB.SetNextLoginToken.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public class AccessToken
    {
        public AccessToken(string tokenString, string userId)
        {
            TokenString = tokenString;
            UserId = userId;
        }

        public static AccessToken CurrentAccessToken { get; internal set; }
        public string TokenString { get; }
        public string UserId { get; }
    }

    internal class LoginResult : ILoginResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public string RawResult { get; set; }
        public AccessToken AccessToken { get; set; }
    }

    public static class FB
    {
        private static string nextToken;
        private static string nextUserId;

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        /// <summary>Completes at once: initialised, then the callback.</summary>
        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            if (onInitComplete != null) onInitComplete();
        }

        /// <summary>Answers at once: cancelled with no token, or signed in with the token a test handed it.</summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            if (!IsInitialized) throw new InvalidOperationException("FB.Init() has not been called");
            var result = new LoginResult();
            if (nextToken == null)
            {
                result.Cancelled = true;
                result.RawResult = "{\"cancelled\":true}";
            }
            else
            {
                var token = new AccessToken(nextToken, nextUserId);
                nextToken = null;
                nextUserId = null;
                AccessToken.CurrentAccessToken = token;
                result.AccessToken = token;
                result.RawResult = JsonSerializer.Serialize(new Dictionary<string, string>
                    { { "access_token", token.TokenString }, { "user_id", token.UserId } });
            }
            if (callback != null) callback(result);
        }

        /// <summary>Test hook: the next LogInWithReadPermissions signs in with this token.</summary>
        public static void SetNextLoginToken(string token, string userId)
        {
            nextToken = token;
            nextUserId = userId;
        }

        /// <summary>Test hook: back to not initialised, nobody signed in, no token waiting.</summary>
        public static void Reset()
        {
            IsInitialized = false;
            AccessToken.CurrentAccessToken = null;
            nextToken = null;
            nextUserId = null;
        }
    }
}
