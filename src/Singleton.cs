/*
 * Gives each subclass one scene instance, found lazily: the first read of Instance searches the
 * scene with FindObjectOfType and caches the result. OnApplicationQuit drops the cache.
 */
using UnityEngine;

public abstract class Singleton<T> : MonoBehaviour where T : Singleton<T> {

    
    private static T instance;

    public static T Instance {
         get {
             if (null != instance) {
                 return instance;
             }

             instance = FindObjectOfType(typeof(T)) as T;
             // A miss is not cached, so each later read searches again and may return null.
             if (null == instance) {
                 Debug.LogWarning("Singleton object of type " + typeof(T).Name + " was not found in scene, but was requested");
             }
             return instance;
         }
     }

     protected Singleton() {
     }

     void OnApplicationQuit() {
         instance = null;
     }
 }
