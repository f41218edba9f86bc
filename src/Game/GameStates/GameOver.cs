/*
 * Drives the game-over screen. On entry it reports analytics and the leaderboard score, then asks
 * the ads controller whether an interstitial comes first, and either plays the show animation at
 * once or waits for the interstitial-completed message. When the show animation finishes, it
 * builds the offer list through a fixed chain of Process methods, staggers the offers in, and
 * reveals the play button after the last one. Pressing play locks input and starts a blink
 * transition. Once the blink has faded in, time is frozen under a black screen for a quarter
 * second before the main menu is enabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Classes.Core;
using Assets.Classes.Core.Effects;
using Assets.Classes.Core.Events;
using Assets.Classes.Core.States;
using Assets.Classes.Foundation.Extensions;
using Assets.Classes.Game.Customization.Emoji;
using Assets.Classes.Game.Effects;
using Assets.Classes.Game.External.Ads;
using Assets.Classes.Game.External.Analytics;
using Assets.Classes.Game.External.InApp;
using Assets.Classes.Game.External.Social;
using Assets.Classes.Game.GiftSystem.GiftOverlay;
using Assets.Classes.Game.IOMain;
using Assets.Classes.Game.Skills;
using Assets.Classes.Game.Sound;
using Assets.Classes.Game.UI;
using Assets.Classes.Game.UI.UIGameOver;
using Assets.Classes.Game.Utils;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using EasyMobile;

namespace Assets.Classes.Game.GameStates
{
    /// <summary>
    /// Game-over UI state. IsInputLocked guards the play, like, leaderboard and share handlers, but
    /// not the sound or no-ads buttons.
    /// </summary>
    public class GameOver : UIState<GameOver>
    {
        public UIGameOverCurrentScore UIScore;
        public GameObject NoAdsButton;
        /// <summary>
        /// Captured once in Awake from the inspector scale and used as the tween target, because
        /// the button is collapsed to zero Y scale whenever it is hidden.
        /// </summary>
        private float playButtonIntialYScale;
        public GameObject PlayButton;
        public float PlayButtonShowTime = 0.3f;
        public Ease PlayButtonShowEase = Ease.OutBack;
        public float OfferHidedXPosition;
        public float OfferShowedXPosition;   
        /// <summary>
        /// The first offer starts after this delay and each next one starts OfferShowMidDelay
        /// later. With the defaults and three offers they start at 0.3, 0.6 and 0.9 s, and the play
        /// button appears at 1.2 s.
        /// </summary>
        public float OfferShowStartDelay = 0.3f;
        public float OfferShowMidDelay = 0.3f;
        /// <summary>
        /// Offer widgets are looked up by type with FirstOrDefault, so only the first widget of
        /// each type is ever shown through the offer list.
        /// </summary>
        public List<UIGameOverOffserBase> Offsers;
        public UIGameOverScoreOutline UIScoreOutline;
        public Image BlackScreen;

        /// <summary>
        /// Runs on both entry paths, right after the show animation starts.
        /// </summary>
        private void ProcessWinEffectsIfNeeded()
        {
            if (GameState<Gameplay>.Instance.Is100PerentageTerrioty) GameEffectsImplementationBase<IOGameEffects>.ImplementationInstance.GameOverWinEffect();
        }

        /// <summary>
        /// Set only by SetupAdsAndNoAds, so it stays null until the first game-over entry. The
        /// offer methods check for null; OnGameStateEnter reads it directly because it has just set
        /// it.
        /// </summary>
        public GameOverAdsScheme AdsScheme { get; private set; }


        /// <summary>
        /// Resumes the entry sequence that OnGameStateEnter deferred for the interstitial. Outside
        /// the editor, the black cover raised on entry is snapped opaque, faded out over 0.3 s, and
        /// then disabled so it no longer draws.
        /// </summary>
        private void OnIntersitialCompleted()
        {
            if (!Application.isEditor)
            {
                BlackScreen.color = BlackScreen.color.WithAlpha(1);
                BlackScreen.DOFade(0, 0.3f).OnComplete(() => { BlackScreen.enabled = false; });
            }

            GameEffectsImplementationBase<IOGameEffects>.ImplementationInstance.GameOverEnterEffect();
            PlayShowAnimation(0.3f);
            ProcessWinEffectsIfNeeded();
        }

        public void OnNoAdsClick()
        {
            SingletonEntity<InAppController>.Instance.PurchaseNoAds();
        }


        private void SetupAdsAndNoAds()
        {
            // This is re-run after every successful purchase through the listener, so the button
            // disappears as soon as no-ads is bought.
            NoAdsButton.gameObject.SetActive(!SingletonEntity<InAppController>.Instance.IsNoAdsInAppPurchased());
            AdsScheme = SingletonEntity<AdsController>.Instance.ProcessGameOverEnter();
        }

        private void InitializeAdsAndNoAds()
        {
            // Registered once in Awake. The product argument is ignored, so any successful
            // purchase re-evaluates the button and also calls ProcessGameOverEnter again.
            GameMessenger.AddListener<IAPProduct>("IAPSuccessfullEN",
                delegate(IAPProduct product)
                {
                    SetupAdsAndNoAds();
                });
            GameMessenger.AddListener(AdsController.InterstitalCompletedEN, OnIntersitialCompleted);
        }

        /// <summary>
        /// This overload takes the blink duration from the caller and neither checks nor sets the
        /// input lock.
        /// </summary>
        public void OnPlayClick(float blinkInTime)
        {

            BlinkEffect blink = GameEffectsImplementationBase<IOGameEffects>.ImplementationInstance.GameOverToMainMenuTranslationEffect(blinkInTime);
            blink.InComplete += OnBlinkFadeInComplete;
            PlayHideAnimation();

        }

        public void OnPlayClick()
        {
            // The lock stops a second click from starting another blink. Only OnGameStateEnter
            // clears it.
            if (IsInputLocked)
            {
                return;
            }
            IsInputLocked = true;
            BlinkEffect blink = GameEffectsImplementationBase<IOGameEffects>.ImplementationInstance.GameOverToMainMenuTranslationEffect(0.54f);
            blink.InComplete += OnBlinkFadeInComplete;
            PlayHideAnimation();
        }

        /// <summary>
        /// The forced collection happens while the blink covers the screen. The handler
        /// unsubscribes itself so the same blink cannot trigger the black pause twice.
        /// </summary>
        private void OnBlinkFadeInComplete(object sender, EventArgs e)
        {
            System.GC.Collect();
            var blink = sender as BlinkEffect;
            if (blink == null)
            {
                Debug.LogWarning("GO: OnBlinkFadeInComplete: blink == null");
                return;
            }
            blink.InComplete -= OnBlinkFadeInComplete;
            StartCoroutine(PerformBlackPause());
        }

        /// <summary>
        /// The wait must use real seconds, because a scaled wait would never end while
        /// Time.timeScale is 0. The saved scale is restored before MainMenu is enabled, so the next
        /// state runs at the previous speed.
        /// </summary>
        private IEnumerator PerformBlackPause()
        {
            var timeScale = Time.timeScale;
            Time.timeScale = 0;
            BlackScreen.enabled = true;
            BlackScreen.color = BlackScreen.color.WithAlpha(1);
            
            yield return CoroutineUtil.WaitForRealSeconds(0.25f);
            Time.timeScale = timeScale;

            BlackScreen.enabled = false;
            SingletonEntity<Assets.Classes.Core.States.GameStates>.Instance.EnableState<MainMenu>();
        }

        /// <summary>
        /// Only offers that are currently active are told the hide has started, and this happens
        /// before the base hide animation begins.
        /// </summary>
        protected override void PlayHideAnimation()
        {
            foreach (var offser in Offsers)
            {
                if (offser.gameObject.activeSelf)
                {
                    offser.OnGameOverHideAnimationStart();
                }
            }
            base.PlayHideAnimation();
        }

        /// <summary>
        /// The button is collapsed now, and the parameterless overload is scheduled by its name
        /// string after d seconds. Renaming ShowPlayButton would therefore break the call without a
        /// compile error.
        /// </summary>
        private void ShowPlayButton(float d)
        {
            HidePlayButton();
            Invoke("ShowPlayButton", d);
        }

        private void HidePlayButton()
        {
            PlayButton.transform.SetScaleY(0);
        }

        private void ShowPlayButton()
        {
            HidePlayButton();
            GameEffectsImplementationBase<IOGameEffects>.ImplementationInstance.GameOverPlayShowEffect();
            // The button grows from zero back to its captured Y scale.
            PlayButton.transform.DOScaleY(playButtonIntialYScale, PlayButtonShowTime).SetEase(PlayButtonShowEase);
        }

        private void InitializePlayButton()
        {
            playButtonIntialYScale = PlayButton.transform.localScale.y;
        }

        public UIGameOverOffserBase GetOfferByType(UIGameOverOfferType t)
        {
            // Returns null when no widget has this type; the caller logs a warning and skips it.
            return Offsers.FirstOrDefault(o => o.OffserType == t);
        }

        /// <summary>
        /// RewardedVideo and SquareAd can never both be added, because each requires a different
        /// value of the same VideoAds field.
        /// </summary>
        private void ProcessRWOffer(List<UIGameOverOfferType> offers)
        {
            if (AdsScheme != null &&
                AdsScheme.VideoAds ==
                GameOverAdsScheme.GameOverVideoAdsMode.ShowRewadedVideoOffer)
            {
                offers.Add(UIGameOverOfferType.RewardedVideo);
            }
        }


        private void ProcessSquareAdOffer(List<UIGameOverOfferType> offers)
        {
            if (AdsScheme != null &&
                AdsScheme.VideoAds ==
                GameOverAdsScheme.GameOverVideoAdsMode.ShowCrossPromotionBox)
            {
                offers.Add(UIGameOverOfferType.SquareAd);
            }
        }

        private void ProcessNewSkillOffer(List<UIGameOverOfferType> offers)
        {
            if (SingletonEntity<SkillsManager>.Instance.SkillUnlockedInThisRun.HasValue)
            {
                offers.Add(UIGameOverOfferType.NewSkill);
            }
        }

        /// <summary>
        /// A new emoji is offered only when there is no NewSkill or SquareAd, a locked emoji
        /// exists, and the player has enough gems to buy it.
        /// </summary>
        private void ProcessNewEmojiOffer(List<UIGameOverOfferType> offers)
        {

            if (offers.Contains(UIGameOverOfferType.NewSkill)) return;
            if (offers.Contains(UIGameOverOfferType.SquareAd)) return;
            EmojiData data = SingletonEntity<EmojiDatabase>.Instance.GetRandomLockedEmoji(true);
            if (data != null && SingletonEntity<EmojiPurchaseProcessor>.Instance.IsEnoughGemsToPurchaseEmoji)
                offers.Add(UIGameOverOfferType.NewEmoji);
        }

        /// <summary>
        /// FreeGift is added whenever neither NewEmoji nor SquareAd is present, including alongside
        /// NewSkill.
        /// </summary>
        private void ProcessFreeGemsOffer(List<UIGameOverOfferType> offers)
        {
            if (offers.Contains(UIGameOverOfferType.NewEmoji)) return;
            if (offers.Contains(UIGameOverOfferType.SquareAd)) return;
            offers.Add(UIGameOverOfferType.FreeGift);
        }

        /// <summary>
        /// A SquareAd suppresses every small offer. For example, with only FreeGift before this
        /// step, one random small offer and then a different second one are added, giving three.
        /// RewardedVideo, NewSkill and FreeGift already make three, so only one is added, giving
        /// four.
        /// </summary>
        private void ProcessMiscOffer(List<UIGameOverOfferType> offers)
        {
            if (offers.Contains(UIGameOverOfferType.SquareAd)) return;
            List<UIGameOverOfferType> smallOffers = new List<UIGameOverOfferType>();
            smallOffers.Add(UIGameOverOfferType.LikePublisher);
            smallOffers.Add(UIGameOverOfferType.FollowPublisher);
            smallOffers.Add(UIGameOverOfferType.Rate);
            smallOffers.Add(UIGameOverOfferType.Share);
            UIGameOverOfferType offser = smallOffers.SimpleRandom();
            // When this run's territory equals the stored best, Share replaces the random pick.
            // The second pick then excludes Share.
            if (GameState<Gameplay>.Instance.PlayerTerritory == IOGameData.BestTerritory)
            {
                offser = UIGameOverOfferType.Share;
            }
            offers.Add(offser);
            // A second, different small offer fills the list to three; with only RW and FreeGift
            // present, two small offers are added.
            if (offers.Count < 3)
            {
                UIGameOverOfferType second = smallOffers.Where(type => type != offser).ToList().SimpleRandom();
                offers.Add(second);
            }

        }

        /// <summary>
        /// The call order matters, because each later step inspects what earlier steps added. With
        /// a SquareAd the result is SquareAd plus NewSkill if a skill was unlocked, and nothing
        /// else.
        /// </summary>
        public List<UIGameOverOfferType> GetOffsersToShowInThisGameOver()
        {
            var offsers = new List<UIGameOverOfferType>();

            ProcessRWOffer(offsers);
            ProcessSquareAdOffer(offsers);
            ProcessNewSkillOffer(offsers);
            ProcessNewEmojiOffer(offsers);
            ProcessFreeGemsOffer(offsers);
            ProcessMiscOffer(offsers);

            return offsers;
        }

        /// <summary>
        /// Returns the start delay plus one mid delay per widget found; an empty list returns just
        /// OfferShowStartDelay. The index passed to Show still counts types whose widget was
        /// missing.
        /// </summary>
        private float SetupOffsersAndGetOffsersShowDuration()
        {
            var offsers = GetOffsersToShowInThisGameOver();
            float currentDelay = OfferShowStartDelay;
            for (int i = 0; i < offsers.Count; i++)
            {
                UIGameOverOfferType t = offsers[i];
                UIGameOverOffserBase offser = GetOfferByType(t);
                if (offser == null)
                {
                    Debug.LogWarning("Offser " + t + " not found");
                    continue;
                }
                offser.Show(currentDelay, i);
                currentDelay += OfferShowMidDelay;
            }
            return currentDelay;
        }
        
        /// <summary>
        /// Every widget is hidden on leave, active or not, so the next entry starts from a clean
        /// screen.
        /// </summary>
        private void HideAllOffsersWithoutAnimation()
        {
            foreach (UIGameOverOffserBase offser in Offsers)
            {
                offser.HideWithoutAnimation();
            }
        }


        public void OnLikePublisherClick()
        {
            if (IsInputLocked)
            {
                return;
            }
            SingletonEntity<SocialRedirect>.Instance.Redirect(SocialRedirectType.Facebook);
        }

        public void OnLeaderboardClick()
        {
            if (IsInputLocked)
            {
                return;
            }            
            LeaderboardController.OpenUI();
        }

        public void OnShareClick()
        {
            if (IsInputLocked)
            {
                return;
            }
            SingletonEntity<SocialShareController>.Instance.ShareScoreAndThisFrameScreenshot(GameState<Gameplay>.Instance.PlayerTerritory);
        }

        public void OnSoundClick()
        {
            SingletonEntity<SoundManager>.Instance.SwitchMuted();
            UISoundIcon.RefreshStatesGlobal();
        }

        public bool IsInputLocked { get; private set; }

        public void LockInput()
        {
            IsInputLocked = true;
        }

        protected override void PlayShowAnimation(float animationLenght)
        {
            StartCoroutine(ShowOutline());
            base.PlayShowAnimation(animationLenght);
        }

        /// <summary>
        /// The outline is reset only after the end of the current frame, then shown 0.4 s of scaled
        /// time later.
        /// </summary>
        private IEnumerator ShowOutline()
        {
            yield return new WaitForEndOfFrame();
            UIScoreOutline.SetHided();
            yield return new WaitForSeconds(0.4f);
            UIScoreOutline.Show();
        }

        /// <summary>
        /// The initial button scale is read here, before anything collapses it, and the listeners
        /// are registered once for the object's lifetime.
        /// </summary>
        private void Awake()
        {
            InitializePlayButton();
            InitializeAdsAndNoAds();
        }

        /// <summary>
        /// Offers are set up only after the show animation ends, and their total duration becomes
        /// the play button delay.
        /// </summary>
        protected override void OnShowAnimationComplete()
        {
            ShowPlayButton(SetupOffsersAndGetOffsersShowDuration());

            base.OnShowAnimationComplete();
        }

        /// <summary>
        /// The FPS counter is stopped here and its average goes into the GameOver event. Territory
        /// is reported multiplied by 100 and truncated, so 12.345 is sent as 1234.
        /// </summary>
        public override void OnGameStateEnter(object model)
        {
            int fps = SingletonEntity<AverageFPSCounter>.Instance.StopCounterAndGetAverageFPS();
            IsInputLocked = false;
            AnalyticsController.SendEvent("GameOver",
                new KeyValuePair<string, object>("PlayerTerritory", GameState<Gameplay>.Instance.PlayerTerritory),
                new KeyValuePair<string, object>("PlayerKills", GameState<Gameplay>.Instance.UnitsEaten),
                new KeyValuePair<string, object>("WasRevived", GameState<Gameplay>.Instance.WasRevivedInThisRun),
                new KeyValuePair<string, object>("AverageFPS", fps)
            );

            UIScore.OnGameOverEnter();
            LeaderboardController.ReportScore((long)(GameState<Gameplay>.Instance.PlayerTerritory * 100f));
            HidePlayButton();
            SetupAdsAndNoAds();

            // Without an interstitial, the enter effect, show animation and win effect run
            // immediately. Otherwise OnIntersitialCompleted runs the same three steps later.
            if (!AdsScheme.ShouldShowInterstital)
            {
                GameEffectsImplementationBase<IOGameEffects>.ImplementationInstance.GameOverEnterEffect();
                PlayShowAnimation(0.3f);
                ProcessWinEffectsIfNeeded();
            }
            else
            {
                // The screen stays in its hidden pose while the ad plays. In the editor,
                // completion is simulated at once; on a device, a black cover fades in and waits
                // for the completion message.
                PlayAnimation("Hided");
                SingletonEntity<AdsController>.Instance.ShowInterstital();
                if (Application.isEditor)
                {
                    Debug.Log("OnIntersitialCompleted in Editor");
                    OnIntersitialCompleted();
                }
                else
                {
                    BlackScreen.enabled = true;
                    BlackScreen.color = BlackScreen.color.WithAlpha(0);
                    BlackScreen.DOFade(1, 0.3f);
                }
            }
        }

        public override void OnGameStateLeave()
        {
            // The gift overlay is disabled only if its singleton exists, and the canvas is
            // deactivated last.
            if (SingletonEntity<GiftOverlayController>.IsExist) SingletonEntity<GiftOverlayController>.Instance.DisableIfNeeded();
            HideAllOffsersWithoutAnimation();
            SetCanvasActive(false);
        }
    }
}
