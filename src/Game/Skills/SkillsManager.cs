/*
 * Tracks three unlockable skills, unlocks them from gameplay progress or a purchase, and reports
 * the gameplay bonuses they give. Each skill's unlock state is stored in the game database under
 * its own key. That state is cached in a nullable field, so the database is read at most once per
 * skill. Gameplay code calls OnPlayerCapturedTerritory, OnPlayerKillsAI and OnNewRun, which
 * compare counters against thresholds and call UnlockSkill. The "AllSkills" purchase message,
 * subscribed in Awake, unlocks all three. UnlockSkill also records SkillUnlockedInThisRun, which
 * stays set until ResetNewSkillNotification clears it.
 */
using Assets.Classes.Core;
using Assets.Classes.Core.Events;
using Assets.Classes.Core.States;
using Assets.Classes.Game.External.Analytics;
using Assets.Classes.Game.GameStates;
using Assets.Classes.Game.IOMain;
using Assets.Classes.Game.UI.GameplayUI;
using EasyMobile;
using UnityEngine;

namespace Assets.Classes.Game.Skills
{
    public class SkillsManager : SingletonEntity<SkillsManager>
    {

        public Color SpeedSkillColor;
        public Color TimeSkillColor;
        public Color DoubleGemsSkillColor;

        public float IncreaseSpeedMinTerriroty = 20f;
        public int IncreaseInvTimeMinKills = 10;
        public int DoubleGemsMinGames = 100;

        public float IncreaseSpeedSpeedMultiplier = 1.2f;
        public float IncreaseInvTimeExtraTime = 5f;

        public Color GetSkillColor(SkillType s)
        {
            switch (s)
            {
                case SkillType.IncreaseSpeed: return SpeedSkillColor;
                case SkillType.IncreaseInvTime: return TimeSkillColor;
                case SkillType.DoubleGems: return DoubleGemsSkillColor;
            }

            // Any value outside the three cases falls back to the double-gems color.
            return DoubleGemsSkillColor;
        }

        private string GetSkillStorageKey(SkillType s)
        {
            // The enum name forms the key, e.g. "Skill_IncreaseSpeed"; reads, writes and the reset
            // commands all build keys this way.
            return "Skill_" + s;
        }
        
        /// <summary>
        /// Null means the database has not been read yet; once set, the cached value is returned as
        /// is, and only UnlockSkill changes it.
        /// </summary>
        private bool? speedUnlocked;
        private bool? timeUnlocked;
        private bool? doubleGemsUnlocked;
        
        public bool IsSkillUnlocked(SkillType s)
        {
            switch (s)
            {
                case SkillType.IncreaseSpeed:
                {
                    if (speedUnlocked != null) return speedUnlocked.Value;
                    // Unlock is decided by the key being present, not by the bool stored under it.
                    speedUnlocked = RoseGame.Instance.Database.ContainsKey(GetSkillStorageKey(s));
                    return speedUnlocked.Value;
                }

                case SkillType.IncreaseInvTime:
                {
                    if (timeUnlocked != null) return timeUnlocked.Value;
                    timeUnlocked = RoseGame.Instance.Database.ContainsKey(GetSkillStorageKey(s));
                    return timeUnlocked.Value;
                }

                case SkillType.DoubleGems:
                {
                        if (doubleGemsUnlocked != null) return doubleGemsUnlocked.Value;
                        doubleGemsUnlocked = RoseGame.Instance.Database.ContainsKey(GetSkillStorageKey(s));
                        return doubleGemsUnlocked.Value;
                    }
            }

            // Unknown skill types report locked.
            return false;
        }

        public void UnlockSkill(SkillType s, bool noNotification = false)
        {
            // This check makes repeat calls do nothing: no second analytics event, no second
            // notification, and SkillUnlockedInThisRun is not overwritten.
            if (IsSkillUnlocked(s)) return;
            AnalyticsController.SendEvent("SkillUnlocked", new System.Collections.Generic.KeyValuePair<string, object>("SkillType", s), new System.Collections.Generic.KeyValuePair<string, object>("GamesPlayed", IOGameData.GamesPlayed));

            Debug.Log("Unlocking skill " + s);
            // When several skills unlock in one run, the last one wins; for the purchase path that
            // is DoubleGems, unless it was already unlocked.
            SkillUnlockedInThisRun = s;
            RoseGame.Instance.Database.SetBool(GetSkillStorageKey(s), true);

            switch (s)
            {
                case SkillType.IncreaseSpeed:
                {
                    speedUnlocked = true;
                    break;
                }

                case SkillType.IncreaseInvTime:
                {
                    timeUnlocked = true;
                    break;
                }

                case SkillType.DoubleGems:
                {
                    doubleGemsUnlocked = true;
                    break;
                }
            }
            
            // noNotification suppresses only the UI call; analytics, storage and
            // SkillUnlockedInThisRun are still updated.
            if (!noNotification) UIGameplayStats.Instance.OnSkillUnlcoked(s);
        }

