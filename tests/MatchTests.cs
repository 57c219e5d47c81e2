/*
 * Drives the example game with scripted commands (clicks, swipes, waits and collision hits) and
 * checks the menus, match setup, kicking, scoring and each game mode's end condition. Each test
 * inherits a freshly restarted world and captured console output from Play. Most tests begin with
 * StartMatch, which picks a mode index and a team index before the match starts. Achievement and
 * score reports are checked by counting lines of that output, so an assertion of exactly one line
 * also shows that a report was not repeated.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MatchTests : Play
{
    [Fact]
    public void MenusChooseModeAndTeamThenStartTheMatch()
    {
        // Choosing language 0 and waiting 1.5 seconds gets past the loading panel. BuyButton is
        // pressed before StartGame, so its output line is already present when the prefix is
        // checked.
        Run("click LanguageMenu ChooseLanguage 0", "wait 1.5", "click ModeMenu ChooseGamemode 2", "click MainUI HideMenu ModeMenu",
            "click MainUI ShowMenu TeamMenu", "click TeamMenu ChooseTeam 2", "click MainUI BuyButton");
        Assert.Equal(2, UIModeMenu.GamemodeIndex);
        Assert.False(Active("ModeMenu"));
        Assert.Equal("Samoa", UITeamMenu.ChoosenTeamName);
        // The player sprite is expected to change as soon as the team is chosen, before the match
        // starts.
        Assert.Equal("Samoa_Main.0000", Get<Image>("PlayerImage").sprite.name);
        // Only this prefix of the output line is matched, so any identifier that follows it
        // passes.
        Assert.Contains("opened http://play.google.com/store/apps/details?id=", Output);

        Run("click MainUI StartGame");
        Assert.False(Active("TeamMenu"));
        Assert.True(GameManager.Instance != null);
    }

    [Fact]
    public void MatchSetupFollowsTeamAndMode()
    {
        StartMatch(3, 1);
        GameManager manager = GameManager.Instance;
        AudioSource crowd = manager.GetComponent<AudioSource>();
        Assert.Equal("Fiji", crowd.clip.name);
        Assert.True(crowd.isPlaying);
        // Field reads private fields by name, so renaming _playerMatUniform or its sibling fields
        // breaks these assertions at run time rather than at compile time.
        Assert.Equal("Fiji 10", ((Material)Field(manager, "_playerMatUniform")).mainTexture.name);
        Assert.Equal("BlackSkin", ((Material)Field(manager, "_playerMatSkin")).mainTexture.name);
        // The hair texture must be present exactly when PlayerHead is active, whichever way the
        // chosen team sets it.
        Assert.Equal(Active("PlayerHead"), ((Material)Field(manager, "_playerMatHair")).mainTexture != null);
        // Gravity is compared as an exact float, so any change to the value set at match start
        // must be mirrored here.
        Assert.Equal(-2.5f, Physics.gravity.y);
        Assert.Equal(GameManager.GamemodeTypes.THREE_LIVES, manager.GamemodeType);
        Assert.Equal("Fiji", Get<Image>("Flag").sprite.name);
        Assert.Equal("Fiji", Get<Text>("TeamName").text);
        // The timer stays hidden in this mode, unlike mode 1 in the sixty-second test.
        Assert.False(Active("Timer"));
    }

    [Theory]
    [InlineData(0, "WhiteSkin")]
    [InlineData(2, "BrownSkin")]
    public void SkinFollowsTeam(int team, string skin)
    {
        // Team 1 gives BlackSkin in the setup test, and these cases cover two other team indices.
        StartMatch(3, team);
        Assert.Equal(skin, ((Material)Field(GameManager.Instance, "_playerMatSkin")).mainTexture.name);
    }

    [Fact]
    public void LongUpwardSwipeKicksAfterTheKickAnimation()
    {
        StartMatch(3);
        // One second after release, the kick animation is still playing and the ball has no
        // forward speed, so the force comes only after the animation.
        Run("swipe 540 300 540 1300", "wait 1");
        Assert.Equal("shooter", Get<Animation>("Player").playing);
        Assert.Equal(0, Get<Rigidbody>("Ball").velocity.z);
        // A second release during the kick animation adds no second force.
        Run("swipe 540 300 540 1300", "wait 2");
        Vector3 velocity = Get<Rigidbody>("Ball").velocity;
        Assert.True(velocity.y > 0);
        // A forward speed of exactly 15 also shows that the second release did not add a second
        // force.
        Assert.Equal(15, velocity.z);
        Assert.True(Get<AudioSource>("Ball").isPlaying);
    }

    [Fact]
    public void ShortDownwardOrSecondSwipesKickNothing()
    {
        StartMatch(3);
        // The first swipe is short and diagonal and the second runs downward from 1300 to 300.
        // Neither gives the ball forward speed.
        Run("swipe 540 300 700 500", "wait 2", "swipe 540 1300 540 300", "wait 2");
        Assert.Equal(0, Get<Rigidbody>("Ball").velocity.z);
        Run("swipe 540 300 1300 400", "wait 2");
        Vector3 sideways = Get<Rigidbody>("Ball").velocity;
        // A long swipe that runs mostly to the right gives positive x and an upward speed of
        // exactly 10.
        Assert.True(sideways.x > 0 && sideways.y == 10);
        Run("swipe 540 300 540 1300", "wait 2");
        // Once the ball has been kicked, another swipe leaves its velocity unchanged until the
        // ball is reset.
        Assert.Equal(sideways, Get<Rigidbody>("Ball").velocity);
    }

    [Fact]
    public void GoalIsCountedAndTheHundredthUnlocksGoalFarmer()
    {
        StartMatch(3);
        Kick();
        Run("hit Goal");
        Assert.Equal("1", Get<Text>("Goals").text);
        Assert.Equal("1", Get<Text>("Shots").text);
        Assert.Equal("happy", Get<Animation>("Player").playing);
        // Goal hits keep counting without new kicks: 98 more hits bring the total to 99, and still
        // no achievement line appears.
        for (int i = 2; i < 100; i++) Run("hit Goal");
        Assert.DoesNotContain("GOAL_FARMER", Output);
        Run("hit Goal");
        // The hundredth goal reports the achievement once, at progress 100.
        Assert.Equal(1, Lines("GOAL_FARMER_ACHIEVEMENT_ID at 100"));
    }

    [Fact]
    public void MissIsCountedAndTheBallIsPlacedOnASpawnRowReadyAgain()
    {
        StartMatch(3);
        Kick();
        // A bounce is a second contact of the same miss.
        Run("hit Field", "wait 0.5", "hit Field");
        // The sad animation starts at the miss. The counters and the reset are checked only after
        // the 5 second wait.
        Assert.Equal("sad", Get<Animation>("Player").playing);
        Run("wait 5");
        PlayerShooting ball = PlayerShooting.Instance;
        // Two Field contacts still count as a single failed shot.
        Assert.Equal(1, ball.FailedShoots);
        Assert.Equal("1", Get<Text>("Shots").text);
        Assert.Equal("idle", Get<Animation>("Player").playing);
        Assert.True(Active("Background"));
        Assert.False(Get<Animator>("UI").bools["IsFadingOut"]);
        Rigidbody body = Get<Rigidbody>("Ball");
        Assert.True(body.freezeRotation);
        Assert.Equal(new Vector3(0, 0, 0), body.velocity);
        // PlayerPos, BallPos and the camera position are flattened into nine comma-joined numbers,
        // so (0,1,2), (3,4,5) and (6,7,8) give "0,1,2,3,4,5,6,7,8". A row must begin with that
        // text followed by a comma.
        string spawn = string.Join(",", new[] { ball.PlayerPos, ball.BallPos, Camera.main.transform.position }
            .SelectMany(v => new[] { v.x, v.y, v.z }));
        // The file is read from the test binaries' directory, so it has to be copied there
        // alongside the test assembly.
        string[] rows = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources/TextFiles/VectorPos.txt"));
        Assert.Contains(rows, row => row.StartsWith(spawn + ","));

        Kick();
        Assert.Equal(15, body.velocity.z);
        // Raising TotalShoots to 149 lets this single miss be the one expected to report the shot
        // achievement, without playing that many shots.
        ball.TotalShoots = 149;
        Run("hit Field", "wait 5");
        Assert.Equal(1, Lines("SHOT_MANIAC_ACHIEVEMENT_ID at 100"));
    }

    [Fact]
    public void ThreeLivesGoesOnAfterTwoMissesAndEndsAtTheThird()
    {
        StartMatch(3);
        Miss();
        Miss();
        Assert.False(Active("GameoverMenu"));
        // After two misses the match is still running at normal speed.
        Assert.Equal(1, Time.timeScale);
        Miss();
        Assert.True(Active("GameoverMenu"));
        Assert.Equal(1, Lines("THREE_LIVES_ACHIEVEMENT_ID at 100"));
    }

    [Fact]
    public void SixtySecondsEndsOnceSixtySecondsHaveRun()
    {
        StartMatch(1);
        Assert.True(Active("TimerText"));
        // The timer already reads 0:59 after the 0.1 second wait in StartMatch.
        Assert.Equal("0:59", Get<Text>("TimerText").text);
        Run("wait 59");
        Assert.False(Active("GameoverMenu"));
        // The match survives 59 seconds, and the sixtieth second ends it.
        Run("wait 1");
        Assert.True(Active("GameoverMenu"));
        Assert.Equal(1, Lines("TIME_ACHIEVEMENT_ID at 100"));
    }

    [Fact]
    public void KnockoutEndsAtTheFirstMissAndReportsOnce()
    {
        StartMatch(4);
        // A goal alone does not end a knockout match.
        Goal();
        Assert.False(Active("GameoverMenu"));
        Miss();
        Assert.True(Active("GameoverMenu"));
        // Game over freezes time. The further wait is where both reports are expected to appear,
        // each exactly once.
        Assert.Equal(0, Time.timeScale);
        Run("wait 1");
        Assert.Equal(1, Lines("KNOCKOUT_ACHIEVEMENT_ID at 100"));
        Assert.Equal(1, Lines("score 1 posted"));
    }

    [Fact]
    public void OneHundredEndsAtTheHundredthShot()
    {
        StartMatch(2);
        // Ninety-nine earlier shots plus this miss make the hundredth shot.
        PlayerShooting.Instance.TotalShoots = 99;
        Miss();
        Assert.True(Active("GameoverMenu"));
        Assert.Equal(1, Lines("BERSERKER_ACHIEVEMENT_ID at 100"));
    }

    [Fact]
    public void PauseStopsTimeAndQuitGoesBackThroughTheSplashToTheMenu()
    {
        StartMatch(3);
        // PauseGame toggles: the first click pauses and the second resumes.
        Run("click UI PauseGame");
        Assert.True(Active("PauseMenu"));
        Assert.Equal(0, Time.timeScale);
        Run("click UI PauseGame");
        Assert.False(Active("PauseMenu"));
        Assert.Equal(1, Time.timeScale);

        // Quitting passes through the splash. Because firstTime is now false, the language menu is
        // skipped, the GameManager is gone and exactly one MainUI remains.
        Run("click UI QuitToMenu", "wait 2");
        Assert.False(UILanguageMenu.firstTime);
        Assert.Null(Program.Find("LanguageMenu"));
        Assert.Null(Program.Find("GameManager"));
        Assert.True(Active("ModeMenu"));
        Assert.Single(Engine.Objects, go => go.name == "MainUI");
        Assert.False(Active("LoadingPanel"));
    }
}
