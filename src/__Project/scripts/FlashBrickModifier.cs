/*
 * Overlays white on a brick and fades it out. Apply installs a ColorOverlay material and keeps the
 * materials SetMaterial returns.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlashBrickModifier : AbstractBrickModifier
{
	private const float _FLASH_TIME = 0.3f;
	
	private List<Material> _materials;
	private float _alpha;
	private bool _enabled;

	public FlashBrickModifier()
	{
	}

	public override void Cleanup()
	{
		MaterialUtil.CleanupMaterials(this);
	
		base.Cleanup();
	}

	public override void Apply()
	{
		var mat = new Material(Shader.Find("Custom/ColorOverlay"));
		MaterialUtil.AddMaterial(this, mat);

		mat.color = new Color(1f, 1f, 1f, 1f);

		_materials = _brick.SetMaterial(mat, true);

		_alpha = 1.0f;
	}
	
	public override void Update()
	{
		// Alpha drops by deltaTime / 0.3 per frame, reaching 0 after 0.3 s (about 18 frames at 60
		// fps), then is clamped at 0.
		_alpha -= Time.deltaTime / _FLASH_TIME;
		_alpha = Mathf.Max(0, _alpha);
		
		foreach(Material mat in _materials)
		{
			mat.color = new Color(1f, 1f, 1f, _alpha);
		}
	}

	public override AbstractBrickModifier Clone()
	{
		return new FlashBrickModifier();
	}
}
