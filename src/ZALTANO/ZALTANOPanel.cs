using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

namespace ZALTANO {
    /// <summary>
    /// A screen of the UI. Init leaves it hidden. Show and Hide run the component's scale
    /// animation; after SetHiddenPosition the panel slides from and to that side instead.
    /// Panels shown with remember form the back-key history that ShowPrevious walks.
    /// </summary>
    public class ZALTANOPanel : ZALTANOElement {

        public event Action onPanelWillBeShown;
        public event Action onPanelWillBeHidden;

        public bool isAnimating { get; private set; }

        /// <summary>
        /// The global Side, not ZALTANO.Side: callers outside the namespace set it. Takes effect on
        /// SetHiddenPosition.
        /// </summary>
        public global::Side hiddenPosition;

        bool slides;
        bool animated;
        Vector2 shownPosition;
        Vector2 from;
        Vector2 to;

        static ZALTANOPanel current;
        static List<ZALTANOPanel> history = new List<ZALTANOPanel>();

        public override void Init() {
            bool first = !initialized;
            base.Init();
            if (first) {
                // The position it has in the scene is where it shows.
                shownPosition = rectTransform.anchoredPosition;
                Hide(false);
            }
        }

        public void SetHiddenPosition() {
            slides = true;
            if (hidden) {
                rectTransform.anchoredPosition = HiddenSpot();
            }
        }

        /// <summary>
        /// Off the canvas on the hiddenPosition side, one canvas width or height from the shown spot.
        /// </summary>
        Vector2 HiddenSpot() {
            Vector2 size = ZALTANORoot.Instance.canvasSize;
            switch (hiddenPosition) {
                case global::Side.Top:
                    return shownPosition + new Vector2(0, size.y);
                case global::Side.Bottom:
                    return shownPosition - new Vector2(0, size.y);
                case global::Side.Left:
                    return shownPosition - new Vector2(size.x, 0);
                default:
                    return shownPosition + new Vector2(size.x, 0);
            }
        }

        public override void Show(bool animate = true) {
            Show(null, animate, true);
        }

        /// <summary>
        /// onShown runs once the show animation has finished (at once without animation). An
        /// interrupting Hide drops it.
        /// </summary>
        public void Show(Action onShown, bool animate = true, bool remember = true) {
            Remember(remember);
            if (onPanelWillBeShown != null) {
                onPanelWillBeShown();
            }
            // A fully hidden panel starts from its hidden spot; one caught mid-hide turns back
            // from where it is.
            from = slides && !gameObject.activeSelf ? HiddenSpot() : rectTransform.anchoredPosition;
            to = slides ? shownPosition : from;
            StopAllCoroutines();
            base.Show(animate);
            Action finish = () => {
                rectTransform.anchoredPosition = to;
                if (onShown != null) {
                    onShown();
                }
            };
            if (animate && gameObject.activeInHierarchy) {
                StartCoroutine(WaitForAnimation(finish));
            } else {
                isAnimating = false;
                finish();
            }
        }

        public override void Hide(bool animate = true) {
            // An overlay closing (the pause menu on resume) hands back to the panel still shown
            // under it, so that one, not the overlay, is what the next panel goes back to.
            int last = history.Count - 1;
            if (current == this && last >= 0 && !history[last].hidden) {
                current = history[last];
                history.RemoveAt(last);
            }
            if (onPanelWillBeHidden != null) {
                onPanelWillBeHidden();
            }
            from = rectTransform.anchoredPosition;
            to = slides ? HiddenSpot() : from;
            StopAllCoroutines();
            bool animating = animate && gameObject.activeInHierarchy;
            base.Hide(animate);
            if (animating) {
                // The component deactivates the panel when the shrink ends; OnDisable then clears
                // isAnimating.
                StartCoroutine(WaitForAnimation(() => { }));
            } else {
                isAnimating = false;
                rectTransform.anchoredPosition = to;
            }
        }

        protected override void OnAnimate(float curve, float time) {
            animated = true;
            if (slides) {
                rectTransform.localScale = Vector3.one;
                rectTransform.anchoredPosition = Vector2.Lerp(from, to, curve);
            }
        }

        /// <summary>
        /// The component's animation calls OnAnimate every frame it runs, so the first frame
        /// without a call means it has finished.
        /// </summary>
        IEnumerator WaitForAnimation(Action onFinish) {
            isAnimating = true;
            do {
                animated = false;
                yield return null;
            } while (animated);
            isAnimating = false;
            onFinish();
        }

        void OnDisable() {
            isAnimating = false;
        }

        /// <summary>
        /// Showing a panel already in the history goes back to it, dropping what came after;
        /// otherwise, with remember, the panel it replaces is kept to go back to.
        /// </summary>
        void Remember(bool remember) {
            int index = history.LastIndexOf(this);
            if (index >= 0) {
                history.RemoveRange(index, history.Count - index);
            } else if (remember && current != null && current != this) {
                history.Add(current);
            }
            current = this;
        }

        public static void ClearHistory() {
            history.Clear();
        }

        /// <summary>
        /// The back key: hides the current panel and shows the one before it. With no history it
        /// does nothing.
        /// </summary>
        public static void ShowPrevious() {
            // Panels of an unloaded scene are gone; they are skipped.
            history.RemoveAll(p => p == null);
            if (history.Count == 0) {
                return;
            }
            ZALTANOPanel previous = history[history.Count - 1];
            if (current != null) {
                current.Hide(true);
            }
            previous.Show(null, true, false);
        }
    }
}
