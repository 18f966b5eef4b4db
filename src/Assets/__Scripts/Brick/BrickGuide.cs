/*
 * Draws a tinted vertical guide sprite above the current brick, covering the tower camera's
 * visible height. Init must run first: it creates the guide object, sets its layer, and registers
 * its material with MaterialUtil so Cleanup can release it. SetBrick chooses which brick to
 * follow. Each Update moves and scales the guide, and hides it when there is no brick or the brick
 * has no game object.
 */
using System;
using UnityEngine;

public class BrickGuide : ICleanup, IUpdatable
{
	public bool visible;
	public float minBottom;
	public DataModelFloat cameraOffsetModel;

	private AbstractTowerCamera _towerCamera;

	private Brick _brick;
	private GameObject _guideObject;
	private Color _colour;

	
	public BrickGuide(Color colour)
	{
		_colour = colour;
	}

	public void Cleanup()
	{
		UnityEngine.Object.Destroy(_guideObject);
        MaterialUtil.CleanupMaterials(this);
    }

	
	public void Init(GameObject guideContainer, AbstractTowerCamera towerCamera)
	{
		_towerCamera = towerCamera;
		visible = true;

		_guideObject = Singleton<ResourceManager>.instance.InstantiateByName("BRICK_GUIDE", Vector3.zero, guideContainer);
		_guideObject.name = "BrickGuide";
		WBTools.SetLayerRecursively(_guideObject, guideContainer.layer);

		var sprite = _guideObject.GetComponent<SpriteRenderer>().material;
        MaterialUtil.AddMaterial(this, sprite);
		sprite.SetColor("_TintColor", _colour);

		Update();
	}

	
	public void SetBrick(Brick brick)
	{
		_brick = brick;
	}

	public void Update()
	{
		if (_brick != null && _brick.hasGameObject)
		{
			_guideObject.SetActive(visible);

			float cameraOffset = 0;
			if (cameraOffsetModel != null) {
				cameraOffset = cameraOffsetModel.value;
			}

			// The guide never starts below minBottom. For example, with camera bottom -5, top 20
			// and minBottom 0, bottom is 0 and height is 20. The guide is centred at y 10 minus
			// the camera offset and scaled to the brick width by 20.
			float bottom = Mathf.Max(minBottom, _towerCamera.bottom);
			float height = _towerCamera.top - bottom;

			_guideObject.transform.position = new Vector3(_brick.globalPosition.x, bottom + height / 2f - cameraOffset, 0);
			_guideObject.transform.localScale = new Vector3(_brick.width, height, 1);
		}
		else
		{
			_guideObject.SetActive(false);
		}
	}
}
