/*
 * Builds the service objects: ads, an inactive processing overlay and notification text,
 * purchases, social redirects, share, the rate and bring-back popups with hidden black screens, a
 * sound manager with three effect sources and the sound icon, and then calls BuildSpectrum. The
 * menu and gameplay spectrum generators and renderers are kept in static properties. BuildGameOver
 * also uses CreateHiddenImage from here.
 */
using System.Collections.Generic;
using Assets.Classes.Game.External.Ads;
using Assets.Classes.Game.External.Ads.Telbetor;
using Assets.Classes.Game.External.InApp;
using Assets.Classes.Game.External.Social;
using Assets.Classes.Game.Sound;
using Assets.Classes.Game.Sound.Spectrum;
using Assets.Classes.Game.Sound.Spectrum.Images;
using Assets.Classes.Game.Sound.Spectrum.Sprites;
using Assets.Classes.Game.UI;
using Assets.Classes.Game.UI.Notifications;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The services: ads, purchases with their overlay and notifications, social links, rating, sound
/// and the music spectrum (generators, bar renderers and their pools).
/// </summary>
public static partial class ExampleScene
{
    public static UISoundIcon SoundIcon { get; private set; }
    public static SpectrumImagesGenerator MenuSpectrumGenerator { get; private set; }
    public static SpectrumImagesGenerator GameplaySpectrumGenerator { get; private set; }
    public static SpectrumImageRenderer MenuSpectrum { get; private set; }
    public static SpectrumImageRenderer GameplaySpectrum { get; private set; }

    /// <summary>
    /// Disables the Image, not its object, so the object stays active and only the drawing is off.
    /// </summary>
    static Image CreateHiddenImage(string name, GameObject parent)
    {
        Image image = Create(name, parent).AddComponent<Image>();
        image.enabled = false;
        return image;
    }

    /// <summary>
    /// Builds a RedirectData from one name: a browser address, an iOS scheme address, an Android
    /// intent and an Android package to check, each with the name embedded.
    /// </summary>
    static RedirectData CreateRedirect(RedirectData.RedirectType type, string name)
    {
        return new RedirectData
        {
            Type = type,
            BrowserURL = "https://example.com/" + name,
            AppIOSURL = name + "://example",
            AppAndroidURL = "intent://" + name + "/example",
            AppAndroidCheckPackage = "com.example." + name
        };
    }

    static partial void BuildServices()
    {
        // The cross-promotion controller comes first, so the ads provider finds it when it is woken.
        Create("CrossPromotionAds").AddComponent<TelbetorAdsController>();
        Create("AdsController").AddComponent<AdsController>();

        GameObject overlay = Create("UIProcessingOverlay");
        GameObject overlayImage = Create("Overlay", overlay);
        // The overlay child is switched off before UIProcessingOverlay is given it, so it starts
        // hidden.
        overlayImage.SetActive(false);
        overlay.AddComponent<UIProcessingOverlay>().Overlay = overlayImage;

        GameObject notifications = Create("NotificationController");
        Text notificationText = Create("Text", notifications).AddComponent<Text>();
        notificationText.gameObject.SetActive(false);
        notifications.AddComponent<NotificationController>().Text = notificationText;

        Create("InAppController").AddComponent<InAppController>();

        SocialRedirect redirect = Create("SocialRedirect").AddComponent<SocialRedirect>();
        // The four redirects differ only in type: Facebook and Instagram use AppAndBrowser,
        // Twitter uses Browser only and the rating page uses App only.
        redirect.FacebookRedirerect = CreateRedirect(RedirectData.RedirectType.AppAndBrowser, "facebook");
        redirect.TwitterRedirect = CreateRedirect(RedirectData.RedirectType.Browser, "twitter");
        redirect.RatingPageRedirect = CreateRedirect(RedirectData.RedirectType.App, "rating");
        redirect.InstagramPageredirect = CreateRedirect(RedirectData.RedirectType.AppAndBrowser, "instagram");

        Create("SocialShareController").AddComponent<SocialShareController>();

        GameObject rate = Create("RatePopup");
        // Each popup gets its own hidden BlackScreen child, so the rate and bring-back popups do
        // not share one.
        rate.AddComponent<RatePopup>().BlackScreen = CreateHiddenImage("BlackScreen", rate);

        GameObject bringBack = Create("BringBackNotifications");
        bringBack.AddComponent<BringBackNotifications>().BlackScreen = CreateHiddenImage("BlackScreen", bringBack);

        GameObject sound = Create("SoundManager");
        SoundManager soundManager = sound.AddComponent<SoundManager>();
        // Each effect channel gets its own child object and AudioSource.
        soundManager.SfxSource = Create("Sfx", sound).AddComponent<AudioSource>();
        soundManager.SfxSourceChanell2 = Create("Sfx2", sound).AddComponent<AudioSource>();
        soundManager.SfxSourceChanell3 = Create("Sfx3", sound).AddComponent<AudioSource>();

        GameObject soundIcon = Create("SoundIcon");
        SoundIcon = soundIcon.AddComponent<UISoundIcon>();
        SoundIcon.Icon = soundIcon.AddComponent<Image>();
        // Both sound sprites are 0.5-unit squares, 50 pixels wide at 100 pixels per unit.
        SoundIcon.SoundOnSprite = CreatePlaceholderSprite(0.5f);
        SoundIcon.SoundOffSprite = CreatePlaceholderSprite(0.5f);

        BuildSpectrum();
    }

