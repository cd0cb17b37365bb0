// Stand-in for UnityEngine.UI's graphics and controls (engine stand-in): they keep the state the scripts set; nothing is drawn.
using System.Collections;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform)), RequireComponent(typeof(CanvasRenderer))]
    public abstract class Graphic : UIBehaviour
    {
        [System.NonSerialized] Coroutine crossFade;

        public Color color { get; set; } = Color.white;
        public virtual Material material { get; set; }
        public CanvasRenderer canvasRenderer { get { return GetComponent<CanvasRenderer>(); } }

        // Tweens the CanvasRenderer's alpha (not color) to alpha over duration; at once when inactive or duration <= 0.
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            CanvasRenderer target = canvasRenderer;
            if (target == null) return;
            if (crossFade != null) StopCoroutine(crossFade);
            crossFade = null;
            if (duration <= 0f || !gameObject.activeInHierarchy) target.SetAlpha(alpha);
            else crossFade = StartCoroutine(Tween(target, target.GetAlpha(), alpha, duration, ignoreTimeScale));
        }

        static IEnumerator Tween(CanvasRenderer target, float from, float to, float duration, bool ignoreTimeScale)
        {
            for (float t = 0f; t < duration; )
            {
                t += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
                target.SetAlpha(Mathf.Lerp(from, to, t / duration));
                yield return null;
            }
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        public string text { get; set; } = "";
        public Font font { get; set; }
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
    }

    public class Selectable : UIBehaviour
    {
    }

    public class Slider : Selectable
    {
        float min, max = 1f, current;

        // Like the engine, value stays within [minValue, maxValue], also when a bound moves.
        public float minValue { get { return min; } set { min = value; this.value = current; } }
        public float maxValue { get { return max; } set { max = value; this.value = current; } }
        public float value { get { return current; } set { current = Mathf.Clamp(value, min, max); } }
    }

    public struct ColorBlock
    {
        public Color normalColor { get; set; }
    }
}
