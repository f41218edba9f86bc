/*
 * Writes the player's territory from the Gameplay state as a percentage when game over is entered.
 */
using System.Globalization;
using Assets.Classes.Core.States;
using Assets.Classes.Game.GameStates;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Classes.Game.UI.UIGameOver
{
    public class UIGameOverCurrentScore : MonoBehaviour
    {
        public Text ScoreText;

        public void OnGameOverEnter()
        {
            // "0.##" keeps at most two decimals, so 12.5 gives "12.5%" and 40 gives "40%"; the
            // invariant culture always uses a dot.
            ScoreText.text = GameState<Gameplay>.Instance.PlayerTerritory.ToString("0.##", CultureInfo.InvariantCulture) + "%";
        }
    }
}
