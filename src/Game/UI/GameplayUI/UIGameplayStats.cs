/*
 * Shows a skill-unlocked message in the skill's colour for ShowTime seconds.
 */
using Assets.Classes.Core;
using Assets.Classes.Game.Skills;
using UnityEngine.UI;

namespace Assets.Classes.Game.UI.GameplayUI
{
    public class UIGameplayStats : SingletonEntity<UIGameplayStats>
    {
        public Text SkillUnlockedText;
        public string SkillUnlockedFormat = "New skill: {0}";
        public float ShowTime = 2f;

        public void OnSkillUnlcoked(SkillType skill)
        {
            // The enum value's name fills {0}, giving for example "New skill: DoubleGems".
            SkillUnlockedText.text = string.Format(SkillUnlockedFormat, skill);
            SkillUnlockedText.color = SingletonEntity<SkillsManager>.Instance.GetSkillColor(skill);
            SkillUnlockedText.enabled = true;

            // Cancelling first restarts the timer, so a second unlock keeps the text up for a full
            // ShowTime. Invoke finds the method by name, so renaming HideSkillUnlocked breaks the
            // hide.
            CancelInvoke("HideSkillUnlocked");
            Invoke("HideSkillUnlocked", ShowTime);
        }

        private void HideSkillUnlocked()
        {
            SkillUnlockedText.enabled = false;
        }
    }
}
