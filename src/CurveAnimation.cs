/*
 * Plays an AnimationCurve from time 0 to its last key in unscaled time, so it runs even while the
 * game is paused. It reports the curve value to a callback every frame, and calls an optional
 * finish callback once at the end.
 */
using UnityEngine;
using System;

public class CurveAnimation : MonoBehaviour {

    [SerializeField]
    private AnimationCurve curve;
    [Range(0, 1)]
    [SerializeField]
    private float speed;
    private bool animating;
    private float t;
    private float end;
    private Action<float> onAnimationPlay;
    private Action onAnimationDidFinish;

    public float Value { get; private set; }

    /// <summary>
    /// Restarts from t = 0. This overload leaves any previously set finish callback in place.
    /// </summary>
    public void StartAnimation(Action<float> onAnimationPlay) {
        this.onAnimationPlay = onAnimationPlay;
        animating = true;
        t = 0;
    }

    public void StartAnimation(Action<float> onAnimationPlay, Action onAnimationDidFinish) {
        StartAnimation(onAnimationPlay);
        this.onAnimationDidFinish = onAnimationDidFinish;
    }

    void Awake() {
        // The end time is the time of the last key, so the curve needs at least one key.
        end = curve.keys[curve.keys.Length - 1].time;
    }

    void Update() {
        if (animating) {
            if (onAnimationPlay != null) {
                // The callback receives the Value from the previous frame before the curve
                // advances.
                onAnimationPlay(Value);
            }
            if (t < end) {
                // The speed field scales unscaled time. With end 1 and speed 0.5, the animation
                // lasts about 2 seconds, and a speed of 0 never finishes.
                t += Time.unscaledDeltaTime * speed;
                Value = curve.Evaluate(t);
            }else {
                // On finishing, the exact end value is delivered once more, then t is reset and
                // the finish callback runs.
                animating = false;
                Value = curve.Evaluate(end);
                if (onAnimationPlay != null) {
                    onAnimationPlay(Value);
                }
                t = 0;
                if (onAnimationDidFinish != null) {
                    onAnimationDidFinish();
                }
            }
        }
    }

}
