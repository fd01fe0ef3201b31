/*
 * A MonoBehaviour singleton base that finds or creates its instance on first access and keeps it
 * across scene loads. The getter searches the scene, creates a GameObject named after T if there
 * is none, and marks the chosen object DontDestroyOnLoad. Awake destroys copies that wake after an
 * instance has been cached.
 */
using UnityEngine;

namespace Goodies.Singletons
{
    public class PersistentSingleton<T> : MonoBehaviour where T : PersistentSingleton<T>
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
                        // The GameObject constructor attaches T, and T's Awake runs right away,
                        // while _instanse is still null, so the new object does not destroy
                        // itself.
                        _instanse = new GameObject(typeof(T).Name, typeof(T)).GetComponent<T>();
                    }
                    else
                    {
                        // Only an error is logged; the extra objects are not destroyed here, and
                        // objects[0] becomes the instance.
                        if (objects.Length > 1)
                        {
                            Debug.LogError("[" + typeof(T).Name + "] There are more then one singleton object on scene");
                        }
                        _instanse = objects[0];
                    }
                    // Only objects reached through this getter are kept across loads; an instance
                    // that is never accessed is unloaded with its scene.
                    DontDestroyOnLoad(_instanse.gameObject);
                }
                return _instanse;
            }
        }

        /// <summary>
        /// Awake never sets _instanse, so duplicates that wake before the first access all survive.
        /// Subclasses that override Awake need to call base.Awake to keep this check.
        /// </summary>
        protected virtual void Awake()
        {
            if (_instanse != null && _instanse != this)
            {
                Destroy(gameObject);
            }
        }

        protected virtual void OnDestroy()
        {
            // Only the cached instance clears the reference, not a copy that destroys itself.
            if (_instanse == this)
            {
                _instanse = null;
            }
        }
    }
}
