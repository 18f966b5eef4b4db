using UnityEngine;

public class EnemyWizard : AbstractWizard
{
    private DataModelFloat _highestTowerModel;
    private float _xOffset;

    public EnemyWizard(int wizardIndex, int backgroundLayer, DataModelFloat highestTowerModel, GameObject wizardContainer, float xOffset) : base(wizardIndex, backgroundLayer, wizardContainer)
    {
        _highestTowerModel = highestTowerModel;
        _xOffset = xOffset;
    }

    protected override void _Init()
    {
        base._Init();
        
        // Created after base._Init so that _gameObject exists.
        movementController = new EnemyWizardMovementController(_gameObject, _highestTowerModel, _xOffset);
    }
}
