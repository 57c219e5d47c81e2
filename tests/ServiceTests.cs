/*
 * Checks the services around the match: language choice and its text table, the loading panel,
 * leaderboard and achievement calls with and without sign-in, sharing, video ads and a tween
 * example scene. Text reads the current language's table through a private field of
 * LocalizationManager. Sign-in refusal and ad readiness are static flags that Play resets for
 * every test, so a test may change them freely.
 */
using System.Collections.Generic;
using System.Globalization;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class ServiceTests : Play
{
    /// <summary>
    /// Indexing throws KeyNotFoundException if the key is not in the current table.
    /// </summary>
    private static string Text(string key) =>
        ((Dictionary<string, string>)Field(LocalizationManager.Instance, "_currentLanguageValues"))[key];

    [Fact]
    public void DeviceLanguageIsTakenWhenSupportedElseTheCurrentStays()
    {
        // CurrentUICulture is process-wide, so it is restored in finally even when an assertion
        // fails.
        CultureInfo before = CultureInfo.CurrentUICulture;
        try
        {
            CultureInfo.CurrentUICulture = new CultureInfo("pt-BR");
            Restart();
            Assert.Equal("Jogar", Text("Play"));
            CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
            // German is expected to be unsupported here, so the Portuguese table loaded before is
            // kept.
            Restart();
            Assert.Equal("Jogar", Text("Play"));
        }
        finally
        {
            CultureInfo.CurrentUICulture = before;
        }
    }

    [Fact]
    public void LanguageMenuChangesTheLanguageAndTheTextTableFollows()
    {
        Run("click LanguageMenu ChooseLanguage 1");
        Assert.Equal("Jogar", Text("Play"));
        // Restart sets firstTime again, so the language menu is shown once more.
        Restart();
        Run("click LanguageMenu ChooseLanguage 0");
        Assert.Equal("Play", Text("Play"));
    }

    [Fact]
    public void LoadingPanelShowsProgressAndHidesOnceLoaded()
    {
        Run("click LanguageMenu ChooseLanguage 0");
        Assert.True(Active("LoadingPanel"));
        // Halfway through loading, the fill amount of 0.5 and the text 50% must agree.
        Assert.Equal(0.5f, Get<Image>("Fill").fillAmount);
        Assert.Equal("50%", Get<Text>("Progress").text);
        Run("wait 1.5");
        Assert.Equal(1, Get<Image>("Fill").fillAmount);
        Assert.Equal("100%", Get<Text>("Progress").text);
        Assert.False(Active("LoadingPanel"));
        Assert.True(Active("Loading") && Active("ModeMenu"));
    }

    [Fact]
    public void PlayGamesShowsBoardsWhenSignedIn()
    {
        // When signed in, one sign-in line appears and each board opens exactly once.
        Run("click LanguageMenu ChooseLanguage 0", "wait 1.5", "click GPServices ShowLeaderboard", "click GPServices ShowAchievements");
        Assert.Equal(1, Lines("sign-in succeeded"));
        Assert.Equal(1, Lines("Play Games: leaderboard YOUR_LEADERBOARD_ID"));
        Assert.Equal(1, Lines("Play Games: achievements unlocked"));
    }

    [Fact]
    public void NotSignedInBoardsStartSignInAndReportsDoNothing()
    {
        PlayGamesPlatform.refuseSignIn = true;
        StartMatch(4);
        Run("click GPServices ShowLeaderboard", "click GPServices ShowAchievements");
        // In knockout mode this miss ends the match and attempts the reports, which must not reach
        // the service.
        Miss();
        Assert.True(Active("GameoverMenu"));
        Assert.Equal(1, Lines("sign-in refused"));
        Run("click UI QuitToMenu", "wait 2", "click GPServices ShowLeaderboard", "click GPServices ShowAchievements");
        // The refused sign-in lines grow from one to four over the return to the menu and the two
        // button presses.
        Assert.Equal(4, Lines("sign-in refused"));
        Assert.DoesNotContain("Play Games: leaderboard", Output);
        Assert.DoesNotContain("Play Games: achievement", Output);
        Assert.DoesNotContain("Play Games: score", Output);
    }

    [Fact]
    public void SharingLogsInFirstThenPostsTheGoals()
    {
        StartMatch(4);
        Goal();
        Miss();
        Run("click SocialMedia Share");
        // Share writes nothing before a provider has been chosen.
        Assert.DoesNotContain("Soomla", Output);
        Run("click SocialMedia SetFacebookProvider", "click SocialMedia Share");
        Assert.Contains("Soomla: logged in to Facebook\nSoomla: Facebook story: ", Output);
        Assert.Contains("I have just scored 1 .", Output);

        // The next match's login shares from that match's manager alone.
        Run("click UI QuitToMenu", "wait 2");
        StartMatch(4);
        Goal();
        Miss();
        Run("click SocialMedia SetTwitterProvider", "click SocialMedia Share");
        Assert.Contains("Soomla: logged in to Twitter\nSoomla: Twitter status: I have just scored 1 goals", Output);
        // The Facebook story count stays at one, so the earlier match's provider does not post
        // again.
        Assert.Equal(1, Lines("Facebook story"));
        Run("click SocialMedia Share");
        // A second Share reuses the existing login and posts again.
        Assert.Equal(1, Lines("logged in to Twitter"));
        Assert.Equal(2, Lines("Twitter status"));
    }

    [Fact]
    public void VideoAdShowsOnlyWhenReady()
    {
        StartMatch(4);
        Miss();
        Run("click Ads ShowVideoAd");
        // Readiness is cleared, so the second click must not play an ad.
        Advertisement.ready = false;
        Run("click Ads ShowVideoAd");
        Assert.Equal(1, Lines("Ads: a video ad played"));
    }

    [Fact]
    public void TweenExampleMovesTurnsGrowsAndColoursTheButton()
    {
        Run("load Tween", "wait 3.2");
        // The angle is compared to three decimal places. At 3.2 seconds the button is expected to
        // be turned 90 degrees.
        Assert.Equal(90, Get<RectTransform>("Button").localEulerAngles.z, 3);
        Run("wait 2");
        RectTransform button = Get<RectTransform>("Button");
        // By 5.2 seconds every tween has finished at its end value.
        Assert.Equal(new Vector2(200, -100), button.anchoredPosition);
        Assert.Equal(0, button.localEulerAngles.z, 3);
        Assert.Equal(new Vector3(2, 2, 2), button.localScale);
        Assert.Equal(Color.green, Get<Image>("Button").color);
        Assert.Equal(1, Program.Find("Example").transform.position.y);
        // The trailing newline stops a longer value that starts with 0.5 from matching.
        Assert.Contains("volume:0.5\n", Output);
    }

    [Fact]
    public void TweenExampleWithNoButtonLogsTheErrorAndTweensNothing()
    {
        // Registers a scene holding only an Example object with UIExampleCS and no button
        // assigned.
        Engine.AddScene("NoButton", () => new GameObject("Example").AddComponent<UIExampleCS>());
        Run("load NoButton", "wait 2");
        Assert.Contains("Error: Button not assigned!", Output);
        // Y position 0 and the missing volume line show that no tween started after the error.
        Assert.Equal(0, Program.Find("Example").transform.position.y);
        Assert.DoesNotContain("volume:", Output);
    }
}
