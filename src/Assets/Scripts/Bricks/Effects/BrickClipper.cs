/*
 * Shows a clip particle where a brick crosses the left or right edge of the zoomable camera's
 * view. Update compares the brick's horizontal extent with the camera edges: fully inside or fully
 * outside hides it, while straddling an edge places the particle at that edge, rotated toward it
 * and scaled by half the brick height. The particle is created on first activation under
 * container, its back part on the container's layer and its front part on the layer from
 * SetForegroundLayer, which must be called before that.
 */
using UnityEngine;

public class BrickClipper : AbstractBrickEffect, IForegroundLayerInjectable, IZoomableCameraInjectable {
    private static Quaternion _LEFT_ROTATION_EULER = Quaternion.Euler(new Vector3(0f, 0f, -90f));
    private static Quaternion _RIGHT_ROTATION_EULER = Quaternion.Euler(new Vector3(0f, 0f, 90f));
    
    private ZoomableCamera _zoomableCamera;
    private bool _hasZoomableCamera;
    private int _layer;
    
    public BrickClipper() {
    }

    public void SetZoomableCamera(ZoomableCamera zoomableCamera) {
        _zoomableCamera = zoomableCamera;
        _hasZoomableCamera = _zoomableCamera != null;

        // Re-evaluates right away so the clip matches the new camera without waiting for the next
        // update.
        Update();
    }

    public void SetForegroundLayer(int foregroundLayer) {
        _layer = foregroundLayer;
    }

    public override void Update() {
        // Dead bricks drop the effect at once.
        if (_hasBrick && _brick.dead) {
            _active = false;
            
            return;
        }
        
        if (_hasZoomableCamera && _hasBrick && _brick.hasGameObject) {
            // maxDistanceFromCenter serves as the half width for the first inside test.
            float halfWidth = _brick.maxDistanceFromCenter;
            
            float leftEdgeX = _brick.globalPosition.x - halfWidth;
            float rightEdgeX = _brick.globalPosition.x + halfWidth;
            
            float left = _zoomableCamera.leftEdge;
            float right = _zoomableCamera.rightEdge;
            
            // Entirely inside the view: no clip.
            if (leftEdgeX > left && rightEdgeX < right) {
                _active = false;
                
                return;
            }
            else if (leftEdgeX < left || rightEdgeX > right ) {
                // Brick is only partially visible, so use the brick's own width
                leftEdgeX = _brick.globalPosition.x - _brick.width / 2f;
                rightEdgeX = _brick.globalPosition.x + _brick.width / 2f;
            }
            
            // Once an edge is crossed the narrower width/2 extent is used; e.g. a brick centred at
            // 0 with width 2, max distance 1.5 and left edge at -1.2 gives -1.5 on the first test
            // but -1 here, so it no longer crosses and the clip is hidden.
            if (leftEdgeX < left && rightEdgeX > left) {
                Vector3 position = _brick.globalPosition;
                position.x = left;
                
                // _active must be set before touching _skin, since the setter creates the skin
                // through _AddEffect.
                _active = true;
                
                _skin.transform.position = position;
                _skin.transform.localRotation = _LEFT_ROTATION_EULER;
            }
            else if (leftEdgeX < right && rightEdgeX > right) {
                Vector3 position = _brick.globalPosition;
                position.x = right;
                
                _active = true;

                _skin.transform.position = position;
                _skin.transform.localRotation = _RIGHT_ROTATION_EULER;
            }
            else {
                _active = false;
            }

            if (_active) {
                // Stretches along local x by half the brick height, e.g. 1.5 for a height of 3.
                _skin.transform.localScale = new Vector3(_brick.height / 2f, 1f, 1f);
            }
        }
    }

    protected override void _AddEffect() {
        // Unity reports a destroyed object as null, so after _RemoveEffect a new particle is
        // instantiated on the next activation.
        if (_skin == null) {
            _skin = ResourceManager.instance.InstantiateByName("BRICK_CLIP_PARTICLE", Vector3.zero, container);
            _skin.name = "BrickClipParticle";
            
            GameObject backClipPart = WBTools.FindChildByName(_skin, "Back");
            GameObject frontClipPart = WBTools.FindChildByName(_skin, "Front");
            
            WBTools.SetLayerRecursively(backClipPart, container.layer, WBTools.LayerType.ANY);
            WBTools.SetLayerRecursively(frontClipPart, _layer, WBTools.LayerType.ANY);
        }
    }
}
