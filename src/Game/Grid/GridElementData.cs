using Assets.Classes.Game.Units;
using UnityEngine;

namespace Assets.Classes.Game.Grid
{
    /// <summary>
    /// A cell's element together with what a renderer needs to draw it: no object exists per cell,
    /// the alpha is worked out from the fade's start time when read.
    /// </summary>
    public class GridElementData : IGridElement
    {
        float fadeStartTime;
        float fadeTime;

        public GridElementData(Unit creator, GridElementType type, Vector3 index, Vector3 worldPosition, float fadeStartTime, float fadeTime)
        {
            Creator = creator;
            Type = type;
            Index = index;
            WorldPosition = worldPosition;
            this.fadeStartTime = fadeStartTime;
            this.fadeTime = fadeTime;
        }

        public Unit Creator { get; private set; }
        public GridElementType Type { get; private set; }
        public Vector3 Index { get; private set; }
        public Vector3 WorldPosition { get; private set; }

        public bool IsHided { get; private set; }

        public float Alpha
        {
            get
            {
                if (IsHided) return 0f;
                if (fadeTime <= 0f) return 1f;

                return Mathf.Clamp01((Time.realtimeSinceStartup - fadeStartTime) / fadeTime);
            }
        }

        public void SetHided()
        {
            IsHided = true;
        }

        public void StartAlphaFadeAnimation()
        {
            IsHided = false;
            fadeStartTime = Time.realtimeSinceStartup;
        }
    }
}
