/*
 * Creates a TowerPiece as its world object and adds it to a Tower, which SetTower must supply
 * before Init calls _CreateWorldObject.
 */
using UnityEngine;
using UnityEngine.Networking;

public class NetworkTowerPiece : NetworkWorldObject, IInjectable, ITowerInjectable
{
    private Tower _tower;
    
    private TowerPiece _towerPiece {
        get { return (TowerPiece)_worldObject; }
    }

    protected override void _CreateWorldObject() {
        _worldObject = new TowerPiece(null);
        _tower.AddTowerPart(_towerPiece);
    }

    public void SetTower(Tower tower) {
        _tower = tower;
    }
}
