/*
 * Plays full runs in a shared example scene to check the game-over screen. The tests cover when it
 * appears relative to the interstitial, what it reports to analytics and the leaderboard, and
 * which offers it picks for ready ads, gems, unlocked skills and best runs. They also cover
 * revival through a rewarded video and the input lock after Play. The constructor runs before
 * every test, builds the scene once per process and then returns any state an earlier test left
 * behind to the main menu. Helpers start a run, kill the player and let enough frames pass for the
 * screen's animations.
 */
using System.IO;
using System.Linq;
using AppAdvisory.social;
using Assets.Classes.Core;
using Assets.Classes.Core.States;
using Assets.Classes.Foundation.Extensions;
using Assets.Classes.Game.Customization.Emoji;
using Assets.Classes.Game.External.Ads;
using Assets.Classes.Game.External.Ads.Telbetor;
using Assets.Classes.Game.GameStates;
using Assets.Classes.Game.IOMain;
using Assets.Classes.Game.PowerUps;
using Assets.Classes.Game.Revival;
using Assets.Classes.Game.Sound;
using Assets.Classes.Game.UI.UIGameOver;
using Assets.Classes.Game.Units;
using EasyMobile;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Analytics;
using Xunit;

public class GameOverTests
{
    /// <summary>
    /// Set on the first constructor call; xUnit creates a new instance for each test, and this flag
    /// keeps the scene and the prefs file from being built again.
    /// </summary>
    static bool built;

    static GameOver Over
    {
        get { return ExampleScene.GameOverState; }
    }

    static GameStateBase Current
    {
        get { return SingletonEntity<GameStates>.Instance.CurrentState; }
    }

    // One scene for the process; each test starts in the menu with no ads ready and no gems.
    public GameOverTests()
    {
        if (!built)
        {
            built = true;
            // A fixed temporary file that is cleared at once, so prefs stored by an earlier
            // process are gone.
            EngineHost.PlayerPrefsPath = Path.Combine(Path.GetTempPath(), "gameover-tests-playerprefs.txt");
            PlayerPrefs.DeleteAll();
            ExampleScene.Build();
            EngineHost.RunFrames(5);
        }
        // A test that ended mid-run is killed first, and a game-over screen is then left through
        // Play, so every test starts from the menu.
        if (Current is Gameplay)
        {
            DieAndShowGameOver();
        }
        if (Current is GameOver)
        {
            Over.OnPlayClick();
            EngineHost.RunFrames(60);
        }
        // Ads and gems are reset after the menu is reached, so a test's offers depend only on what
        // that test sets up.
        AdManager.SetInterstitialAdReady(false);
        AdManager.SetRewardedAdReady(false);
        SingletonEntity<TelbetorAdsController>.Instance.HideSquareAd();
        GemPowerUp.StoredGems = 0;
    }

    static void StartRun()
    {
        GameState<MainMenu>.Instance.OnPlayClick();
        EngineHost.RunFrames(10);
    }

    static void DieAndShowGameOver()
    {
        Unit.Player.StartDie(UnitDieReason.Suicude);
        // 150 frames cover the death and the screen's show animations.
        EngineHost.RunFrames(150);
    }

    static void Hold(KeyCode key, int frames)
    {
        EngineHost.PressKey(key);
        EngineHost.RunFrames(frames);
        EngineHost.ReleaseKey(key);
    }

    // The shown offers from the top row down.
    static UIGameOverOfferType[] ShownOffers()
    {
        // Hidden offers are left out, and a higher anchored y counts as an earlier row.
        return Over.Offsers.Where(o => o.gameObject.activeSelf)
            .OrderByDescending(o => o.transform.rectTransform().anchoredPosition.y)
            .Select(o => o.OffserType).ToArray();
    }

    static void RunUntil(System.Func<bool> condition)
    {
        // At most 120 frames pass, and the final assert fails the test if the condition still does
        // not hold.
        for (int i = 0; i < 120 && !condition(); i++)
        {
            EngineHost.RunFrame();
        }
        Assert.True(condition());
    }

