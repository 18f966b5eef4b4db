/*
 * Adds gravel particles to tower parts in camera view. Every TowerPiece and every petrified brick
 * whose y lies strictly between the camera's bottom and top gets a particle system attached, and
 * the effect completes at once. AddGravelParticle is static and needs only the part.
 */
using UnityEngine;

public class GravelEffect : AbstractEffect, IInjectable, ITowerInjectable, IZoomableCameraInjectable
{
    private Tower _tower;
    private ZoomableCamera _zoomableCamera;


    public GravelEffect() : base(false, null) {}


    public static void AddGravelParticle(TowerPart towerPart)
    {
        GameObject gravel = ResourceManager.instance.InstantiateByName("GRAVEL");
        var gravelParticles = gravel.GetComponent<ParticleSystem>();

        towerPart.AddGraphic(gravel, false, true);

        gravel.transform.localPosition = Vector3.zero;
        // Only x is scaled, to half the part's width in its own scaled units; e.g. width 4 at
        // scale 2 gives 1. Y and z are zero.
        gravel.transform.localScale = new Vector3((towerPart.width / 2) / towerPart.scale, 0, 0);

        // The layer is copied only when the part has a game object, so that the gravel matches the
        // part's layer.
        if (towerPart.hasGameObject == true)
        {
            gravel.layer = towerPart.layer;
        }

        gravelParticles.Play();
    }

    public void SetTower(Tower tower)
    {
        _tower = tower;
    }

    public void SetZoomableCamera(ZoomableCamera zoomableCamera)
    {
        _zoomableCamera = zoomableCamera;
    }

    public override AbstractEffect Clone()
    {
        return new GravelEffect();
    }

    protected override void _Start()
    {
        foreach (TowerPart towerPart in _tower.towerParts)
        {
            if (towerPart.y > _zoomableCamera.bottom && towerPart.y < _zoomableCamera.top)
            {
                if (towerPart is Brick)
                {
                    Brick brick = (Brick)towerPart;
                    var petrifyModifier = brick.GetModifier<PetrifyBrickModifier>();

                    if (petrifyModifier != null)
                    {
                        AddGravelParticle(towerPart);
                    }

                }
                if (towerPart is TowerPiece)
                {
                    AddGravelParticle(towerPart);
                }
            }
        }

        _CompleteAndFinish();
    }
}
