/*
 * Shares the player's goal count to Facebook or Twitter through the profile plugin. A button first
 * picks the provider, then Share posts if the user is already signed in. Otherwise it starts a
 * login, and the login-finished event calls Share again to post.
 */
using UnityEngine;
using Soomla.Profile;
using Soomla;

public class SocialMediaManager : MonoBehaviour
{
    private Provider _targetProvider;

    void Start ()
    {
        ProfileEvents.OnLoginFinished += OnLoginFinished;

        SoomlaProfile.Initialize();
    }

    // The event is static, so the handler is removed with this manager, or a later match's login
    // would share from it too.
    void OnDestroy ()
    {
        ProfileEvents.OnLoginFinished -= OnLoginFinished;
    }

    private void OnLoginFinished (UserProfile userProfile, bool value, string payload)
    {
        // Called on every finished login, whatever its result; Share checks sign-in again and
        // posts only if it now holds.
        Share();
    }

    public void Share()
    {
        // The two checks are separate ifs, but _targetProvider holds a single value, so at most
        // one share runs.
        if (_targetProvider == Provider.FACEBOOK)
        {
            FacebookShare();
        }

        if (_targetProvider == Provider.TWITTER)
        {
            TwitterShare();
        }
    }

    public void SetFacebookProvider()
    {
        _targetProvider = Provider.FACEBOOK;
    }

    public void SetTwitterProvider()
    {
        _targetProvider = Provider.TWITTER;
    }

    private void TwitterShare()
    {
        string status = "I have just scored " + UIIngame.Instance.Goals + " goals on #RugbyShooter. Come and try to beat me!";

        if (!SoomlaProfile.IsLoggedIn(Provider.TWITTER))
        {
            // Nothing is posted here; the status is rebuilt from the current goals when the login
            // event calls Share again.
            SoomlaProfile.Login(Provider.TWITTER, string.Empty, null);
        }
        else
        {
            SoomlaProfile.UpdateStatus(Provider.TWITTER, status, null, null, false);
        }
    }

    private void FacebookShare()
    {
        string status = "I have just scored " + UIIngame.Instance.Goals + " . Come and try to beat me!";

        if (!SoomlaProfile.IsLoggedIn(Provider.FACEBOOK))
        {
            SoomlaProfile.Login(Provider.FACEBOOK, string.Empty, null);
        }
        else
        {
            SoomlaProfile.UpdateStory(Provider.FACEBOOK, "Rugby Shooter", "Rugby Shooter Best Score", status, status, "http://lanbenix.com/", "https://images.example/rugby-shooter-share.jpg", string.Empty, null);
        }
    }

} // Class