    [Fact]
    public void DeathShowsGameOverAfterTheInterstitialAndPlayGoesBackToTheMenu()
    {
        AdManager.SetInterstitialAdReady(true);
        StartRun();

        // The game-over state becomes current at the moment of death, before any frame runs.
        Unit.Player.StartDie(UnitDieReason.Suicude);

        Assert.IsType<GameOver>(Current);
        float territory = ExampleScene.GameplayState.PlayerTerritory;
        var sent = Analytics.SentEvents.Last(e => e.Name == "GameOver");
        Assert.Equal(territory, (float)sent.Data["PlayerTerritory"]);
        Assert.True((int)sent.Data["AverageFPS"] > 0);
        // The leaderboard receives the territory times 100 as an int, so 0.1234 would be reported
        // as 12.
        Assert.Equal((int)(territory * 100f), LeaderboardManager.ReportedScores.Last());
        Assert.True(Over.NoAdsButton.activeSelf);
        Assert.True(Over.BlackScreen.enabled);

        // After 150 frames the screen and the Play button are at full scale and the black screen
        // is gone.
        EngineHost.RunFrames(150);
        Assert.Equal(Vector3.one, Over.Canvas.transform.localScale);
        Assert.Equal(1f, Over.PlayButton.transform.localScale.y, 3);
        Assert.False(Over.BlackScreen.enabled);

        Over.OnPlayClick();
        // Play pauses time and shows the black screen; the pause measured in real time lasts about
        // a quarter second before the menu returns with time running again.
        RunUntil(() => Time.timeScale == 0f);
        Assert.True(Over.BlackScreen.enabled);
        float pauseStart = Time.realtimeSinceStartup;
        RunUntil(() => Current is MainMenu);

        Assert.InRange(Time.realtimeSinceStartup - pauseStart, 0.24f, 0.27f);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Over.BlackScreen.enabled);
        Assert.False(Over.Canvas.activeSelf);
        Assert.False(Unit.Player.IsDeath);
    }

    [Fact]
    public void RewardedVideoRevivesThePlayerOnItsStoredTerritory()
    {
        AdManager.SetRewardedAdReady(true);
        StartRun();
        // The four held keys steer a loop that the test expects to end the run.
        Hold(KeyCode.RightArrow, 60);
        Hold(KeyCode.UpArrow, 30);
        Hold(KeyCode.LeftArrow, 30);
        Hold(KeyCode.DownArrow, 60);
        Assert.IsType<GameOver>(Current);
        EngineHost.RunFrames(150);
        Assert.Equal(UIGameOverOfferType.RewardedVideo, ShownOffers()[0]);
        // Sorted by x and then y so it can be compared element by element with the player's
        // territory after revival.
        var stored = RevivalData.StoredData.PlayerTerritory.RawTerriotory.OrderBy(i => i.x).ThenBy(i => i.y);
        var offer = (UIGameOverRewardedVideoOffser)Over.GetOfferByType(UIGameOverOfferType.RewardedVideo);

        // A video that is no longer ready at the click leaves the screen usable.
        AdManager.SetRewardedAdReady(false);
        offer.OnClick();
        // The lock is taken only when the video can actually be shown.
        Assert.False(Over.IsInputLocked);

        AdManager.SetRewardedAdReady(true);
        offer.OnClick();
        Assert.True(Over.IsInputLocked);
        EngineHost.RunFrames(2);

        Assert.IsType<Gameplay>(Current);
        Assert.Equal(stored, Unit.Player.GetTerritoryElements().Select(e => e.Index).OrderBy(i => i.x).ThenBy(i => i.y));
        Unit.Player.StartDie(UnitDieReason.Suicude);
        // A death after a revival reports WasRevived as true.
        Assert.True((bool)Analytics.SentEvents.Last(e => e.Name == "GameOver").Data["WasRevived"]);
    }

    [Fact]
    public void SquareAdTakesThePlaceOfEveryOtherOffer()
    {
        // A loaded square ad switches the video mode to the cross-promotion box and replaces every
        // other offer, even with 1000 gems stored.
        SingletonEntity<TelbetorAdsController>.Instance.OnSquareAdLoaded("");
        GemPowerUp.StoredGems = 1000;
        StartRun();
        DieAndShowGameOver();

        Assert.Equal(GameOverAdsScheme.GameOverVideoAdsMode.ShowCrossPromotionBox, Over.AdsScheme.VideoAds);
        Assert.Equal(new[] { UIGameOverOfferType.SquareAd }, ShownOffers());
    }

    [Fact]
    public void SkillUnlockedInTheRunIsOfferedOnceInPlaceOfTheEmoji()
    {
        // 99 games played and 1000 gems set up a run in which the test expects a new skill to
        // appear above the free gift.
        IOGameData.GamesPlayed = 99;
        GemPowerUp.StoredGems = 1000;
        StartRun();
        DieAndShowGameOver();

        var shown = ShownOffers();
        Assert.Equal(new[] { UIGameOverOfferType.NewSkill, UIGameOverOfferType.FreeGift }, shown.Take(2));
        Assert.Equal(3, shown.Length);
        // Asking again for the same game over no longer includes the skill, so it is offered only
        // once.
        Assert.DoesNotContain(UIGameOverOfferType.NewSkill, Over.GetOffsersToShowInThisGameOver());
    }

    [Fact]
    public void EmojiOfferNeedsTheGemsAndTakesThePlaceOfTheFreeGift()
    {
        StartRun();
        DieAndShowGameOver();
        Assert.Equal(UIGameOverOfferType.FreeGift, ShownOffers()[0]);

        // Exactly the emoji price is enough for the emoji offer, which then takes first place and
        // pushes out the free gift.
        GemPowerUp.StoredGems = SingletonEntity<EmojiPurchaseProcessor>.Instance.EmojiPrice;
        var offers = Over.GetOffsersToShowInThisGameOver();

        Assert.Equal(UIGameOverOfferType.NewEmoji, offers[0]);
        Assert.DoesNotContain(UIGameOverOfferType.FreeGift, offers);
    }

    [Fact]
    public void SmallOffersFillTheListToThreeWithShareOnABestRun()
    {
        // A best territory of 0 makes this run a best run, so Share is always the second of three
        // offers.
        IOGameData.BestTerritory = 0f;
        StartRun();
        DieAndShowGameOver();

        for (int i = 0; i < 10; i++)
        {
            var offers = Over.GetOffsersToShowInThisGameOver();
            Assert.Equal(3, offers.Count);
            Assert.Equal(UIGameOverOfferType.Share, offers[1]);
        }

        // With a best of 100, the second offer varies between calls but never repeats the third
        // within one list.
        IOGameData.BestTerritory = 100f;
        var picks = Enumerable.Range(0, 20).Select(i => Over.GetOffsersToShowInThisGameOver()).ToList();
        Assert.All(picks, offers => Assert.NotEqual(offers[1], offers[2]));
        Assert.True(picks.Select(offers => offers[1]).Distinct().Count() > 1);
    }

    [Fact]
    public void PlayLocksEveryButtonButSoundUntilTheNextGameOver()
    {
        StartRun();
        DieAndShowGameOver();
        int shares = MobileNativeShare.SharedMessages.Count;
        int urls = Application.OpenedURLs.Count;
        int leaderboards = PlayGamesPlatform.Instance.LeaderboardUIRequests;

        // After Play, share, like and leaderboard do nothing, but sound still toggles, as the
        // later muted check shows.
        Over.OnPlayClick();
        Over.OnShareClick();
        Over.OnLikePublisherClick();
        Over.OnLeaderboardClick();
        Over.OnSoundClick();
        EngineHost.RunFrames(60);

        Assert.True(SingletonEntity<SoundManager>.Instance.IsMuted);
        // Sound is unmuted again so later tests find it as before.
        Over.OnSoundClick();
        Assert.IsType<MainMenu>(Current);
        Assert.Equal(shares, MobileNativeShare.SharedMessages.Count);
        Assert.Equal(urls, Application.OpenedURLs.Count);
        Assert.Equal(leaderboards, PlayGamesPlatform.Instance.LeaderboardUIRequests);

        // The lock is released at the next game over, so each counter rises by exactly one.
        StartRun();
        DieAndShowGameOver();
        Over.OnShareClick();
        Over.OnLikePublisherClick();
        Over.OnLeaderboardClick();
        EngineHost.RunFrames(5);

        Assert.Equal(shares + 1, MobileNativeShare.SharedMessages.Count);
        Assert.Equal(urls + 1, Application.OpenedURLs.Count);
        Assert.Equal(leaderboards + 1, PlayGamesPlatform.Instance.LeaderboardUIRequests);
    }
}
