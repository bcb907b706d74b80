// Stand-in for the Unity engine's rendering parts (UnityEngine): Sprite, SpriteRenderer, Camera,
// Canvas, CanvasGroup and RectTransformUtility. Nothing is drawn; screen and world positions are the
// same numbers, and a point local to a rect is taken in that rect's own space.
namespace UnityEngine
{
    /// <summary>Image asset; only its name matters here. The host makes one with `new Sprite { name = "asset73" }`.</summary>
    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public bool flipX;
    }

    /// <summary>
    /// A camera. It is a MonoBehaviour here so that the frame loop "renders" it: each frame its LateUpdate
    /// raises onPreRender and onPostRender for it.
    /// </summary>
    public class Camera : MonoBehaviour
    {
        public delegate void CameraCallback(Camera cam);
        public static CameraCallback onPreRender;
        public static CameraCallback onPostRender;

        /// <summary>The Camera of the first active object that has one.</summary>
        public static Camera main => FindObjectOfType<Camera>();

        private void LateUpdate()
        {
            onPreRender?.Invoke(this);
            onPostRender?.Invoke(this);
        }

        public Vector3 WorldToScreenPoint(Vector3 position) => position;
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder;
    }

    /// <summary>The input entry skips objects under a group whose blocksRaycasts is off.</summary>
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool blocksRaycasts = true;
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => new Vector2(worldPoint.x, worldPoint.y);

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect.InverseTransformPoint(screenPoint);
            return true;
        }
    }
}
