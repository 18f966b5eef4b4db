/*
 * Component base that sends both object destruction and application quit to a virtual Cleanup, so
 * a subclass's Cleanup can run more than once and must tolerate repeat calls.
 */
using UnityEngine;

public class WBMonoBehaviour : MonoBehaviour, ICleanup{
    public WBMonoBehaviour(){
    }
    protected void OnDestroy(){
        Cleanup();
    }

    public virtual void Cleanup(){
        //no op for fake abstract
    }
    protected void OnApplicationQuit(){
        Cleanup();
    }
   
}
