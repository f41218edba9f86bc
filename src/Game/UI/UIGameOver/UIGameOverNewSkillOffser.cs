using Assets.Classes.Core;
using Assets.Classes.Game.Skills;

namespace Assets.Classes.Game.UI.UIGameOver
{
    /// <summary>
    /// Tells of the skill unlocked in this run, once: showing it clears the run's new skill.
    /// </summary>
    public class UIGameOverNewSkillOffser : UIGameOverOffserBase
    {
        public override void Show(float delay, int index)
        {
            base.Show(delay, index);
            SingletonEntity<SkillsManager>.Instance.ResetNewSkillNotification();
        }
    }
}
