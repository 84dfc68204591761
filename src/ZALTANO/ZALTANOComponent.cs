/*
 * Base for UI elements that need a one-time Init, which caches the RectTransform. Show and Hide
 * animate localScale along a curve using unscaled time. Show activates the object and scales it to
 * 1. Hide scales it to 0, then deactivates it. A new transition stops the running one and
 * continues from the current scale.
 */
using UnityEngine;
using System.Collections;
using System;

namespace ZALTANO {
    public class ZALTANOComponent : MonoBehaviour {

        public bool hidden { get; protected set; }
        [SerializeField]
        bool _loadOnAwake;
        public bool loadOnAwake {
            get { return _loadOnAwake; }
            set {
                _loadOnAwake = value;
            }
        }

        /// <summary>
        /// Ease curve from 0 to 1 that is flat at both ends and steepest at the midpoint.
        /// </summary>
        [SerializeField]
        AnimationCurve curve = new AnimationCurve(
        new Keyframe(0, 0, 0, 0),
        new Keyframe(0.5f, 0.5f, 3f, 3f),
            new Keyframe(1, 1, 0, 0));

        [SerializeField]
        [Range(0, 1)]
        float appearSpeed = 0.5f;
        RectTransform _rect;
        public RectTransform rectTransform {
            get {
                return _rect;
            }
        }
        /// <summary>
        /// Keeps Init's setup to a single run, even when subclasses call Init again through
        /// base.Init.
        /// </summary>
        protected bool initialized;

        public void Awake() {
            if (_loadOnAwake) {
                Init();
            }
        }

        public virtual void Init() {
            if (!initialized) {
                _rect = GetComponent<RectTransform>();
                initialized = true;
            }
        }

        public virtual void Show(bool animate = true) {
            gameObject.SetActive(true);
            hidden = false;
            transform.SetAsLastSibling();
            // The object was just activated, so only animate decides. Stopping coroutines cancels
            // a pending hide that would otherwise deactivate the object when it finished.
            if (animate && gameObject.activeSelf) {
                StopAllCoroutines();
                StartCoroutine(Move(new Vector3(1f, 1f, 1f), () => { }));
            } else {
                _rect.localScale = new Vector3(1f, 1f, 1f);
            }
        }

        IEnumerator Move(Vector3 targetScale, Action onFinish) {
            Vector3 scale = _rect.localScale;
            float t = 0;
            // The curve is sampled at t / appearSpeed. With appearSpeed 0.5, the transition takes
            // about half a second of real time, starting from whatever scale is current.
            while (t <= appearSpeed) {
                float c = curve.Evaluate(t / appearSpeed);
                _rect.localScale = Vector3.Lerp(scale, targetScale, c);
                t += Time.unscaledDeltaTime;
                OnAnimate(c, t);
                yield return null;
            }
            // Snaps to the exact target, because the last sample may stop short of the curve's
            // end.
            _rect.localScale = targetScale;
            onFinish();
        }

        /// <summary>
        /// Hook that subclasses can use to follow the transition's curve value and elapsed time.
        /// </summary>
        protected virtual void OnAnimate(float curve, float time) {

        }

        public virtual void Hide(bool animate = true) {
            hidden = true;
            // An inactive object cannot run coroutines, so it is hidden instantly instead.
            if (animate && gameObject.activeSelf) {
                StopAllCoroutines();
                StartCoroutine(Move(Vector3.zero, () => { gameObject.SetActive(false); }));
            } else {
                _rect.localScale = Vector3.zero;
                gameObject.SetActive(false);
            }
        }
    }

}
