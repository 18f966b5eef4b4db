/*
 * Pulses the sprite's alpha between minAlpha and maxAlpha on a sine wave.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class FadeBehaviour : MonoBehaviour {

    public float minAlpha = 0.5f;
    public float maxAlpha = 1f;
    public float frequency = 0.1f;

    private SpriteRenderer _sprite;

    private void Start() {
        _sprite = GetComponent<SpriteRenderer>();
    }
	
    private void Update() {
        var color = _sprite.color;
        // The sine is mapped into 0..1. With frequency 0.1 the period is 10 s: alpha peaks at 2.5
        // s and reaches its lowest value at 7.5 s.
        var time01 = (Mathf.Sin(Time.time * frequency * Mathf.PI * 2) + 1f) / 2f;
        var delta = maxAlpha - minAlpha;
        color.a = minAlpha + time01 * delta;

        _sprite.color = color;
    }
}
