/*
 * Base wizard HUD with empty virtual hooks for init, cleanup, update, show, hide and wizard
 * assignment; subclasses override the ones they use.
 */
using UnityEngine;

public class AbstractWizardHUD : ICleanup, IUpdatable
{
	public AbstractWizardHUD()
	{
	}

	
	public virtual void Init()
	{
	}

	
	public virtual void Cleanup()
	{
	}

	
	public virtual void Update()
	{
	}

	
	public virtual void Show(bool instant = false)
	{
	}

	
	public virtual void Hide(bool instant = false)
	{
	}

	
	public virtual void SetWizard(AbstractWizard wizard)
	{
	}
}
