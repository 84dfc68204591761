using UnityEngine;

namespace ZALTANO {
    /// <summary>
    /// The UI root. Instance is set in Awake, or found on first use when another script's Awake
    /// runs before this one.
    /// </summary>
    public class ZALTANORoot : MonoBehaviour {

        static ZALTANORoot _instance;
        public static ZALTANORoot Instance {
            get {
                if (_instance == null) {
                    _instance = FindObjectOfType<ZALTANORoot>();
                }
                return _instance;
            }
        }

        RectTransform _rect;
        public RectTransform rectTransform {
            get {
                if (_rect == null) {
                    _rect = GetComponent<RectTransform>();
                }
                return _rect;
            }
        }

        /// <summary>
        /// The root's size in canvas units; the root has no parent rect, so sizeDelta is its size.
        /// </summary>
        public Vector2 canvasSize {
            get { return rectTransform.sizeDelta; }
        }

        void Awake() {
            _instance = this;
        }
    }
}
