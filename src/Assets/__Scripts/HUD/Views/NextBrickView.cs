/*
 * Shows a preview image of the next brick. The constructor instantiates one hidden preview for
 * each NORMAL_BRICKS name under the skin's IconContainer child. On each model change it hides the
 * current preview and activates the one named by the new value. Mystery brick names, null, and
 * names without a preview show nothing. ForceShowBrick shows a named preview directly, skipping
 * the mystery filter, and leaves the model unchanged.
 */
using System.Collections.Generic;
using UnityEngine;

public class NextBrickView : AbstractDataModelView<string>
{
	private GameObject _iconContainer;

	private DataModelString _dataModel;
	
	/// <summary>
	/// Keyed by brick resource name. Because entries are set with the indexer, a duplicate name
	/// keeps only the last preview created.
	/// </summary>
	private Dictionary<string, GameObject> _previews;
	private GameObject _currentBrickPreview;
	
	public NextBrickView(DataModelString model, GameObject skin) : base(model, skin)
	{
		_iconContainer = WBTools.FindChildByName(_skin, "IconContainer");
		
		_dataModel = model;
		_dataModel.valueChanged += new System.Action<string, string>(_HandleValueChanged);
		
		// Previews must exist before the first _UpdateView, since _ShowBrick looks them up in
		// _previews.
		_InitPreviews();
		_UpdateView();
	}

	
	private void _InitPreviews()
	{
		_previews = new Dictionary<string, GameObject>();
		foreach (string brickResourceName in BrickHelper.NORMAL_BRICKS)
		{
			_previews[brickResourceName] = _CreatePreview(brickResourceName);
		}
	}

	
	public override void Cleanup()
	{
		if (_dataModel != null)
		{
			_dataModel.valueChanged -= new System.Action<string, string>(_HandleValueChanged);
		}
		base.Cleanup();
	}

	
	public void ForceShowBrick(string brickName)
	{
		_ShowBrick(brickName);
	}
	
	protected override void _UpdateView()
	{
		_RemoveExistingPreview();

		// build a rejection filter
		bool rejectBrick = false;
		// Mystery brick names are treated as "show nothing", so the next brick stays hidden.
		foreach (string brickResourceName in BrickHelper.MYSTERY_BRICKS)
		{
			if (_dataModel.value == brickResourceName)
			{
				rejectBrick = true;
				break;
			}
		}

		if (_dataModel.value != null && !rejectBrick)
		{
			_ShowBrick(_dataModel.value);
		}
	}

	private void _ShowBrick(string resourceName)
	{
		// Hiding the previous preview first keeps at most one preview active.
		_RemoveExistingPreview();

		// get the existing preview image
		if (!string.IsNullOrEmpty(resourceName) && _previews.ContainsKey(resourceName))
		{
			_currentBrickPreview = _previews[resourceName];
			_currentBrickPreview.SetActive(true);
		}
	}

	private GameObject _CreatePreview(string resourceName)
	{
		GameObject skinPreview = Singleton<ResourceManager>.instance.InstantiateByName(resourceName + "_PREVIEW", Vector3.zero, _iconContainer);
		RectTransform rectTransform = skinPreview.GetComponent<RectTransform>();
		// Shifts the preview by half its size in both axes; a 100 by 80 preview goes to (-50,
		// -40).
		rectTransform.anchoredPosition = new Vector2(rectTransform.rect.width / -2f, rectTransform.rect.height / -2f);
		skinPreview.SetActive(false);
		return skinPreview;
	}
	
	private void _RemoveExistingPreview()
	{
		if (_currentBrickPreview != null)
		{
			_currentBrickPreview.SetActive(false);
			_currentBrickPreview = null;
		}
	}
	
	private void _HandleValueChanged(string newValue, string prevValue)
	{
		_UpdateView();
	}
}
