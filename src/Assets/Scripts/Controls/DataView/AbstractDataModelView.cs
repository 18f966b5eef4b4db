/*
 * Base view for a data model whose skin is a RectTransform that slides between showPosition and
 * hidePosition using DOTween anchored-position tweens. Show and Hide either jump or tween over
 * half a second, killing any running tween first so only one tween moves the transform. Finished
 * tweens raise showComplete or hideComplete through the base class. width and height read and
 * write the skin's sizeDelta, and subclasses must override _UpdateView.
 */
using System;
using UnityEngine;
using DG.Tweening;

public abstract class AbstractDataModelView<T> : AbstractDataView where T: IComparable, IConvertible {
    protected GameObject _skin;
    protected RectTransform _transform;

    private Tweener _transformTween;

    public Vector2 showPosition = Vector2.zero;
    public Vector2 hidePosition = Vector2.zero;

    public AbstractDataModelView(IDataModel model, GameObject skin) : base(model) {
        _model = model;
        _skin = skin;
        _transform = _skin.GetComponent<RectTransform>();
    }

    public float width {
        get { return _GetWidth(); }
        set { _SetWidth(value); }
    }

    public float height {
        get { return _GetHeight(); }
        set { _SetHeight(value); }
    }
    
    public override void Cleanup() {
        _CleanupTransformTween();
    }

    private void _CleanupTransformTween() {
        // Only an active tween is killed; the reference is cleared either way.
        if (_transformTween != null && _transformTween.IsActive()) {
            _transformTween.Kill();
        }
        
        _transformTween = null;
    }

    public override void Show(bool instant=false) {
        if (instant) {
            _CleanupTransformTween();
            // Instant moves raise no completion event.
            _transform.anchoredPosition = showPosition; 
        }
        else {
            _CleanupTransformTween();

            _transformTween = _transform.DOAnchorPos(showPosition, 0.5f).OnComplete(_HandleShowComplete);
        }
    }

    public override void Hide(bool instant = false) {
        Vector2 pos = hidePosition;
        // The hide target is pushed a further INVISIBLE_HEIGHT_BORDER away along y: up when
        // hidePosition is above showPosition, down otherwise; e.g. show y 0, hide y 100 and a
        // border of 50 end at 150.
        if (pos.y > showPosition.y) {
            pos.y += GamePositionHelper.INVISIBLE_HEIGHT_BORDER;
        }
        else {
            pos.y -= GamePositionHelper.INVISIBLE_HEIGHT_BORDER;
        }
        
        if (instant) {
            _CleanupTransformTween();
            _transform.anchoredPosition = pos;
        }
        else {
            _CleanupTransformTween();

            _transformTween = _transform.DOAnchorPos(pos, 0.5f).OnComplete(_HandleHideComplete);
        }
    }

    /// <summary>
    /// Throws unless overridden.
    /// </summary>
    protected virtual void _UpdateView() {
        throw new Exception("_UpdateView should be implemented in sub class");
    }
   
    private float _GetWidth() {
        // Reads the component from _skin on each access rather than using the cached _transform.
        RectTransform rect = _skin.GetComponent<RectTransform>();
        return rect.sizeDelta.x;
    }

    private void _SetWidth(float value) {
        RectTransform rect = _skin.GetComponent<RectTransform>();
        Vector2 sizeDelta = rect.sizeDelta;
        sizeDelta.x = value;
        rect.sizeDelta = sizeDelta;
    }

    private float _GetHeight() {
        RectTransform rect = _skin.GetComponent<RectTransform>();
        return rect.sizeDelta.y;
    }

    private void _SetHeight(float value) {
        RectTransform rect = _skin.GetComponent<RectTransform>();
        Vector2 sizeDelta = rect.sizeDelta;
        sizeDelta.y = value;
        rect.sizeDelta = sizeDelta;
    }
    
    private void _HandleShowComplete() {
        _OnShowComplete();
    }

    private void _HandleHideComplete() {
        _OnHideComplete();
    }
}
