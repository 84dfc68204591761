// Stands in for UnityEngine.UI Graphic, Image, Text and UnityEngine.CanvasRenderer: they keep state and render nothing.
using System;

namespace UnityEngine
{
    // The alpha a Graphic is drawn with. A fade is computed from the clock when read, so no per-frame work is needed.
    public sealed class CanvasRenderer : Component
    {
        [NonSerialized] float from = 1f, to = 1f, start, duration;
        [NonSerialized] bool unscaled;

        float now { get { return unscaled ? Time.unscaledTime : Time.time; } }

        public float GetAlpha()
        {
            if (duration <= 0f) return to;
            float t = (now - start) / duration;
            return t >= 1f ? to : Mathf.Lerp(from, to, t);
        }

        internal void FadeAlpha(float alpha, float seconds, bool ignoreTimeScale)
        {
            from = GetAlpha();
            to = alpha;
            unscaled = ignoreTimeScale;
            start = now;
            duration = seconds;
        }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(CanvasRenderer))]
    public abstract class Graphic : MonoBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        [NonSerialized] CanvasRenderer m_CanvasRenderer;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }

        public CanvasRenderer canvasRenderer
        {
            get
            {
                if (m_CanvasRenderer == null)
                {
                    m_CanvasRenderer = GetComponent<CanvasRenderer>();
                    if (m_CanvasRenderer == null) m_CanvasRenderer = gameObject.AddComponent<CanvasRenderer>();
                }
                return m_CanvasRenderer;
            }
        }

        // Fades the renderer's alpha over real (ignoreTimeScale) or scaled time; an inactive graphic takes the value at once.
        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            canvasRenderer.FadeAlpha(alpha, gameObject.activeInHierarchy ? duration : 0f, ignoreTimeScale);
        }
    }

    public class Image : Graphic
    {
        [SerializeField] Sprite m_Sprite;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
    }

    public class Text : Graphic
    {
        [SerializeField] string m_Text = "";

        // null is kept as an empty string, as in Unity.
        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }
}
