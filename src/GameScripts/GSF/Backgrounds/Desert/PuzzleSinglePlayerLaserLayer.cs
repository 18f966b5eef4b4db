using DG.Tweening;
using UnityEngine;

namespace PuzzleRush
{
    /* PuzzleSinglePlayerLaserLayer - the laser line of a single player puzzle trial. It beams in with the
     * intro and flashes as a warning when the player places a brick close to it (a brick above it is zapped
     * and loses the trial). */
    public class PuzzleSinglePlayerLaserLayer : PuzzleLaserLayer
    {
        private const float _ANIMATE_IN_TIME = 0.5f;
        private const float _FLASH_TIME = 0.3f;
        private const float _WARNING_DISTANCE = 2.0f;

        private AbstractGamePlayController _gamePlayController;

        public PuzzleSinglePlayerLaserLayer(Camera camera, string sortingLayerIn, float parallaxMultiplierIn = 1) : base("PUZZLE_LASER", camera, sortingLayerIn, parallaxMultiplierIn)
        {
            _onGraphicScale = _onGraphic.transform.localScale;
            _laser.SetActive(false);
        }

        public override void Cleanup()
        {
            if (_gamePlayController != null)
            {
                _gamePlayController.placeBrick -= _HandleBrickPlaced;
                _gamePlayController = null;
            }

            base.Cleanup();
        }

        public void SetGamePlayController(AbstractGamePlayController gamePlayController)
        {
            if (_gamePlayController != null)
            {
                _gamePlayController.placeBrick -= _HandleBrickPlaced;
            }

            _gamePlayController = gamePlayController;

            if (_gamePlayController != null)
            {
                _gamePlayController.placeBrick += _HandleBrickPlaced;
            }
        }

        public override void AnimateIn(bool instant = false)
        {
            _laser.SetActive(true);

            if (instant)
            {
                _onGraphic.transform.localScale = new Vector3(_onGraphicScale.x, 0.0f, _onGraphicScale.z);
                _offGraphic.SetActive(true);
                return;
            }

            _onGraphic.transform.localScale = new Vector3(0.0f, _onGraphicScale.y, _onGraphicScale.z);
            DoTweenUtil.AddTween(this, _onGraphic.transform.DOScaleX(_onGraphicScale.x, _ANIMATE_IN_TIME).SetEase(Ease.OutQuad).OnComplete(_HandleInComplete));
        }

        public override void Update()
        {
            base.Update();
            _UpdateLaserPosition();
        }

        // The laser height is tower space of the player's game; place it in this camera's view.
        private void _UpdateLaserPosition()
        {
            if (zoomableCamera == null || zoomableCamera.top <= zoomableCamera.bottom)
            {
                return;
            }

            float viewportY = (_laserY - _GetCameraOffset() - zoomableCamera.bottom) / (zoomableCamera.top - zoomableCamera.bottom);

            Vector3 position = _camera.ViewportToWorldPoint(new Vector3(0.5f, viewportY, 0.0f));
            _laser.transform.position = new Vector3(0.0f, position.y, _laser.transform.position.z);
        }

        private float _GetCameraOffset()
        {
            return _cameraOffsetModel != null ? _cameraOffsetModel.value : 0.0f;
        }

        private void _HandleBrickPlaced(Brick brick)
        {
            if (!_laser.activeSelf || brick == null)
            {
                return;
            }

            if (brick.top >= _laserY - _GetCameraOffset() - _WARNING_DISTANCE)
            {
                _onGraphic.transform.localScale = _onGraphicScale;
                DoTweenUtil.AddTween(this, _onGraphic.transform.DOScaleY(0.0f, _FLASH_TIME));
            }
        }
    }
}
