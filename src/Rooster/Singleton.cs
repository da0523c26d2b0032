/*
 * Generic singleton base for MonoBehaviours. Instance returns the cached object, otherwise the
 * first one found in the scene; if none exists, it creates a named game object with T added and
 * keeps it across scene loads. Awake removes duplicates one per call.
 */
using UnityEngine;

namespace Rooster
{
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                // Unity's null check treats a destroyed instance as null, so a new lookup happens
                // after it is destroyed.
                if (_instance == null)
                {
                    _instance = (T)FindObjectOfType(typeof(T));
                    // When several copies exist it returns the found one without creating
                    // anything, and Awake is left to remove the extras.
                    if (FindObjectsOfType(typeof(T)).Length > 1)
                    {
                        return _instance;
                    }
                    if (_instance == null)
                    {
                        GameObject singleton = new GameObject();
                        _instance = singleton.AddComponent<T>();
                        singleton.name = EncryptManager.decode("SxwEQAoZFhwdAUZN") + typeof(T).ToString();
                        DontDestroyOnLoad(singleton);
                    }
                }
                return _instance;
            }
        }

        public virtual void Awake()
        {
            // One of the first two instances found is destroyed, never the cached one, so three or
            // more copies need several Awake calls to collapse.
            var instances = FindObjectsOfType<T>();
            if (instances.Length > 1)
            {
                Destroy((instances[1] == Instance ? instances[0] : instances[1]).gameObject);
            }
        }
    }
}
