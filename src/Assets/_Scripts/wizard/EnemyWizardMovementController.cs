using UnityEngine;

public class EnemyWizardMovementController : AbstractWizardMovementController
{
    public EnemyWizardMovementController(GameObject wizardObject, DataModelFloat highestTower, float xOffset) : base(wizardObject) {

        // One game controller serves all five states.
        AddStateController(new string[] { "INTRO", "GAME", "FINISH", "ROOF", "BASK" }, new EnemyWizardMovementGameController(wizardObject, highestTower, xOffset));
    }
}
