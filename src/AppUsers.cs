/*
 * Registration saves an id prefixed "fb:" or "mail:" and a flag in PlayerPrefs, and IsRegistered
 * reads the flag back. The Facebook path first initialises the SDK if needed. It then asks for
 * read permissions and registers only when the login has no error, is not cancelled and leaves FB
 * logged in. The e-mail path registers any non-empty string at once.
 */
using System;
using UnityEngine;
using Facebook.Unity;

/// <summary>
/// The player's account. Registration happens through a Facebook login or an e-mail address and
/// is kept in PlayerPrefs, so a registered player is not asked again.
/// </summary>
public class AppUsers : MonoBehaviour
{
    private const string RegisteredKey = "AppUsers_Registered";
    private const string UserIdKey = "AppUsers_UserId";

    public static AppUsers Instance;

    public static bool IsRegistered
    {
        // The default 0 makes a fresh install read as unregistered.
        get { return PlayerPrefs.GetInt(RegisteredKey, 0) == 1; }
    }

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    public void LoginFBAndRegisterUser(Action onSuccess, Action onFail = null)
    {
        if (!FB.IsInitialized)
        {
            // Re-enters the whole call from the init callback, so callers need not initialise
            // Facebook first.
            FB.Init(() => LoginFBAndRegisterUser(onSuccess, onFail));
            return;
        }
        FB.LogInWithReadPermissions(new[] { "public_profile", "email" }, result =>
        {
            if (string.IsNullOrEmpty(result.Error) && !result.Cancelled && FB.IsLoggedIn)
            {
                RegisterUser("fb:" + AccessToken.CurrentAccessToken.UserId);
                if (onSuccess != null) onSuccess();
            }
            else if (onFail != null) onFail();
        });
    }

    public void LoginEmailAndRegisterUser(string email, Action onSuccess, Action onFail = null)
    {
        if (string.IsNullOrEmpty(email))
        {
            if (onFail != null) onFail();
            return;
        }
        RegisterUser("mail:" + email);
        if (onSuccess != null) onSuccess();
    }

    /// <summary>
    /// Save writes both keys out at once; a later registration overwrites the stored id.
    /// </summary>
    private static void RegisterUser(string userId)
    {
        PlayerPrefs.SetString(UserIdKey, userId);
        PlayerPrefs.SetInt(RegisteredKey, 1);
        PlayerPrefs.Save();
    }
}
