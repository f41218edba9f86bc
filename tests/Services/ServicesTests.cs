/*
 * Builds the example scene once for the class and checks each service through its singleton. The
 * services covered are the ads controller and its game-over scheme, the device ad provider's
 * callbacks, in-app purchases with the overlay and notifications they raise, social redirects,
 * sharing and the leaderboard, the rate dialog and bring-back notifications, analytics events,
 * sound effects and mute, and the spectrum generators and image pools. Tests share one scene and
 * one prefs file and run one at a time across the assembly, so some of them reset state that
 * others leave behind.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AppAdvisory.social;
using Assets.Classes.Core;
using Assets.Classes.Core.Events;
using Assets.Classes.Core.Storage;
using Assets.Classes.Game.External.Ads;
using Assets.Classes.Game.External.Ads.Telbetor;
using Assets.Classes.Game.External.Analytics;
using Assets.Classes.Game.External.InApp;
using Assets.Classes.Game.External.Social;
using Assets.Classes.Game.IOMain;
using Assets.Classes.Game.Skills;
using Assets.Classes.Game.Sound;
using Assets.Classes.Game.Sound.Spectrum;
using Assets.Classes.Game.Sound.Spectrum.Images;
using Assets.Classes.Game.Sound.Spectrum.Sprites;
using Assets.Classes.Game.UI;
using Assets.Classes.Game.UI.Notifications;
using EasyMobile;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Mode = Assets.Classes.Game.External.Ads.GameOverAdsScheme.GameOverVideoAdsMode;
using Pair = System.Collections.Generic.KeyValuePair<string, object>;
using Sent = UnityEngine.Analytics.Analytics;

namespace Services.Tests
{
    public class ServicesTests
    {
        /// <summary>
        /// Runs once before the first test, giving the class one temporary prefs file and one built
        /// scene that all its tests share.
        /// </summary>
        static ServicesTests()
        {
            EngineHost.PlayerPrefsPath = Path.GetTempFileName();
            ExampleScene.Build();
            EngineHost.RunFrame();
        }

        static T Get<T>() where T : MonoBehaviour
        {
            return SingletonEntity<T>.Instance;
        }

        [Fact]
        public void SchemeFollowsReadyAdsUntilNoAdsIsBought()
        {
            AdsController ads = Get<AdsController>();
            int completed = 0, bought = 0;
            GameMessenger.AddListener("InterstitalCompleted", () => completed++);
            GameMessenger.AddListener<IAPProduct>(InAppController.IAPSuccessfullEN, p => bought++);
            Assert.IsType<DeviceAdsProvider>(ads.Provider);

            AdManager.SetInterstitialAdReady(true);
            AdManager.SetRewardedAdReady(true);
            // With both ad kinds ready, the scheme asks for an interstitial and offers the
            // rewarded video.
            GameOverAdsScheme scheme = ads.ProcessGameOverEnter();
            Assert.True(scheme.ShouldShowInterstital);
            Assert.Equal(Mode.ShowRewadedVideoOffer, scheme.VideoAds);

            ads.ShowInterstital();
            EngineHost.RunFrames(2);
            // The interstitial shown through the provider and the one closed through
            // TelbetorAdsController each broadcast a completion, which brings the count to 2.
            Get<TelbetorAdsController>().OnInterstitielClosed("");
            Assert.Equal(2, completed);

            AdManager.SetRewardedAdReady(false);
            Get<TelbetorAdsController>().OnSquareAdLoaded("");
            // With no rewarded video and a loaded square ad, the scheme asks for no interstitial
            // and shows the cross-promotion box instead of the video offer.
            scheme = ads.ProcessGameOverEnter();
            Assert.False(scheme.ShouldShowInterstital);
            Assert.Equal(Mode.ShowCrossPromotionBox, scheme.VideoAds);

            // The next purchase is approved, so No Ads succeeds: one success broadcast, a NoAds
            // transaction, a hidden No Ads button and no ad units in the scheme.
            IAPManager.ApproveNextPurchase();
            ExampleScene.GameOverState.OnNoAdsClick();
            EngineHost.RunFrames(3);
            Assert.Equal(1, bought);
            Assert.True(Get<InAppController>().IsNoAdsInAppPurchased());
            Assert.Contains(Sent.Transactions, t => t.ProductId == "NoAds");
            Assert.False(ExampleScene.GameOverState.NoAdsButton.activeSelf);
            Assert.Equal(AdUnit.None, ExampleScene.GameOverState.AdsScheme.Units);
        }

        [Fact]
        public void AdCompletionRunsOnlyTheLatestCallbackSet()
        {
            DeviceAdsProvider provider = new DeviceAdsProvider();
            int earlier = 0, latest = 0;
            // Each setter replaces the callback set before it, so only the latest ones run: 2
            // calls in total and none for the earlier ones.
            provider.SetInterstitalCompletedCallback(() => earlier++);
            provider.SetInterstitalCompletedCallback(() => latest++);
            provider.SetRewardedVideoCompletedCallback(() => earlier++);
            provider.SetRewardedVideoCompletedCallback(() => latest++);

            // The No Ads test may have removed the ads already.
            PlayerPrefs.DeleteKey("EM_REMOVE_ADS");
            AdManager.SetInterstitialAdReady(true);
            AdManager.SetRewardedAdReady(true);
            provider.ShowInterstital();
            provider.ShowRewardedVideo();
            EngineHost.RunFrames(2);

            Assert.Equal(0, earlier);
            Assert.Equal(2, latest);
        }

        [Fact]
        public void UnpaidPurchaseHidesOverlayAndShowsFailureForAWhile()
        {
            IAPProduct failed = null;
            GameMessenger.AddListener<IAPProduct>(InAppController.IAPFailedEN, p => failed = p);
            GameObject overlay = Get<UIProcessingOverlay>().Overlay;
            Text text = NotificationController.Instance.Text;

            // With no approved purchase, the purchase fails: the overlay shows at once, is hidden
            // within a few frames, and the failure text stays up until about 130 frames have
            // passed.
            Get<InAppController>().PurchaseNoAds();
            Assert.True(overlay.activeSelf);
            EngineHost.RunFrames(3);
            Assert.False(overlay.activeSelf);
            Assert.Equal("NoAds", failed.Name);
            Assert.Equal("The purchase could not be completed.", text.text);
            Assert.True(text.gameObject.activeSelf);
            EngineHost.RunFrames(130);
            Assert.False(text.gameObject.activeSelf);
        }

        [Fact]
        public void BoughtAllSkillsUnlocksEverySkill()
        {
            IAPManager.ApproveNextPurchase();
            Get<InAppController>().PurchaseAllSkills();
            EngineHost.RunFrames(2);

            // A single purchase unlocks all three skills.
            Assert.All(new[] { SkillType.IncreaseSpeed, SkillType.IncreaseInvTime, SkillType.DoubleGems },
                skill => Assert.True(Get<SkillsManager>().IsSkillUnlocked(skill)));
        }

        [Fact]
        public void RestoreShowsRestoreText()
        {
            // The overlay stays up until the restore result arrives, and then the restore text is
            // shown.
            Get<InAppController>().RestorePurchases();
            Assert.True(Get<UIProcessingOverlay>().Overlay.activeSelf);
            EngineHost.RunFrames(2);
            Assert.False(Get<UIProcessingOverlay>().Overlay.activeSelf);
            Assert.Equal("Your purchases have been restored.", NotificationController.Instance.Text.text);
        }

        [Fact]
        public void RedirectsFollowTheRunnerRules()
        {
            SocialRedirect redirect = Get<SocialRedirect>();
            Application.OpenedURLs.Clear();
            redirect.Redirect(SocialRedirectType.Facebook);
            redirect.Redirect(SocialRedirectType.Twitter);
            redirect.Redirect(SocialRedirectType.RatingPage);
            // Each link is opened in call order, and the rating page opens as an intent address.
            Assert.Equal(new[] { "https://example.com/facebook", "https://example.com/twitter", "intent://rating/example" }, Application.OpenedURLs);

            StringWriter errors = new StringWriter();
            TextWriter stderr = Console.Error;
            RedirectData twitter = redirect.TwitterRedirect;
            // Without the Twitter data the redirect writes an error and opens nothing; stderr is
            // swapped to capture that error and restored before the assertions, along with the
            // data.
            redirect.TwitterRedirect = null;
            Console.SetError(errors);
            redirect.Redirect(SocialRedirectType.Twitter);
            Console.SetError(stderr);
            redirect.TwitterRedirect = twitter;
            Assert.Contains("Redirect->Twitter: data not found!", errors.ToString());
            // Still 3 URLs, because the failed redirect opened none.
            Assert.Equal(3, Application.OpenedURLs.Count);
        }

        [Fact]
        public void ShareAndLeaderboardReachTheirServices()
        {
            // The expected text shows the score cut to two decimals, 12.3456 becoming 12.34, and
            // the message ends with the store address for the platform.
            Get<SocialShareController>().ShareScoreAndThisFrameScreenshot(12.3456f);
            EngineHost.RunFrame();
            Assert.Contains(" 12.34% ", MobileNativeShare.SharedMessages.Last());
            Assert.EndsWith(Get<SocialRedirect>().GetAppStoreUrlForCurrentPlatform(), MobileNativeShare.SharedMessages.Last());

            int requests = PlayGamesPlatform.Instance.LeaderboardUIRequests;
            // int.MaxValue + 2 as a long is 2147483649, which narrows to int as -2147483647, that
            // is int.MinValue + 1, and that is the value the leaderboard receives.
            LeaderboardController.ReportScore(int.MaxValue + 2L);
            LeaderboardController.OpenUI();
            Assert.Equal(int.MinValue + 1, LeaderboardManager.ReportedScores.Last());
            Assert.Equal(requests + 1, PlayGamesPlatform.Instance.LeaderboardUIRequests);
        }

        [Fact]
        public void RatePopupTextsAndBringBackRules()
        {
            Assert.Equal("Rate Territory Game", EM_Settings.RatingRequest.AndroidRatingDialogContent.title);

            BringBackNotifications bringBack = Get<BringBackNotifications>();
            // With 5 games played, planning happens only after a game has been played in this
            // session and only while no notification is registered.
            IOGameData.GamesPlayed = 5;
            IOGameData.GamesPlayedInThisSession = 0;
            Assert.False(bringBack.ProcessInitialNotificationPlanningIfNeeded());
            IOGameData.GamesPlayedInThisSession = 1;
            Assert.True(bringBack.ProcessInitialNotificationPlanningIfNeeded());
            bringBack.IsNotificationRegistered = true;
            Assert.False(bringBack.ProcessInitialNotificationPlanningIfNeeded());
            // The flag is reset so later tests see no registered notification.
            bringBack.IsNotificationRegistered = false;
        }

        [Fact]
        public void RateDialogFreezesTheGameUntilAnsweredAndPostponeKeepsAsking()
        {
            RatePopup rate = Get<RatePopup>();
            // Postpone and then Refuse: each time the dialog pauses time behind the black screen
            // until it is answered, and the answer is sent as the Action of an analytics event.
            foreach (MobileNativeRatingRequest.UserAction answer in new[] { MobileNativeRatingRequest.UserAction.Postpone, MobileNativeRatingRequest.UserAction.Refuse })
            {
                rate.ShowIfNeeded();
                Assert.True(rate.WasShowedInPreviousCall);
                Assert.Equal(0, Time.timeScale);
                Assert.True(rate.BlackScreen.enabled);

                MobileNativeRatingRequest.AnswerRatingDialog(answer);
                EngineHost.RunFrames(20);
                Assert.Equal(1, Time.timeScale);
                Assert.False(rate.BlackScreen.enabled);
                Assert.Equal(answer, Sent.SentEvents.Last().Data["Action"]);
            }

            // After a refusal the dialog is no longer shown and rating requests are disabled.
            rate.ShowIfNeeded();
            Assert.False(rate.WasShowedInPreviousCall);
            Assert.True(MobileNativeRatingRequest.IsRatingRequestDisabled());
        }

        [Fact]
        public void AnalyticsEventsKeepTheirData()
        {
            // Events given as a bare name, a dictionary, key-value pairs or an AnalyticsEvent with
            // text data all reach the sent list in call order with their data as keys.
            Sent.SentEvents.Clear();
            AnalyticsController.SendEvent("A");
            AnalyticsController.SendEvent("B", new Dictionary<string, object> { { "k", 1 } });
            AnalyticsController.SendEvent("C", new Pair("x", 2), new Pair("y", 3));
            AnalyticsEvent.AnalyticsTextData n = new AnalyticsEvent.AnalyticsTextData { Name = "n", Value = "v" };
            AnalyticsController.SendEvent(new AnalyticsEvent { Name = "D", Data = new List<AnalyticsEvent.AnalyticsTextData> { n } });

            Assert.Equal(new[] { "A", "B", "C", "D" }, Sent.SentEvents.Select(e => e.Name));
            Assert.Equal(3, Sent.SentEvents[2].Data["y"]);
            Assert.Equal("v", Sent.SentEvents[3].Data["n"]);
            // Two pairs with the same key are rejected with an ArgumentException.
            Assert.Throws<ArgumentException>(() => AnalyticsController.SendEvent("E", new Pair("x", 1), new Pair("x", 2)));
        }

        [Fact]
        public void SfxPlaysOnItsChannelAt65PercentUnlessMuted()
        {
            SoundManager sound = Get<SoundManager>();
            sound.IsMuted = false;
            SoundFx fx = new SoundFx { Clip = ExampleScene.CreatePlaceholderClip("fx", 0.5f), Volume = 0.8f };
            // Channel 1 plays on SfxSourceChanell2 with the given pitch of 1.5 and channel 7 on
            // SfxSource with pitch 1; the volume is 0.8 × 0.65 = 0.52.
            sound.PlaySfx(fx, 1, 1.5f);
            sound.PlaySfx(fx, 7);
            Assert.True(sound.SfxSourceChanell2.isPlaying && sound.SfxSource.isPlaying);
            Assert.Equal(0.52f, sound.SfxSourceChanell2.volume, 4);
            Assert.Equal(1.5f, sound.SfxSourceChanell2.pitch);
            Assert.Equal(1f, sound.SfxSource.pitch);
            sound.StopAllSounds();
            Assert.False(sound.SfxSource.isPlaying || sound.SfxSourceChanell2.isPlaying);

            // Muting is stored under SoundMuted, the refreshed icon shows its off sprite, and an
            // effect on channel 2 leaves SfxSourceChanell3 silent; the second switch unmutes
            // again.
            sound.SwitchMuted();
            UISoundIcon.RefreshStatesGlobal();
            sound.PlaySfx(fx, 2);
            Assert.True(new PlayerPrefsGameDatabase().GetBool("SoundMuted"));
            Assert.Same(ExampleScene.SoundIcon.SoundOffSprite, ExampleScene.SoundIcon.Icon.sprite);
            Assert.False(sound.SfxSourceChanell3.isPlaying);
            sound.SwitchMuted();
        }

        [Fact]
        public void OnlyTheChosenGeneratorPeaksInTheTonesBand()
        {
            Get<SoundManager>().IsMuted = false;
            // The gameplay preset disables the menu generator, whose data must then stay unchanged
            // while the tone plays.
            Get<SpectrumManager>().EnableImageGeneratorWithPreset(SpectrumGeneratorBase.SpectrumMeshGeneratorPreset.ForGameplay);
            Assert.False(ExampleScene.MenuSpectrumGenerator.enabled);
            float[] menuData = ExampleScene.MenuSpectrumGenerator.CurrentData.ToArray();

            // Band 10 of a 512-sample transform.
            AudioClip tone = AudioClip.Create("tone", 88200, 1, 44100, false);
            // sin(2π·10·i/512) completes 10 cycles in every 512 samples, so its energy falls in
            // bin 10; 88200 samples at 44100 Hz last 2 seconds.
            tone.SetData(Enumerable.Range(0, 88200).Select(i => Mathf.Sin(2f * Mathf.PI * 10f * i / 512f)).ToArray(), 0);
            Get<SoundManager>().PlaySfx(new SoundFx { Clip = tone, Volume = 1f });
            EngineHost.RunFrames(40);
            Get<SoundManager>().StopAllSounds();

            // Only the first 16 values are compared; both the data peak and the tallest of the 16
            // bar scales are at index 10, and every scale lies between 0.1 and 2.
            float[] data = ExampleScene.GameplaySpectrumGenerator.CurrentData.Take(16).ToArray();
            Assert.Equal(10, Array.IndexOf(data, data.Max()));
            Assert.Equal(menuData, ExampleScene.MenuSpectrumGenerator.CurrentData);
            List<float> scales = ExampleScene.GameplaySpectrum.Images.Select(i => i.transform.localScale.y).ToList();
            Assert.Equal(16, scales.Count);
            Assert.Equal(10, scales.IndexOf(scales.Max()));
            Assert.All(scales, s => Assert.InRange(s, 0.1f, 2f));
        }

        [Fact]
        public void BarsComeFromThePoolWithinTheSpawnLimitAndGoBack()
        {
            SpectrumImageRenderer bars = ExampleScene.MenuSpectrum;
            SpectrumImagesPool pool = Get<SpectrumImagesPool>();
            // The template image serves as the first bar, so a renderer takes one bar fewer from
            // the pool than it shows.
            Assert.Same(bars.TemplateImage, bars.Images[0]);
            Assert.Equal(60f, bars.Images[3].rectTransform.anchoredPosition.x, 3);
            Assert.Equal(19f, bars.Images[3].rectTransform.sizeDelta.x, 3);
            // The menu bars took 15 images from the pool, so 25 of its 40 are free.
            Assert.Equal(25, pool.FreeImages.Count);

            // A new frame starts the per-frame spawn count over, so 15 spawns succeed and the 16th
            // returns null at the limit of 15.
            EngineHost.RunFrame();
            List<Image> spawned = Enumerable.Range(0, 16).Select(i => pool.SpawnImage()).ToList();
            Assert.Null(spawned[15]);
            pool.DespawnImages(spawned.Take(15).ToList());
            // Despawning the 15 and destroying the menu bars return 15 images each, so after two
            // frames all 40 are free and inactive.
            UnityEngine.Object.Destroy(bars.gameObject);
            EngineHost.RunFrames(2);
            Assert.Equal(40, pool.FreeImages.Count);
            Assert.All(pool.FreeImages, i => Assert.False(i.gameObject.activeSelf));

            SpectrumSpritesPool sprites = Get<SpectrumSpritesPool>();
            SpriteRenderer sprite = sprites.SpawnImage();
            Assert.True(sprite.gameObject.activeSelf);
            // The sprite pool had 20 free, and spawning one leaves 19.
            Assert.Equal(19, sprites.FreeImages.Count);
            sprites.DespawnImages(new[] { sprite });
            Assert.False(sprite.gameObject.activeSelf);

            Get<SpectrumImagesPoolSwitcher>().Switch();
            Assert.False(pool.gameObject.activeSelf);
            Get<SpectrumImagesPoolSwitcher>().Switch();

            // Over the spawn limit, the bars still missing are spawned in the next frames.
            GameObject moreBars = new GameObject("MoreBars");
            moreBars.AddComponent<RectTransform>();
            SpectrumImageRenderer more = moreBars.AddComponent<SpectrumImageRenderer>();
            more.TemplateImage = new GameObject("Bar").AddComponent<Image>();
            // At 5 spawns a frame, the new renderer's 15 pooled bars arrive over 3 frames; with
            // its template that makes 16 bars, and the pool goes from 40 free to 25.
            pool.MaxImagesSpawnPerFrame = 5;
            EngineHost.RunFrames(5);
            pool.MaxImagesSpawnPerFrame = 15;
            Assert.Equal(16, more.Images.Count);
            Assert.Equal(25, pool.FreeImages.Count);
        }

        [Fact]
        public void AnImageSpawnedAgainBeforeItsDeactivationStaysActive()
        {
            GameObject pools = new GameObject("Pools");
            pools.SetActive(false);
            SpectrumImagesPool images = pools.AddComponent<SpectrumImagesPool>();
            images.ImagesCount = 1;
            // With zero deactivations allowed per frame, a despawned image is never deactivated,
            // so spawning again hands back the same object, and it is still active two frames
            // later.
            images.MaxImagesDeactivatesPerFrame = 0;
            images.ImageTemplate = new GameObject("Bar").AddComponent<Image>();
            SpectrumSpritesPool sprites = pools.AddComponent<SpectrumSpritesPool>();
            sprites.ImagesCount = 1;
            sprites.MaxImagesDeactivatesPerFrame = 0;
            sprites.ImageTemplate = new GameObject("Bar").AddComponent<SpriteRenderer>();
            // Both pools are configured before their object activates.
            pools.SetActive(true);

            Image image = images.SpawnImage();
            images.DespawnImages(new[] { image });
            Assert.Same(image, images.SpawnImage());
            SpriteRenderer sprite = sprites.SpawnImage();
            sprites.DespawnImages(new[] { sprite });
            Assert.Same(sprite, sprites.SpawnImage());
            EngineHost.RunFrames(2);

            Assert.True(image.gameObject.activeSelf);
            Assert.True(sprite.gameObject.activeSelf);
            UnityEngine.Object.Destroy(pools);
        }
    }
}
