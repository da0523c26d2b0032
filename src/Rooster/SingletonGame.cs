/*
 * Uses the same lazy lookup as Singleton, finding an existing T or creating and naming a new
 * holder. The created object is not marked DontDestroyOnLoad, so it lasts only for the current
 * scene, and there is no Awake to remove duplicates.
 */
using UnityEngine;

namespace Rooster {
    public class SingletonGame<T> : MonoBehaviour where T : MonoBehaviour {
        private static T _instance;

        public static T Instance {
            get {
                if (_instance == null) {
                    _instance = (T)FindObjectOfType(typeof(T));
                    if (FindObjectsOfType(typeof(T)).Length > 1) {
                        return _instance;
                    }
                    if (_instance == null) {
                        GameObject singleton = new GameObject();
                        _instance = singleton.AddComponent<T>();
                        singleton.name = EncryptManager.decode("SxwEQAoZFhwdAUZN") + typeof(T).ToString();
                    }
                }
                return _instance;
            }
        }
    }
}
