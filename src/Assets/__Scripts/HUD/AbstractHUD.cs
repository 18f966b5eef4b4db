/*
 * Base for the HUDs. It instantiates a skin prefab under "UI HUD/Container", anchors it to a
 * normalised rectangle, and holds the data views that subclasses register with _AddView. Show and
 * Hide pass the call to every view and listen for completion. The first view that reports
 * completion removes those listeners from all views and raises the HUD's own showComplete or
 * hideComplete once. Cleanup detaches and cleans each view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class AbstractHUD : ICleanup
{
	protected GameModel _gameModel;
	
	private GameObject _skin;
	private List<AbstractDataView> _views = new List<AbstractDataView>();

	
	public GameObject skin
	{
		get {return _skin;}
	}

	
	public AbstractHUD(string resourceName, GameModel gameModel, Rect viewRect)
	{
		_gameModel = gameModel;

		_skin = Singleton<ResourceManager>.instance.InstantiateByName(resourceName, Vector3.zero, GameObject.Find("UI HUD/Container"), Quaternion.identity);
		_skin.transform.localScale = new Vector3(1f, 1f, 1f);

		RectTransform skinRect = _skin.GetComponent<RectTransform>();
		// The rect is in anchor space from 0 to 1. For example, (0, 0, 0.5, 1) pins the HUD to the
		// left half of its parent.
		skinRect.anchorMin = new Vector2(viewRect.xMin, viewRect.yMin);
		skinRect.anchorMax = new Vector2(viewRect.xMax, viewRect.yMax);
	}

	
	public virtual void Cleanup()
	{
		foreach (AbstractDataView view in _views)
		{
			view.showComplete -= new System.Action(_HandleShowComplete);
			view.hideComplete -= new System.Action(_HandleHideComplete);
			view.Cleanup();
		}
	}

	
	/// <summary>
	/// Returns the first view of type T in the order views were added, or null if there is none.
	/// </summary>
	public T GetView<T>() where T : AbstractDataView
	{
		foreach (var view in _views)
		{
			if (view is T)
			{
				return (T)view;
			}
		}
		return null;
	}

	
	public void Show(bool instant = false)
	{
		foreach (var view in _views)
		{
			view.Show(instant);
			// Each Show call adds one listener per view. The completion handler removes one
			// listener from every view before raising the event.
			view.showComplete += new System.Action(_HandleShowComplete);
		}
	}

	
	public void Hide(bool instant = false)
	{
		foreach (var view in _views)
		{
			view.Hide(instant);
			view.hideComplete += new System.Action(_HandleHideComplete);
		}
	}
	
	
	public event System.Action showComplete;
	public event System.Action hideComplete;

	
	protected AbstractDataView _AddView(AbstractDataView view)
	{
		_views.Add(view);
		return view;
	}

	
	/// <summary>
	/// Looks up a named child of the skin and throws with the id in the message if it is missing.
	/// </summary>
	protected GameObject _GetSubSkin(string id)
	{
		var skin = WBTools.FindChildByName(_skin, id);
		if (skin == null)
		{
			throw new Exception("HUD skin doesn't contain element with id: " + id);
		}
		return skin;
	}

	
	private void _OnShowComplete()
	{
		if (showComplete != null)
		{
			showComplete();
		}
	}

	
	private void _OnHideComplete()
	{
		if (hideComplete != null)
		{
			hideComplete();
		}
	}
	
	
	/// <summary>
	/// The HUD reports completion when the first view finishes, without waiting for the others.
	/// </summary>
	private void _HandleShowComplete()
	{
		foreach (var view in _views)
		{
			view.showComplete -= new System.Action(_HandleShowComplete);
		}
		_OnShowComplete();
	}

	
	private void _HandleHideComplete()
	{
		foreach (var view in _views)
		{
			view.hideComplete -= new System.Action(_HandleHideComplete);
		}
		_OnHideComplete();
	}
}
