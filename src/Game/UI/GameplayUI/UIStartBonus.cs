using Assets.Classes.Core;

namespace Assets.Classes.Game.UI.GameplayUI
{
    /// <summary>
    /// The menu's start bonus: when applied, the next launch starts invincible.
    /// </summary>
    public class UIStartBonus : SingletonEntity<UIStartBonus>
    {
        public bool IsBonusApplied { get; set; }

        public void OnClick()
        {
            IsBonusApplied = !IsBonusApplied;
        }
    }
}
