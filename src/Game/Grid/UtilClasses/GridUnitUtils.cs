/*
 * Picks a random cell index for a unit, kept border cells away from the field's edges.
 */
using Assets.Classes.Core;
using UnityEngine;

namespace Assets.Classes.Game.Grid.UtilClasses
{
    public static class GridUnitUtils
    {
        public static Vector3 GetRandomSpawnPositionForUnit(int border)
        {
            int size = SingletonEntity<GameGrid>.Instance.GridSize;

            // Unity's integer Random.Range excludes its maximum, so with size 100 and border 2
            // each axis yields 2 to 97.
            return new Vector3(Random.Range(border, size - border), Random.Range(border, size - border), 0);
        }
    }
}
