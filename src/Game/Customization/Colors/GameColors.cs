/*
 * A singleton holding the player colour and a palette, from which bots get their colour by Id.
 */
using System.Collections.Generic;
using Assets.Classes.Core;
using Assets.Classes.Game.Units;
using UnityEngine;

namespace Assets.Classes.Game.Customization.Colors
{
    public class GameColors : SingletonEntity<GameColors>
    {
        public Color PlayerColor = Color.white;
        public List<Color> Palette = new List<Color>();

        public Color GetColorForUnit(Unit unit)
        {
            // An empty palette also falls back to PlayerColor, which keeps the modulo below from
            // dividing by zero.
            if (unit.IsControlledByPlayer || Palette.Count == 0)
            {
                return PlayerColor;
            }

            return Palette[unit.Id % Palette.Count];
        }

        public static Color GetDarkerColor(Color color, float offset)
        {
            // Subtracts offset from each channel, clamped to 0 to 1, and keeps alpha: (0.2, 0.6,
            // 1) with 0.3 gives (0, 0.3, 0.7).
            return new Color(Mathf.Clamp01(color.r - offset), Mathf.Clamp01(color.g - offset), Mathf.Clamp01(color.b - offset), color.a);
        }
    }
}
