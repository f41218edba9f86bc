/*
 * Builds the game over state under States and stores its parts on the GameOver component: an
 * inactive canvas holding the score, its outline, a row of nine offers and the No Ads and Play
 * buttons, plus a transparent black screen. It also adds the FPS counter, the gift overlay with an
 * inactive child and the emoji purchase processor. Every offer comes from CreateOffer, which names
 * the object after its type and leaves it inactive.
 */
using System.Collections.Generic;
using Assets.Classes.Game.Customization.Emoji;
using Assets.Classes.Game.External.Social;
using Assets.Classes.Game.GameStates;
using Assets.Classes.Game.GiftSystem.GiftOverlay;
using Assets.Classes.Game.UI.UIGameOver;
using Assets.Classes.Game.Utils;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game over state with its canvas (score, outline, one object per offer, No Ads and Play
/// buttons, black screen), the FPS counter, the gift overlay and the emoji purchase.
/// </summary>
public static partial class ExampleScene
{
    public static GameOver GameOverState { get; private set; }

    /// <summary>
    /// Makes an inactive offer object with an Image and a T, named after the type, so NewSkill
    /// gives "NewSkillOffer". The object is deactivated before AddComponent&lt;T&gt;, so T's Awake
    /// waits until the offer is first activated.
    /// </summary>
    static T CreateOffer<T>(UIGameOverOfferType type, GameObject parent) where T : UIGameOverOffserBase
    {
        GameObject offer = Create(type + "Offer", parent);
        offer.AddComponent<Image>();
        offer.SetActive(false);
        T offser = offer.AddComponent<T>();
        offser.OffserType = type;
        return offser;
    }

    static UIGameOverRedirectOffser CreateRedirectOffer(UIGameOverOfferType type, SocialRedirectType redirect, GameObject parent)
    {
        // Because the offer object is inactive, RedirectType is set before the offer's Awake runs.
        UIGameOverRedirectOffser offser = CreateOffer<UIGameOverRedirectOffser>(type, parent);
        offser.RedirectType = redirect;
        return offser;
    }

    static partial void BuildGameOver()
    {
        GameObject stateObject = Create("GameOver", States);
        GameOverState = stateObject.AddComponent<GameOver>();

        GameObject canvas = Create("GameOverCanvas", stateObject);
        canvas.AddComponent<Canvas>();
        // The canvas is switched off before its children are made, so their components also wait
        // for activation.
        canvas.SetActive(false);
        GameOverState.Canvas = canvas;

        GameObject score = Create("Score", canvas);
        GameOverState.UIScore = score.AddComponent<UIGameOverCurrentScore>();
        GameOverState.UIScore.ScoreText = score.AddComponent<Text>();

        GameObject outline = Create("ScoreOutline", canvas);
        outline.AddComponent<Image>();
        GameOverState.UIScoreOutline = outline.AddComponent<UIGameOverScoreOutline>();

        GameObject offers = Create("Offers", canvas);
        offers.AddComponent<RectTransform>();
        GameOverState.OfferHidedXPosition = -800f;
        GameOverState.OfferShowedXPosition = 0f;
        // One offer per type in this order; NewEmoji, FreeGift, LikePublisher and Share use the
        // base class and differ only in OffserType.
        GameOverState.Offsers = new List<UIGameOverOffserBase>
        {
            CreateOffer<UIGameOverRewardedVideoOffser>(UIGameOverOfferType.RewardedVideo, offers),
            CreateOffer<UIGameOverSquareAdOffser>(UIGameOverOfferType.SquareAd, offers),
            CreateOffer<UIGameOverNewSkillOffser>(UIGameOverOfferType.NewSkill, offers),
            CreateOffer<UIGameOverOffserBase>(UIGameOverOfferType.NewEmoji, offers),
            CreateOffer<UIGameOverOffserBase>(UIGameOverOfferType.FreeGift, offers),
            CreateOffer<UIGameOverOffserBase>(UIGameOverOfferType.LikePublisher, offers),
            CreateRedirectOffer(UIGameOverOfferType.FollowPublisher, SocialRedirectType.Twitter, offers),
            CreateRedirectOffer(UIGameOverOfferType.Rate, SocialRedirectType.RatingPage, offers),
            CreateOffer<UIGameOverOffserBase>(UIGameOverOfferType.Share, offers)
        };

        GameOverState.NoAdsButton = Create("NoAdsButton", canvas);
        GameOverState.NoAdsButton.AddComponent<Image>();
        GameOverState.PlayButton = Create("PlayButton", canvas);
        GameOverState.PlayButton.AddComponent<Image>();

        GameOverState.BlackScreen = CreateHiddenImage("BlackScreen", stateObject);
        // Alpha 0 makes the black screen fully transparent, on top of the Image being disabled by
        // CreateHiddenImage.
        GameOverState.BlackScreen.color = new Color(0f, 0f, 0f, 0f);

        Create("AverageFPSCounter").AddComponent<AverageFPSCounter>();

        GameObject gift = Create("GiftOverlayController");
        GameObject giftOverlay = Create("Overlay", gift);
        giftOverlay.SetActive(false);
        gift.AddComponent<GiftOverlayController>().Overlay = giftOverlay;

        Create("EmojiPurchaseProcessor").AddComponent<EmojiPurchaseProcessor>();
    }
}
