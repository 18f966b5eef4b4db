using UnityEngine;

//This script should be added to any camera that needs to maintain a fixed "render ratio".  For example, if 
//all scenes in the game have content scaled for ~16:9 aspect - it would be good to add this script to each
//camera in every level to make sure that "extra" content does not show up when the device is in 4:3 aspect, or other.

public class FixedRatioCameraHelper : WBMonoBehaviour 
{
	private Camera _camera;

	private void Awake()
	{
		_camera = GetComponent<Camera>();

		// Set this up now so the rect is the correct size when the first frame displays
		Update();
	}

	/// <summary>
	/// This runs every frame, so a resolution change updates the viewport.
	/// </summary>
	private void Update()
	{
		float expectedRatio = 16f / 9f;

		_camera.aspect = expectedRatio;

		float usableRatio = (float)Screen.width / (float)Screen.height;

		if( expectedRatio > usableRatio )
		{
            // This branch letterboxes. For 1024x768, 576 / 768 = 0.75 of the height is used,
            // starting at 0.125.
            float targetWidth = Screen.width / expectedRatio;
            float heightRatio = targetWidth / Screen.height;
            _camera.rect = new Rect(0, (1-heightRatio)/2, 1, heightRatio); 
		}
		else
		{
			// This branch pillarboxes. For 2560x1080, 1920 / 2560 = 0.75 of the width is used,
			// starting at 0.125.
			float targetHeight = Screen.height * expectedRatio;
            float widthRatio = targetHeight / Screen.width;
            _camera.rect = new Rect((1 - widthRatio) / 2, 0, widthRatio, 1); 
		}
	}
}
