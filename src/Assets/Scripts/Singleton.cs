/*
 * Plain-class singleton base. Reading instance creates a T with its parameterless constructor on
 * first access and returns that same object afterwards, while exists reports whether it has been
 * created without creating it.
 */
using UnityEngine;

public class Singleton<T> : ICleanup
    where T : new(){
	protected static T _instance;

	public static T instance{
		get {
			return _GetInstance();
		}
	}

    public static bool exists{
        get{
            return !Equals(_instance, default(T));
        }
    }

    public virtual void Cleanup(){
    }

	private static T _GetInstance(){
		if(Equals(_instance, default(T))) _instance = new T();
		return _instance;
	}

}
