/*
 * Survival wizard HUD. SetWizard builds a bricks view on the wizard's game object, and Update,
 * Show and Hide pass through to it. Show and Hide need SetWizard first, while Update skips until
 * then.
 */
using UnityEngine;

public class SurvivalWizardHUD : AbstractWizardHUD
{
	private WizardBricksView _bricksView;
    private IBrickPicker _brickPicker;
	private GameModel _gameModel;

	
	public SurvivalWizardHUD(IBrickPicker brickPicker, GameModel gameModel)
	{
		_gameModel = gameModel;
		_brickPicker = brickPicker;
	}

	
	public override void Update()
	{
		if (_bricksView != null)
		{
			_bricksView.Update();
		}
	}

    public override void Show(bool instant = false)
    {
        _bricksView.Show(instant);
    }

    public override void Hide(bool instant)
    {
        _bricksView.Hide(instant);
    }

    public override void SetWizard(AbstractWizard wizard)
    {
        // Each call creates a new view bound to BRICK_LEFT and replaces the previous reference.
        _bricksView = new WizardBricksView(wizard.gameObject, _brickPicker, _gameModel.GetDataModel<DataModelInt>("BRICK_LEFT"));
    }
}
