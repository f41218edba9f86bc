/*
 * Makes the unit and power-up prefabs and the scene objects that units rely on.
 * CreatePlaceholderSprite, CreatePlaceholderClip and CreatePlaceholderSfx supply every sprite and
 * sound. CreateUnitPrefab serves both BuildArena for the player and BuildBots for bots, with only
 * the controller type differing. BuildUnitServices runs at the end of BuildArena and adds colours,
 * bot names, the emoji list, effects, the invincibility blur, music, gameplay UI, skill colours,
 * the PlayerManager and the collision detection. It hands each child part to its owner component.
 */
using System.Collections.Generic;
using Assets.Classes.Core.Effects;
using Assets.Classes.Game.CollisionDetection;
using Assets.Classes.Game.Customization.Colors;
using Assets.Classes.Game.Customization.Emoji;
using Assets.Classes.Game.Customization.Names;
using Assets.Classes.Game.EasterEgg;
using Assets.Classes.Game.Effects;
using Assets.Classes.Game.Gfx;
using Assets.Classes.Game.PowerUps;
using Assets.Classes.Game.Skills;
using Assets.Classes.Game.Sound;
using Assets.Classes.Game.UI.GameplayUI;
using Assets.Classes.Game.Units;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The unit and power-up prefabs and the scene objects the units use (colours, names, emojis,
/// effects, gameplay UI, skills, the player manager and the collision detection).
/// </summary>
public static partial class ExampleScene
{
    /// <summary>
    /// A blank square sprite size world units wide (100 pixels per unit).
    /// </summary>
    public static Sprite CreatePlaceholderSprite(float size)
    {
        // The size in world units times 100 pixels per unit, rounded, gives the texture side: 0.4
        // gives 40 pixels, 0.1 gives 10. The (0.5, 0.5) pivot centres the sprite on its object.
        int pixels = Mathf.RoundToInt(size * 100f);
        return Sprite.Create(new Texture2D(pixels, pixels), new Rect(0, 0, pixels, pixels), new Vector2(0.5f, 0.5f), 100f);
    }

    public static AudioClip CreatePlaceholderClip(string name, float seconds)
    {
        // A mono clip at 44100 samples per second, not streamed; its length is seconds times 44100
        // rounded, so 0.2 s gives 8820 samples and 20 s gives 882000.
        return AudioClip.Create(name, Mathf.RoundToInt(seconds * 44100), 1, 44100, false);
    }

    static SoundFx CreatePlaceholderSfx(string name)
    {
        // Every effect gets a 0.2-second clip at full volume.
        return new SoundFx { Clip = CreatePlaceholderClip(name, 0.2f), Volume = 1f };
    }

    /// <summary>
    /// A unit prefab: emoji sprite, Unit, colour blink and the controller on the root; outline,
    /// trail, direction indicator, emoji blinker, name and the name's minimized anchor as children.
    /// </summary>
    public static GameObject CreateUnitPrefab(string name, System.Type controllerType)
    {
        GameObject prefab = EngineHost.CreatePrefab(name);

        // The body sprite is 0.4 units; the outline child is 0.5, leaving 0.05 on each side, and
        // the direction indicator is 0.1.
        prefab.AddComponent<SpriteRenderer>().sprite = CreatePlaceholderSprite(0.4f);
        Unit unit = prefab.AddComponent<Unit>();
        prefab.AddComponent<UnitColorBlink>();
        // The controller is added by Type, so controllerType must be a Component type; it is the
        // only part that differs between the player and bot prefabs.
        prefab.AddComponent(controllerType);
        unit.FixedUpdateTimeChecker = prefab.AddComponent<UnitUpdateTimeChecker>();

        Create("Outline", prefab).AddComponent<SpriteRenderer>().sprite = CreatePlaceholderSprite(0.5f);

        GameObject trail = Create("Trail", prefab);
        trail.AddComponent<TrailRenderer>();
        trail.AddComponent<UnitTrail>();

        GameObject indicator = Create("DirectionIndicator", prefab);
        indicator.AddComponent<SpriteRenderer>().sprite = CreatePlaceholderSprite(0.1f);
        indicator.AddComponent<UnitDirectionIndicator>();

        GameObject blinker = Create("EmojiBlinker", prefab);
        blinker.AddComponent<SpriteRenderer>();
        // The SpriteRenderer is added first, so EmojiBlinker's Renderer property finds it on the
        // same object.
        unit.EmojiBlinker = blinker.AddComponent<EmojiBlinker>();

        GameObject uiName = Create("Name", prefab);
        unit.UIName = uiName.AddComponent<Text>();
        // The name sits 0.45 units above the unit's centre; the minimized anchor below sits at 0.3
        // with half scale in x and y.
        unit.UIName.rectTransform.anchoredPosition = new Vector2(0f, 0.45f);
        uiName.AddComponent<Shadow>().enabled = false;

        GameObject minimizedAnchor = Create("NameMinimazed", prefab);
        unit.UINameMinimazedAnchor = minimizedAnchor.AddComponent<RectTransform>();
        unit.UINameMinimazedAnchor.anchoredPosition = new Vector2(0f, 0.3f);
        unit.UINameMinimazedAnchor.localScale = new Vector3(0.5f, 0.5f, 1f);

        return prefab;
    }

    public static GameObject CreatePowerUpPrefab(string name, System.Type powerUpType)
    {
        GameObject prefab = EngineHost.CreatePrefab(name);
        prefab.AddComponent<SpriteRenderer>().sprite = CreatePlaceholderSprite(0.3f);
        // Power-up prefabs carry only a 0.3-unit sprite and the given component.
        prefab.AddComponent(powerUpType);
        return prefab;
    }

    static EmojiHolder CreateEmoji(EmojiCarrier carrier, bool isLocked)
    {
        // Only Sprite is set, so DeadSprite stays null and GetDeadSpriteForEmoji falls back to
        // DefaultDeadSprite.
        EmojiData data = new EmojiData { Sprite = CreatePlaceholderSprite(0.4f) };
        return new EmojiHolder { Data = data, Carrier = carrier, IsLocked = isLocked };
    }

    /// <summary>
    /// Like CreateHiddenImage, disables the Text component while its object stays active.
    /// </summary>
    static Text CreateHiddenText(string name, GameObject parent)
    {
        Text text = Create(name, parent).AddComponent<Text>();
        text.enabled = false;
        return text;
    }

    public static void BuildUnitServices()
    {
        GameColors colors = Create("GameColors").AddComponent<GameColors>();
        colors.PlayerColor = new Color(0.2f, 0.6f, 1f);
        // With these six colours, GetColorForUnit gives a bot with Id 8 the third colour, (1, 0.8,
        // 0.2), since 8 % 6 is 2; the player always gets PlayerColor.
        colors.Palette = new List<Color>
        {
            new Color(1f, 0.35f, 0.35f), new Color(0.4f, 0.9f, 0.4f), new Color(1f, 0.8f, 0.2f),
            new Color(0.8f, 0.4f, 1f), new Color(1f, 0.55f, 0.15f), new Color(0.3f, 0.9f, 0.9f)
        };

        GameNames names = Create("GameNames").AddComponent<GameNames>();
        names.DefaultPlayerName = "Player";
        names.BotNames = new List<string> { "Alpha", "Bravo", "Charlie", "Delta", "Echo", "Foxtrot", "Golf", "Hotel" };

        EmojiDatabase emojis = Create("EmojiDatabase").AddComponent<EmojiDatabase>();
        emojis.DefaultDeadSprite = CreatePlaceholderSprite(0.4f);
        // CurrentPlayerEmoji takes the first unlocked player holder in list order, so it returns
        // this blinkable emoji.
        EmojiHolder playerEmoji = CreateEmoji(EmojiCarrier.Player, false);
        playerEmoji.Data.IsBlinkable = true;
        playerEmoji.Data.BlinkData = new EmojiBlinkData { BlinkSprite = CreatePlaceholderSprite(0.4f) };
        // The second entry is the only locked emoji, so GetRandomLockedEmoji returns its data
        // whether or not onlyPlayerEmojis is set.
        emojis.Emojis = new List<EmojiHolder>
        {
            playerEmoji,
            CreateEmoji(EmojiCarrier.Player, true),
            CreateEmoji(EmojiCarrier.Bot, false),
            CreateEmoji(EmojiCarrier.Bot, false)
        };

        GameObject effectsObject = Create("IOGameEffects");
        IOGameEffects effects = effectsObject.AddComponent<IOGameEffects>();
        effects.PlayerDieSfx = CreatePlaceholderSfx("PlayerDie");
        effects.TerritoryCapturedSfx = CreatePlaceholderSfx("TerritoryCaptured");
        effects.GameOverEnterSfx = CreatePlaceholderSfx("GameOverEnter");
        effects.GameOverWinSfx = CreatePlaceholderSfx("GameOverWin");
        effects.GameOverPlayShowSfx = CreatePlaceholderSfx("GameOverPlayShow");
        GameObject blinkObject = Create("Blink", effectsObject);
        effects.Blink = blinkObject.AddComponent<BlinkEffect>();
        effects.Blink.Image = blinkObject.AddComponent<Image>();
        // The blink image starts white, fully transparent and disabled.
        effects.Blink.Image.color = new Color(1f, 1f, 1f, 0f);
        effects.Blink.Image.enabled = false;

        GameObject blurObject = Create("InvincebleMotionBlur");
        Image blur = blurObject.AddComponent<Image>();
        blur.enabled = false;
        blurObject.AddComponent<InvincebleMotionBlur>().Overlay = blur;

        Create("EasterEggController").AddComponent<EasterEggController>();

        GameObject musicObject = Create("PowerUpMusicManager");
        PowerUpMusicManager music = musicObject.AddComponent<PowerUpMusicManager>();
        music.Source = musicObject.AddComponent<AudioSource>();
        music.Source.clip = CreatePlaceholderClip("PowerUpMusic", 20f);
        // With playOnAwake off, the 20-second clip does not start when the object wakes.
        music.Source.playOnAwake = false;

        GameObject captureObject = Create("UICaptureAmount");
        captureObject.AddComponent<UICaptureAmount>().AmountText = CreateHiddenText("Amount", captureObject);

        GameObject statsObject = Create("UIGameplayStats");
        statsObject.AddComponent<UIGameplayStats>().SkillUnlockedText = CreateHiddenText("SkillUnlocked", statsObject);

        Create("UIStartBonus").AddComponent<UIStartBonus>();

        GameObject timerObject = Create("UIPowerUpTimer");
        GameObject line = Create("Line", timerObject);
        timerObject.AddComponent<UIPowerUpTimer>().Line = line.AddComponent<RectTransform>();
        line.SetActive(false);

        SkillsManager skills = Create("SkillsManager").AddComponent<SkillsManager>();
        skills.SpeedSkillColor = new Color(1f, 0.8f, 0.2f);
        skills.TimeSkillColor = new Color(0.4f, 0.9f, 1f);
        skills.DoubleGemsSkillColor = new Color(0.9f, 0.4f, 1f);

        Create("PlayerManager").AddComponent<PlayerManager>();

        Create("GameCollisionDetection").AddComponent<GameCollisionDetection>().UnitCircleRadiusOffset = -0.1f;
    }
}
