using UnityEngine;

namespace GameLogic
{
    /// <summary>
    /// What every scene has: the camera's space and the scale of a 1080-high grid on this screen.
    /// </summary>
    public class SceneHierarchy
    {
        public readonly float GridScale = Screen.height / 1080f;

        public readonly CameraLinearSpace3 CameraLinearSpace3 = new CameraLinearSpace3(RenderHelper.Find("Camera").GetComponent<Camera>());
    }

    /// <summary>
    /// Screen points seen through the camera, as world points at z 0.
    /// </summary>
    public class CameraLinearSpace3
    {
        private readonly Camera Camera;

        public CameraLinearSpace3(Camera camera)
        {
            Camera = camera;
        }

        public XVector3<GlobalLinearSpace3> ToXVector3(XVector2<RealScreenSpace> position)
        {
            var world = Camera.ScreenToWorldPoint(new Vector3(position.X, position.Y, 0f));
            return new XVector3<GlobalLinearSpace3>(world.x, world.y, 0f);
        }
    }

    public static class LinearSpaceHelper
    {
        public static XVector2<RealScreenSpace> GetMouseRealPosition()
        {
            return new XVector2<RealScreenSpace>(Input.mousePosition.x, Input.mousePosition.y);
        }

        /// <summary>
        /// The mouse on the screen scaled to a height of 1080.
        /// </summary>
        public static XVector2<VirtualScreenSpace> GetMouseVirtualPosition()
        {
            var scale = 1080f / Screen.height;
            return new XVector2<VirtualScreenSpace>(Input.mousePosition.x * scale, Input.mousePosition.y * scale);
        }
    }

    /// <summary>
    /// A scene canvas: a screen-sized container for UI and board objects.
    /// </summary>
    public class Canvas
    {
        public readonly GameObject GameObject;

        public Vector2 Size { get; private set; }

        private Canvas(GameObject gameObject)
        {
            GameObject = gameObject;
        }

        public static Canvas Find(string name)
        {
            return new Canvas(RenderHelper.Find(name));
        }

        /// <summary>
        /// The canvas takes the real screen size in pixels.
        /// </summary>
        public void SetRealSize()
        {
            Size = new Vector2(Screen.width, Screen.height);
        }

        public void SetScale(float scale)
        {
            GameObject.transform.localScale = new Vector3(scale, scale, 1f);
        }
    }
}
