/*
 * Helpers for finding scene objects through Unity's FindObjectsOfType, some of them by interface
 * type. The interface variants first check that T is an interface, log an error and return null if
 * it is not, and otherwise filter every active MonoBehaviour down to those that implement T. The
 * Safe variants also log an error when nothing is found.
 */
using System.Linq;
using UnityEngine;

namespace Goodies.ExtensionMethods
{
    public static class ObjectExtensions
    {
        public static T FindObjectOfInterface<T>(this Object obj) where T : class
        {
            if (!typeof(T).IsInterface)
            {
                Debug.LogError(typeof(T) + ": is not an interface!");
                return null;
            }
            
            // FindObjectsOfType returns only active objects, so an inactive implementer is missed;
            // the result is null when none match.
            return Object.FindObjectsOfType<MonoBehaviour>().OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Same search as FindObjectOfInterface, but a miss is logged; the caller still gets null.
        /// </summary>
        public static T FindObjectOfInterfaceSafe<T>(this Object obj) where T : class
        {
            if (!typeof(T).IsInterface)
            {
                Debug.LogError(typeof(T) + ": is not an interface!");
                return null;
            }

            var found = Object.FindObjectsOfType<MonoBehaviour>().OfType<T>().FirstOrDefault();
            if (found == null)
            {
                Debug.LogError("Can not get component of interface " + typeof(T));
            }

            return found;
        }

        /// <summary>
        /// Returns null for a non-interface T, but an empty array when no object implements T.
        /// </summary>
        public static T[] FindObjectsOfInterface<T>(this Object obj) where T : class
        {
            if (!typeof(T).IsInterface)
            {
                Debug.LogError(typeof(T) + ": is not an interface!");
                return null;
            }

            return Object.FindObjectsOfType<MonoBehaviour>().OfType<T>().ToArray();
        }

        /// <summary>
        /// There is no interface check here, because T is already constrained to MonoBehaviour, so
        /// Unity can search for the type directly.
        /// </summary>
        public static T FindObjectSafe<T>(this Object obj) where T : MonoBehaviour
        {
            var found = Object.FindObjectOfType<T>();
            if (found == null)
            {
                Debug.LogError("Can not get component of type " + typeof (T));
            }

            return found;
        }
    }
}
