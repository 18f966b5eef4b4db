/*
 * Scrolls its object upward at speed units per real-time second, independent of Time.timeScale,
 * pulling y back by 32 whenever it passes 32.
 */
using UnityEngine;

public class RankWaveScroller : WBMonoBehaviour
{
    public float speed = 25.0f;
    private float _previousTime;

    public void Start()
    {
        _previousTime = Time.realtimeSinceStartup;
    }

    public void Update()
    {
        float deltaTime = Time.realtimeSinceStartup - _previousTime;
        _previousTime = Time.realtimeSinceStartup;

        Vector3 pos = gameObject.transform.localPosition;

        pos.y += deltaTime * speed;

        if (pos.y > 32)
        {
            pos.y -= 32;
        }

        gameObject.transform.localPosition = pos;
    }
}
