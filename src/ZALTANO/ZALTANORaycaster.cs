using UnityEngine;
using UnityEngine.EventSystems;
using System;

namespace ZALTANO {
    /// <summary>
    /// A bare touch area: reports pointer down and nothing else.
    /// </summary>
    public class ZALTANORaycaster : MonoBehaviour, IPointerDownHandler {

        public event Action onPointerDown;

        public void OnPointerDown(PointerEventData eventData) {
            if (onPointerDown != null) {
                onPointerDown();
            }
        }
    }
}