    /// <summary>
    /// Builds the spectrum objects in three groups: the generators under the manager, the two pools
    /// with their template bars, and the renderers on their own canvas.
    /// </summary>
    static void BuildSpectrum()
    {
        GameObject manager = Create("SpectrumManager");
        SpectrumManager spectrum = manager.AddComponent<SpectrumManager>();
        MenuSpectrumGenerator = CreateSpectrumGenerator(manager, SpectrumGeneratorBase.SpectrumMeshGeneratorPreset.ForMainMenu);
        GameplaySpectrumGenerator = CreateSpectrumGenerator(manager, SpectrumGeneratorBase.SpectrumMeshGeneratorPreset.ForGameplay);
        // The manager's list holds the menu generator first, then the gameplay one.
        spectrum.ImageGenerators = new List<SpectrumImagesGenerator> { MenuSpectrumGenerator, GameplaySpectrumGenerator };
        Create("SpectrumSwitcher").AddComponent<SpectrumSwitcher>();

        GameObject imagesPool = Create("SpectrumImagesPool");
        SpectrumImagesPool pool = imagesPool.AddComponent<SpectrumImagesPool>();
        // ImagesCount is 40 here and 20 for the sprite pool; each pool's template is a Bar child
        // of the pool object.
        pool.ImagesCount = 40;
        pool.ImageTemplate = Create("Bar", imagesPool).AddComponent<Image>();
        Create("SpectrumImagesPoolSwitcher").AddComponent<SpectrumImagesPoolSwitcher>().Pool = pool;

        GameObject spritesPool = Create("SpectrumSpritesPool");
        SpectrumSpritesPool sprites = spritesPool.AddComponent<SpectrumSpritesPool>();
        sprites.ImagesCount = 20;
        sprites.ImageTemplate = Create("Bar", spritesPool).AddComponent<SpriteRenderer>();
        // 0.1 units gives a 10 by 10 pixel sprite.
        sprites.ImageTemplate.sprite = CreatePlaceholderSprite(0.1f);

        GameObject canvas = Create("SpectrumCanvas");
        canvas.AddComponent<Canvas>();
        // Only the menu renderer is set FromPool; the gameplay renderer gets false.
        MenuSpectrum = CreateSpectrumRenderer(canvas, SpectrumGeneratorBase.SpectrumMeshGeneratorPreset.ForMainMenu, true);
        GameplaySpectrum = CreateSpectrumRenderer(canvas, SpectrumGeneratorBase.SpectrumMeshGeneratorPreset.ForGameplay, false);
    }

    /// <summary>
    /// Puts a SpectrumImagesGenerator on a child named after the preset, such as
    /// "GeneratorForMainMenu", with SLenght 16 and Unity's Blackman-Harris FFTWindow.
    /// </summary>
    static SpectrumImagesGenerator CreateSpectrumGenerator(GameObject parent, SpectrumGeneratorBase.SpectrumMeshGeneratorPreset preset)
    {
        SpectrumImagesGenerator generator = Create("Generator" + preset, parent).AddComponent<SpectrumImagesGenerator>();
        generator.Preset = preset;
        generator.SLenght = 16;
        generator.SWindow = FFTWindow.BlackmanHarris;
        return generator;
    }

    /// <summary>
    /// Makes a child named "Spectrum" plus the preset, sized 320 by 120. It carries a
    /// SpectrumImageRenderer with the given preset and FromPool, a white colour and a Bar child
    /// Image as its template.
    /// </summary>
    static SpectrumImageRenderer CreateSpectrumRenderer(GameObject parent, SpectrumGeneratorBase.SpectrumMeshGeneratorPreset preset, bool fromPool)
    {
        GameObject bars = Create("Spectrum" + preset, parent);
        bars.AddComponent<RectTransform>().sizeDelta = new Vector2(320f, 120f);
        SpectrumImageRenderer renderer = bars.AddComponent<SpectrumImageRenderer>();
        renderer.Preset = preset;
        renderer.FromPool = fromPool;
        renderer.Color = Color.white;
        renderer.TemplateImage = Create("Bar", bars).AddComponent<Image>();
        return renderer;
    }
}
