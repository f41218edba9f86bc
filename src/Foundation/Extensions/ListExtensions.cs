/*
 * A list extension that picks one random element with equal chance.
 */
using System.Collections.Generic;

namespace Assets.Classes.Foundation.Extensions
{
    public static class ListExtensions
    {
        public static T SimpleRandom<T>(this List<T> list)
        {
            // The int form of Random.Range excludes its maximum, so the index runs from 0 to Count
            // - 1; an empty list gives index 0 and throws.
            return list[UnityEngine.Random.Range(0, list.Count)];
        }
    }
}
