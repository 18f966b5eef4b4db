/*
 * Base for video players bound to a plane GameObject. Subclasses override the empty Update,
 * PreRenderUpdate and Cleanup hooks and call _OnVideoComplete to raise videoComplete to listeners.
 */
using System;
using UnityEngine;

public abstract class AbstractVideoPlayer
{
    public event Action videoComplete;


    protected GameObject _plane;


    public AbstractVideoPlayer( GameObject plane )
    {
        _plane = plane;
    }

    public virtual void Cleanup()
    {

    }

    public virtual void Update()
    {

    }

    public virtual void PreRenderUpdate()
    {

    }

    protected void _OnVideoComplete()
    {
        if( videoComplete != null )
        {
            videoComplete();
        }
    }
}
