using UnityEngine;

/* NetworkFloor - network component for Floor WorldObject - is a link between such WorldObject and its network peers. */
public class NetworkFloor : NetworkTowerPart, IInjectable, ITowerInjectable
{
    protected Tower _tower;

    private Floor _floor { get { return (Floor)_worldObject; } }

    /* -- NetworkTowerPart protected methods -- */
    protected override void _CreateWorldObject()
    {
        _worldObject = new Floor(null);
        // SetTower must be called before the world object is created, or _tower is still null
        // here.
        _tower.floor = _floor;
    }

    /* -- public methods -- */
    public void SetTower(Tower tower)
    {
        _tower = tower;
    }
}
