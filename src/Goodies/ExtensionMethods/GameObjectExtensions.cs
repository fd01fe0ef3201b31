using UnityEngine;

namespace Goodies.ExtensionMethods
{
    public static class GameObjectExtensions
    {
        /// <summary>
        /// The first component on this object that implements T, or null when there is none.
        /// </summary>
        public static T GetInterface<T>(this GameObject gameObject) where T : class
        {
            return gameObject.GetComponent(typeof(T)) as T;
        }
    }
}
