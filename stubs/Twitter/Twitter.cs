// Stand-in for the Twitter OAuth helper for Unity (namespace Twitter: API, token responses, callbacks) and
// its TwitterSettings asset: a plain service with no network. Tokens are made up from a counter; a tweet is
// printed ("twitter: tweet <text>") instead of sent.
using System.Collections;
using UnityEngine;

/// <summary>The app's Twitter keys, loaded with Resources.Load&lt;TwitterSettings&gt;.</summary>
public class TwitterSettings : ScriptableObject
{
    public string CONSUMER_KEY;
    public string CONSUMER_SECRET;
}

namespace Twitter
{
    public class RequestTokenResponse
    {
        public string Token { get; set; }
        public string TokenSecret { get; set; }
    }

    public class AccessTokenResponse
    {
        public string Token { get; set; }
        public string TokenSecret { get; set; }
        public string UserId { get; set; }
        public string ScreenName { get; set; }
    }

    public delegate void RequestTokenCallback(bool success, RequestTokenResponse response);
    public delegate void AccessTokenCallback(bool success, AccessTokenResponse response);
    public delegate void PostTweetCallback(bool success);

    /// <summary>The OAuth steps and the tweet, each a coroutine that answers through its callback.</summary>
    public static class API
    {
        const string AuthorizeUrl = "https://api.twitter.com/oauth/authorize?oauth_token=";
        static int tokenCounter;
        static int userCounter;

        public static IEnumerator GetRequestToken(string consumerKey, string consumerSecret, RequestTokenCallback callback)
        {
            tokenCounter++;
            RequestTokenResponse response = new RequestTokenResponse
            {
                Token = "request-token-" + tokenCounter,
                TokenSecret = "request-secret-" + tokenCounter
            };
            if (callback != null) callback(true, response);
            yield break;
        }

        public static void OpenAuthorizationPage(string requestToken)
        {
            Application.OpenURL(AuthorizeUrl + requestToken);
        }

        /// <summary>A PIN from the authorization page gives the user's token; an empty PIN fails.</summary>
        public static IEnumerator GetAccessToken(string consumerKey, string consumerSecret, string requestToken, string pin, AccessTokenCallback callback)
        {
            if (string.IsNullOrEmpty(pin) || string.IsNullOrEmpty(requestToken))
            {
                if (callback != null) callback(false, null);
                yield break;
            }
            userCounter++;
            AccessTokenResponse response = new AccessTokenResponse
            {
                Token = "access-token-" + userCounter,
                TokenSecret = "access-secret-" + userCounter,
                UserId = "tw-user-" + userCounter,
                ScreenName = "twitter_user_" + userCounter
            };
            if (callback != null) callback(true, response);
        }

        /// <summary>Prints the tweet and answers success; without a signed-in user's token it fails.</summary>
        public static IEnumerator PostTweet(string text, string consumerKey, string consumerSecret, AccessTokenResponse response, PostTweetCallback callback)
        {
            bool signedIn = response != null && !string.IsNullOrEmpty(response.Token);
            if (signedIn) EngineLoop.Log("twitter: tweet " + text);
            else EngineLoop.Log("twitter: tweet refused (not signed in)");
            if (callback != null) callback(signedIn);
            yield break;
        }
    }
}
