using System.Collections.Generic;

namespace Assets.Classes.Foundation.Extensions
{
    public static class ListExtensions
    {
        /// <summary>
        /// A random element, drawn through UnityEngine.Random; an empty list throws.
        /// </summary>
        public static T SimpleRandom<T>(this List<T> list)
        {
            return list[UnityEngine.Random.Range(0, list.Count)];
        }
    }
}
