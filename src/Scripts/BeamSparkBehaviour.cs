/*
 * Spawns short-lived spark sprites under its own GameObject at random intervals. Each spark gets a
 * random rotation, flicks its height up and back down with a DOTween sequence, and is destroyed
 * when that sequence completes.
 */
using UnityEngine;
using DG.Tweening;

public class BeamSparkBehaviour : MonoBehaviour {

    public int sortingOrder;
    public string sortingLayerName = "Beam";
    public float minTime = 0.1f;
    public float maxTime = 0.2f;
    public float scaleYMin = 1f;
    public float scaleYMax = 2f;
    public Color color;

    private float _time;

    private void Start() {
        _time = Random.Range(minTime, maxTime);
    }

    private void OnDestroy() {
        this.CleanupTweens();
    }

    private void Update() {
        _time -= Time.deltaTime;
        // At most one spark per frame, even when deltaTime spans several intervals. The timer
        // restarts at a fresh random value in [minTime, maxTime].
        if (_time <= 0f) {
            _time = Random.Range(minTime, maxTime);
            _SpawnSpark();
        }
    }

    private void _SpawnSpark() {
        if(Singleton<ResourceManager>.exists) {
            var spark = Singleton<ResourceManager>.instance.InstantiateByName("BEAM_SPARK", Vector3.zero, gameObject);
            WBTools.SetLayerRecursively(spark, gameObject.layer, WBTools.LayerType.ANY);
            spark.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, Random.Range(0f, 360f)));
            // Y scale starts at 0, so the spark is invisible until the sequence grows it; x stays
            // at 0.5.
            spark.transform.localScale = new Vector3(0.5f, 0, 1);

            var renderer = spark.GetComponent<Renderer>();
            renderer.sortingLayerName = sortingLayerName;
            renderer.sortingOrder = sortingOrder;
            spark.GetComponent<SpriteRenderer>().color = color;

            var sequence = DOTween.Sequence();
            sequence.OnComplete(() => _HandleTweenComplete(spark));

            // Grows to a random height in 0.1 s, then shrinks to 0 in 0.1 s, so each spark lives
            // about 0.2 s before _HandleTweenComplete destroys it.
            sequence.Append(spark.transform.DOScaleY(Random.Range(scaleYMin, scaleYMax), 0.1f).SetEase(Ease.OutSine));
            sequence.Append(spark.transform.DOScaleY(0, 0.1f).SetEase(Ease.InSine));

            this.AddTween(sequence);
        }
    }

    private void _HandleTweenComplete(GameObject spark) {
        Destroy(spark);
    }
}
