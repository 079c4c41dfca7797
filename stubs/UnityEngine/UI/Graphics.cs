// Stand-in for the Unity engine: UnityEngine.UI graphics (Graphic, Text, Image, RawImage); nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        private CanvasRenderer cachedRenderer;

        public virtual Color color { get; set; } = Color.white;
        public virtual bool raycastTarget { get; set; } = true;

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        public CanvasRenderer canvasRenderer
        {
            get
            {
                if (cachedRenderer == null)
                {
                    cachedRenderer = GetComponent<CanvasRenderer>();
                    if (cachedRenderer == null)
                    {
                        cachedRenderer = gameObject.AddComponent<CanvasRenderer>();
                    }
                }
                return cachedRenderer;
            }
        }

        // Fades finish at once: nothing is drawn in between.
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            canvasRenderer.SetAlpha(alpha);
        }

        public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
            if (!useAlpha)
            {
                targetColor.a = canvasRenderer.GetAlpha();
            }
            // The color is set at once, whatever the duration and time scale. Unity tweens the
            // renderer's color over the duration.
            canvasRenderer.SetColor(targetColor);
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        private string value = "";

        public virtual string text
        {
            get { return value; }
            set { this.value = value ?? ""; }
        }
    }

    public class Image : MaskableGraphic
    {
        private Sprite overriding;
        private float fill = 1f;

        public Sprite sprite { get; set; }

        public Sprite overrideSprite
        {
            get { return overriding != null ? overriding : sprite; }
            set { overriding = value; }
        }

        public float fillAmount
        {
            get { return fill; }
            set { fill = Mathf.Clamp01(value); }
        }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }
}
