// Stand-in for the Unity engine: Canvas, CanvasGroup, CanvasRenderer and RectTransformUtility.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        // Nothing is laid out or drawn, so there is nothing to update.
        public static void ForceUpdateCanvases()
        {
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }

    public sealed class CanvasRenderer : Component
    {
        private Color color = Color.white;

        public void SetAlpha(float alpha)
        {
            color.a = alpha;
        }

        public float GetAlpha()
        {
            return color.a;
        }

        public void SetColor(Color value)
        {
            color = value;
        }

        public Color GetColor()
        {
            return color;
        }
    }

    public static class RectTransformUtility
    {
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint)
        {
            return RectangleContainsScreenPoint(rect, screenPoint, null);
        }

        // The rect is taken as lying flat on the screen at its position (no camera projection).
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            if (rect == null)
            {
                return false;
            }
            Vector3 position = rect.position;
            Rect local = rect.rect;
            Vector2 point = new Vector2(screenPoint.x - position.x, screenPoint.y - position.y);
            return local.Contains(point);
        }
    }
}
