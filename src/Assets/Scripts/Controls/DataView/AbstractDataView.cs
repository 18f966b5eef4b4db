/*
 * Base for views over an IDataModel, offering show and hide hooks plus the showComplete and
 * hideComplete events that subclasses raise through _OnShowComplete and _OnHideComplete.
 */
using System;
using UnityEngine;

public abstract class AbstractDataView : ICleanup {

    public event System.Action showComplete;
    public event System.Action hideComplete;

    protected IDataModel _model;

    public AbstractDataView(IDataModel model) {
        _model = model;
    }

    /// <summary>
    /// Throws unless a subclass overrides it, so each view must supply its own cleanup.
    /// </summary>
    public virtual void Cleanup() {
        throw new Exception("Cleanup should be implemented in sub class");
    }
    
    public virtual void Show(bool instant=false) {
        
    }

    public virtual void Hide(bool instant=false) {
        
    }

    protected void _OnShowComplete() {
        if (showComplete != null) {
            showComplete();
        }
    }
    
    protected void _OnHideComplete() {
        if (hideComplete != null) {
            hideComplete();
        }
    }
}
