/*
 * A singleton base for objects that live in one scene. The getter finds the instance with
 * FindObjectsOfType and caches it, but never creates one or keeps it across loads.
 */
using UnityEngine;

namespace Goodies.Singletons
{
    public class SceneSingleton<T> : MonoBehaviour where T : SceneSingleton<T>
    {
        private static T _instanse;

        public static T Instanse
        {
            get
            {
                if (_instanse == null)
                {
                    var objects = FindObjectsOfType<T>();
                    if (objects.Length == 0)
                    {
                        // The null result is not cached as a success, so every later access
                        // searches the scene again and logs again until an object appears.
                        Debug.LogError("[" + typeof(T).Name + "] Can not find singleton object on scene");
                        _instanse = null;
                    }
                    else
                    {
                        if (objects.Length > 1)
                        {
                            Debug.LogError("[" + typeof(T).Name + "] There are more then one singleton object on scene");
                        }
                        _instanse = objects[0];
                    }
                }
                return _instanse;
            }
        }

        protected virtual void Awake()
        {
        }

        protected virtual void OnDestroy()
        {
            // Cleared by any instance being destroyed, not just the cached one, so the next access
            // searches the scene again.
            _instanse = null;
        }
    }
}
