// Stand-in for the Facebook SDK for Unity (Facebook.Unity: sign-in, sharing, app events): a plain service
// with no network. Init completes at once, FeedShare and the logins answer plain results and print what
// would be sent ("facebook: ...").
using System;
using System.Collections.Generic;
using UnityEngine;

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
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface IShareResult : IResult
    {
        string PostId { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public class AccessToken
    {
        public AccessToken(string tokenString, string userId, DateTime expirationTime, IEnumerable<string> permissions)
        {
            TokenString = tokenString;
            UserId = userId;
            ExpirationTime = expirationTime;
            Permissions = new List<string>(permissions ?? new string[0]);
            LastRefresh = DateTime.Now;
        }

        /// <summary>The token of the signed-in user, null while nobody is signed in.</summary>
        public static AccessToken CurrentAccessToken { get; internal set; }

        public string TokenString { get; private set; }
        public string UserId { get; private set; }
        public DateTime ExpirationTime { get; private set; }
        public IEnumerable<string> Permissions { get; private set; }
        public DateTime? LastRefresh { get; private set; }
    }

    class Result : IResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public string RawResult { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; } = new Dictionary<string, object>();
    }

    class ShareResult : Result, IShareResult
    {
        public string PostId { get; set; }
    }

    class LoginResult : Result, ILoginResult
    {
        public AccessToken AccessToken { get; set; }
    }

    public static class FB
    {
        static int postCounter;
        static int userCounter;

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        /// <summary>Completes at once: IsInitialized becomes true, then the callback runs.</summary>
        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            // onHideUnity is never called, unlike the SDK, which calls it when its Facebook views
            // cover or uncover the game.
            if (onInitComplete != null) onInitComplete();
        }

        public static void ActivateApp()
        {
            EngineLoop.Log("facebook: activate app");
        }

        public static void LogAppEvent(string logEvent)
        {
            EngineLoop.Log("facebook: event " + logEvent);
        }

        /// <summary>Prints the post and answers a posted result (not cancelled, no error, a new post id).</summary>
        public static void FeedShare(string toId = "", Uri link = null, string linkName = "", string linkCaption = "",
            string linkDescription = "", Uri picture = null, string mediaSource = "", FacebookDelegate<IShareResult> callback = null)
        {
            // No share dialog opens, so the user cannot cancel as in the SDK; every argument
            // besides link, linkDescription and callback is ignored.
            EngineLoop.Log("facebook: share " + (link != null ? link.ToString() : "") + " " + linkDescription);
            postCounter++;
            ShareResult result = new ShareResult { PostId = "post-" + postCounter };
            result.ResultDictionary["id"] = result.PostId;
            result.RawResult = "{\"id\":\"" + result.PostId + "\"}";
            if (callback != null) callback(result);
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            LogIn(permissions, callback);
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            LogIn(permissions, callback);
        }

        /// <summary>Signs the user in (the same user stays signed in until LogOut) and answers the token.</summary>
        static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            EngineLoop.Log("facebook: login");
            // No login dialog opens and the result is never cancelled, unlike the SDK; while
            // someone is signed in, a later call keeps the first token and ignores the permissions
            // it asks for.
            if (AccessToken.CurrentAccessToken == null)
            {
                userCounter++;
                string userId = "fb-user-" + userCounter;
                AccessToken.CurrentAccessToken = new AccessToken("token-" + userId, userId, DateTime.Now.AddDays(60), permissions);
            }
            LoginResult result = new LoginResult { AccessToken = AccessToken.CurrentAccessToken };
            result.ResultDictionary["user_id"] = result.AccessToken.UserId;
            result.ResultDictionary["access_token"] = result.AccessToken.TokenString;
            result.RawResult = "{\"user_id\":\"" + result.AccessToken.UserId + "\"}";
            if (callback != null) callback(result);
        }

        public static void LogOut()
        {
            EngineLoop.Log("facebook: logout");
            AccessToken.CurrentAccessToken = null;
        }
    }
}
