/*
 * Shows an int model in every TextMeshPro label under the skin tagged "valueLabel". It refreshes
 * only when the value really changes, and plays one of two update clips on the skin's Animator if
 * there is one.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LabelViewInt : AbstractDataModelView<int>
{
	protected TextMeshProUGUI[] _labels;
	private Animator _labelUpdateAnimator;
	protected DataModelInt _dataModel;

	
	public LabelViewInt(DataModelInt model, GameObject skin) : base(model, skin)
	{
		var text = WBTools.GetComponentsRecursively<TextMeshProUGUI>(skin);
		var label = new System.Collections.Generic.List<TextMeshProUGUI>();
		foreach (var t in text)
			if (t.gameObject.tag == "valueLabel")
				label.Add(t);
		_labels = label.ToArray();

		_dataModel = model;
		_dataModel.valueChanged += new System.Action<int, int>(_HandleValueChanged);
		
		_UpdateView();

		// The animator is fetched after the first _UpdateView. At that point it is still null, so
		// the initial display does not animate.
		_labelUpdateAnimator = skin.GetComponent<Animator>();
	}

	public override void Cleanup()
	{
		if (_dataModel != null)
		{
			_dataModel.valueChanged -= new System.Action<int, int>(_HandleValueChanged);
		}
		base.Cleanup();
	}

	protected override void _UpdateView()
	{
		foreach(var label in _labels)
		{
			label.text = _dataModel.value.ToString();
		}

		_AnimateUpdate();
	}

	protected void _AnimateUpdate()
	{
		if(_labelUpdateAnimator != null)
		{
			string[] clips = { "UpdateVar01", "UpdateVar02" }; //animations

			// Random.Range with integer bounds excludes the upper bound, so the index is 0 or 1.
			_labelUpdateAnimator.Play(clips[Random.Range(0,clips.Length)]);
		}
	}

	/// <summary>
	/// Change events that carry the same value are ignored, so equal updates neither rewrite nor
	/// animate.
	/// </summary>
	protected void _HandleValueChanged(int newValue, int prevValue)
	{
		if (newValue != prevValue)
		{
			_UpdateView();
		}
	}	
}
