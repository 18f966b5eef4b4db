/*
 * Draws a finish line that tracks a target height from the game model and can fade out from the
 * winning player's x position. It starts hidden, with a shared Custom/FinishLine material at 70%
 * alpha on its sprite children. SetGameModel supplies the data models and shows the line; Update
 * then positions it each frame. CutFinishLine starts fade tweens, which Cleanup kills along with
 * the material.
 */
using UnityEngine;
using PuzzleRush;
using TMPro;
using DG.Tweening;

public class FinishLineLayer : BackgroundLayer, IGameModelInjectable
{
    private const int    _FINISH_LINE_LIMIT = 35;
    private const float  _FADE_TIME         = 1.0f;

    private DataModelFloat _finishLineHeight;
    private DataModelFloat _winningPlayerPos;
    protected GameObject _finishLineObject;
    private bool _usingFinishLine;
    private Camera _backgroundCamera;
    private Material _graphicMaterial;

    public FinishLineLayer(string sortingLayer, Camera backgroundCamera, float parallaxMultiplier) : base(sortingLayer, parallaxMultiplier)
    {
        _backgroundCamera = backgroundCamera;

        _finishLineObject = Singleton<ResourceManager>.instance.InstantiateByName(_GetResource(), Vector3.zero, _layerContainer);
        WBTools.SetLayerRecursively(_finishLineObject, _layerContainer.layer, WBTools.LayerType.ANY);

        _graphicMaterial  = new Material(Shader.Find("Custom/FinishLine"));
        MaterialUtil.AddMaterial(this, _graphicMaterial);

        GameObject[] children = WBTools.GetChildGameObjects(_finishLineObject);
        // Children with a TextMeshPro are left alone; every other child is expected to have a
        // SpriteRenderer.
        foreach (GameObject child in children)
        {
            if (child.GetComponent<TextMeshPro>() == null)
            {
                SpriteRenderer spriteRend = child.GetComponent<SpriteRenderer>();
                spriteRend.material = _graphicMaterial;

                Color c = spriteRend.color;
                c.a = 0.7f;
                spriteRend.color = c;
            }
        }

        _finishLineObject.SetActive(false);
    }

    public override void Cleanup()
    {
        MaterialUtil.CleanupMaterials(this);
        DoTweenUtil.CleanupTweens(this);
        base.Cleanup();
    }

    public override void Update()
    {
        if (_usingFinishLine)
        {
            float height = _finishLineHeight.value;
            // Going through screen space puts the line at the screen height where the gameplay
            // camera shows the target, even though a different camera draws this layer. This needs
            // zoomableCamera to have been assigned.
            Vector3 yPointInScreenSpace = zoomableCamera.camera.WorldToScreenPoint(new Vector3(0f, height));
            Vector3 yPointInBackground = _backgroundCamera.ScreenToWorldPoint(yPointInScreenSpace);
            _finishLineObject.transform.position = new Vector3(0.0f, yPointInBackground.y);
        }

        base.Update();
    }

    public virtual void SetGameModel(GameModel gameModel)
    {
        // A null model is ignored, leaving the line hidden and untracked.
        if (gameModel != null)
        {
            _finishLineHeight = gameModel.GetDataModel<DataModelFloat>("TARGET_HEIGHT");
            _winningPlayerPos = gameModel.GetDataModel<DataModelFloat>("WINNING_X_POS");
            _usingFinishLine = true;
            _finishLineObject.SetActive(true);
        }
    }

    public void RemoveFinishLine()
    {
        _finishLineObject.SetActive(false);
    } 

    public void CutFinishLine()
    {
        float totalDistance = Mathf.Abs(_FINISH_LINE_LIMIT - _winningPlayerPos.value);
        GameObject[] children = WBTools.GetChildGameObjects(_finishLineObject);
        foreach(GameObject child in children)
        {
            // The value is passed to DOFade as the fade duration. With winning x 5, totalDistance
            // is 30, so a child at x 20 fades over 0.5 s and a child at x 5 at once. If winning x
            // equals 35, totalDistance is zero and the durations become infinite or NaN.
            float delay = (Mathf.Abs(child.transform.position.x - _winningPlayerPos.value) / totalDistance) * _FADE_TIME;
            SpriteRenderer spriteRend = child.GetComponent<SpriteRenderer>();
            if (spriteRend == null)
                continue;
            DoTweenUtil.AddTween(this, spriteRend.DOFade(0.0f, delay).SetEase(Ease.InExpo));
        }
    }

    protected virtual string _GetResource()
    {
        return "FINISH_LINE";
    }
}
