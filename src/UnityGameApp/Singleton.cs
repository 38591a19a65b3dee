/*
 * A generic base that gives type T one cached scene instance. The first read of Instance searches
 * the scene with FindObjectOfType. If nothing is found it logs an error and returns null, and
 * later reads search again.
 */
using UnityEngine;

namespace UnityGameApp
{
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        protected static T instance;
        public static T Instance {
            get
            {
                if (instance == null)
                {
                    instance = (T)FindObjectOfType(typeof(T));
                    if (instance == null)
                    {
                        Debug.LogError("An instance of " + typeof(T) + " is needed in the scene, but there is none.");
                    }
                }
                return instance;
            }
        }
    }
}
