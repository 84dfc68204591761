/*
 * UI button that raises events when the pointer goes down or up. While it is held, it also raises
 * onPointerStay once per frame.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;


namespace ZALTANO
{
    public class ZALTANOButton : ZALTANOComponent, IPointerDownHandler, IPointerUpHandler
    {

        public event Action onPointerDown;
        public event Action onPointerUp;
        public event Action onPointerStay;
        /// <summary>
        /// True from pointer down until pointer up.
        /// </summary>
        bool pressed;

        public override void Init()
        {
            base.Init();
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            pressed = true;
            if (onPointerDown != null)
            {
                onPointerDown();
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            pressed = false;
            if (onPointerUp != null)
            {
                onPointerUp();
            }
        }

        void Update()
        {
            // Runs once per frame while held, so the number of stay calls depends on the frame
            // rate.
            if (pressed)
            {
                if (onPointerStay != null)
                {
                    onPointerStay();
                }
            }
        }
    }
}
