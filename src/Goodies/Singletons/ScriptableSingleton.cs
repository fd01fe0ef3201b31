/*
 * A ScriptableObject singleton base: the first access creates an instance of T only to call its
 * Load, and caches whatever Load returns.
 */
using UnityEngine;

namespace Goodies.Singletons
{
    public abstract class ScriptableSingleton<T> : ScriptableObject where T : ScriptableSingleton<T>
    {
        private static T _instance;
        
        public abstract T Load();

        protected ScriptableSingleton()
        {
        }

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = CreateInstance<T>();
                    // The created object is replaced by Load's result. If Load returns null, the
                    // next access creates an instance and loads again.
                    _instance = _instance.Load();
                }

                return _instance;
            }
        }
    }
}