        public float GetPlayerSpeedMultiplier()
        {
            // With the default 1.2, an unlocked skill makes the player 20% faster; 1 leaves speed
            // unchanged.
            return IsSkillUnlocked(SkillType.IncreaseSpeed) ? IncreaseSpeedSpeedMultiplier : 1f;
        }

        public float GetInviclebleExtraTime()
        {
            // A locked skill adds 0 seconds.
            return IsSkillUnlocked(SkillType.IncreaseInvTime) ? IncreaseInvTimeExtraTime : 0;
        }

        /// <summary>
        /// Null means no skill was unlocked since the last reset.
        /// </summary>
        public SkillType? SkillUnlockedInThisRun { get; private set; }

        public void ResetNewSkillNotification()
        {
            SkillUnlockedInThisRun = null;
        }

        public void OnPlayerCapturedTerritory()
        {
            // Once unlocked, the territory threshold is no longer checked.
            if (IsSkillUnlocked(SkillType.IncreaseSpeed)) return;

            // The comparison uses >=, so with the default 20 a territory of exactly 20 unlocks the
            // skill.
            if (GameState<Gameplay>.Instance.PlayerTerritory >= IncreaseSpeedMinTerriroty)
            {
                UnlockSkill(SkillType.IncreaseSpeed);
            }
        }

        public void OnPlayerKillsAI()
        {
            if (IsSkillUnlocked(SkillType.IncreaseInvTime)) return;

            if (GameState<Gameplay>.Instance.UnitsEaten >= IncreaseInvTimeMinKills)
            {
                UnlockSkill(SkillType.IncreaseInvTime);
            }
        }

        public void OnNewRun()
        {
            if (IsSkillUnlocked(SkillType.DoubleGems)) return;

            // The -1 unlocks one game earlier: with the default 100, the skill unlocks once
            // GamesPlayed reaches 99.
            if (IOGameData.GamesPlayed >= DoubleGemsMinGames-1)
            {
                UnlockSkill(SkillType.DoubleGems);
            }

        }

        /// <summary>
        /// Context-menu commands, run from the Inspector, that delete skill keys from PlayerPrefs.
        /// </summary>
        [ContextMenu("ResetSpeedSkill")]
        public void ResetSpeedSkill()
        {
            PlayerPrefs.DeleteKey(GetSkillStorageKey(SkillType.IncreaseSpeed));
        }

        [ContextMenu("ResetInvTimeSkill")]
        public void ResetInvTimeSkill()
        {
            PlayerPrefs.DeleteKey(GetSkillStorageKey(SkillType.IncreaseInvTime));
        }

        [ContextMenu("ResetTerritorySkill")]
        public void ResetTerritorySkill()
        {
            // ResetTerritorySkill removes the DoubleGems key.
            PlayerPrefs.DeleteKey(GetSkillStorageKey(SkillType.DoubleGems));
        }
        
        [ContextMenu("ResetAllSkills")]
        public void ResetAllSkills()
        {
            ResetInvTimeSkill();
            ResetSpeedSkill();
            ResetTerritorySkill();
        }

        private void OnIAPSuccessfull(IAPProduct product)
        {
            // Only the product named "AllSkills" is handled; any other purchase is ignored.
            if (product.Name != "AllSkills") return;

            // Each call skips skills that are already unlocked, so a repeat purchase sends no new
            // events.
            UnlockSkill(SkillType.IncreaseSpeed);
            UnlockSkill(SkillType.IncreaseInvTime);
            UnlockSkill(SkillType.DoubleGems);
        }

        private void Awake()
        {
            GameMessenger.AddListener<IAPProduct>("IAPSuccessfullEN", OnIAPSuccessfull);
        }

    }
}
