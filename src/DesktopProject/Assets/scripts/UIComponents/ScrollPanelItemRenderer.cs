/*
 * Base renderer for ScrollPanelComponent. Subclasses set skin and fade it in SetVisibility, and
 * Cleanup destroys skin.
 */
using UnityEngine;

public class ScrollPanelItemRenderer : ICleanup
{
	public GameObject skin { get; protected set; }

	public ScrollPanelItemRenderer(SelectModel selectModelIn)
	{

	}

	public virtual void Cleanup()
	{
		Object.Destroy(skin);
	}

	public virtual void SetVisibility(float visibility)
	{

	}

	public void SetActive(bool value)
	{
		skin.SetActive(value);
	}
}
