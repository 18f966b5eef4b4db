using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace PuzzleRush
{
    /* PuzzleMultiplayerLaserLayer - the laser line at the puzzle's maximum height, shared by all players.
     * It beams in when the intro shows it and flashes whenever a player's brick gets zapped. */
    public class PuzzleMultiplayerLaserLayer : PuzzleLaserLayer
    {
        private const float _ANIMATE_IN_TIME = 0.5f;
        private const float _FLASH_TIME = 0.3f;

        private List<MaximumHeightGamePlayRule> _rules = new List<MaximumHeightGamePlayRule>();

        public PuzzleMultiplayerLaserLayer(Camera camera, string sortingLayerIn, float parallaxMultiplierIn = 1) : base("PUZZLE_MULTIPLAYER_LASER", camera, sortingLayerIn, parallaxMultiplierIn)
        {
            _onGraphicScale = _onGraphic.transform.localScale;
            _laser.SetActive(false);
        }

        public override void Cleanup()
        {
            foreach (MaximumHeightGamePlayRule rule in _rules)
            {
                rule.zapBrick -= _HandleBrickZapped;
            }
            _rules.Clear();

            base.Cleanup();
        }

        public override void SetGamePlayRule(AbstractGamePlayRule gamePlayRule)
        {
            base.SetGamePlayRule(gamePlayRule);

            MaximumHeightGamePlayRule maximumHeightRule = gamePlayRule as MaximumHeightGamePlayRule;
            if (maximumHeightRule != null && !_rules.Contains(maximumHeightRule))
            {
                maximumHeightRule.zapBrick += _HandleBrickZapped;
                _rules.Add(maximumHeightRule);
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

        // The laser height is tower space of the game the background follows; place it in this camera's view.
        private void _UpdateLaserPosition()
        {
            if (zoomableCamera == null || zoomableCamera.top <= zoomableCamera.bottom)
            {
                return;
            }

            float offset = _cameraOffsetModel != null ? _cameraOffsetModel.value : 0.0f;
            float viewportY = (_laserY - offset - zoomableCamera.bottom) / (zoomableCamera.top - zoomableCamera.bottom);

            Vector3 position = _camera.ViewportToWorldPoint(new Vector3(0.5f, viewportY, 0.0f));
            _laser.transform.position = new Vector3(0.0f, position.y, _laser.transform.position.z);
        }

        private void _HandleBrickZapped(Brick brick)
        {
            if (!_laser.activeSelf)
            {
                return;
            }

            _onGraphic.transform.localScale = _onGraphicScale;
            DoTweenUtil.AddTween(this, _onGraphic.transform.DOScaleY(0.0f, _FLASH_TIME));
        }
    }
}
