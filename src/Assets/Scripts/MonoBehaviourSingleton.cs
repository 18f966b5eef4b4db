/*
 * Generic base that gives each component type T one shared instance. On first access the instance
 * is found in the scene or created on a new GameObject named after the type. Static fields belong
 * to each closed generic type, so every T has its own instance and flags.
 */
using UnityEngine;

public class MonoBehaviourSingleton<T> : WBMonoBehaviour
    where T : WBMonoBehaviour
{
    protected static T _instance;
    /// <summary>
    /// Set only when this class created the object, not when it found one. Once set, a missing
    /// instance makes the getter return null instead of creating another.
    /// </summary>
    static bool _instantiated = false;

    public static T instance
    {
        get 
        {
            return _GetInstance();
        }
    }
    /// <summary>
    /// Does not create the instance, unlike reading instance.
    /// </summary>
    public static bool exists
    {
        get 
        {
            return _instance != null;
        }
    }

    public void RemoveInstance(){
        _RemoveInstance();
    }

    protected void _RemoveInstance(){
        GameObject.Destroy(_instance);
        _instance = null;
    }

    private static T _GetInstance(){
        if (_instance == null) {
            if(_instantiated){
                return null;
            }else{
                _instance = GameObject.FindObjectOfType(typeof(T)) as T;
                if (_instance == null){
                    _instance = new GameObject() { name = typeof(T).ToString() }.AddComponent<T>();
                    _instantiated = true;
                }
            }
        }

        // Outside play mode in the editor, the instance is destroyed and null is returned.
        if(Application.isEditor && !Application.isPlaying){
            GameObject.Destroy(_instance);
            _instance = null;
        }

        return _instance;
    }
}
