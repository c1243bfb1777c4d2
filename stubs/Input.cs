// A stand-in for the Unity engine: touches, the gyroscope and the orthographic camera. The host sets
// the touches and the gyroscope frame by frame.
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public sealed class Gyroscope
    {
        public bool enabled;
        public Quaternion attitude = Quaternion.identity;
    }

    public static class Input
    {
        /// <summary>Set by the host, frame by frame.</summary>
        public static Touch[] touches = new Touch[0];
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        public static readonly Gyroscope gyro = new Gyroscope();
    }

    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public int pixelWidth = 1080, pixelHeight = 1920;

        /// <summary>The Camera on the active object tagged MainCamera.</summary>
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));

        internal float unitsPerPixel => 2f * orthographicSize / pixelHeight;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - pixelWidth / 2f) * unitsPerPixel, c.y + (p.y - pixelHeight / 2f) * unitsPerPixel, c.z + p.z);
        }

        internal bool Sees(Vector3 p)
        {
            Vector3 c = transform.position;
            return Mathf.Abs(p.x - c.x) <= pixelWidth / 2f * unitsPerPixel && Mathf.Abs(p.y - c.y) <= pixelHeight / 2f * unitsPerPixel;
        }

        /// <summary>Each frame the main camera moves in x and y to the virtual camera's Follow target.</summary>
        internal static void Follow()
        {
            Camera cam = main;
            Transform target = FindObjectOfType<Cinemachine.CinemachineVirtualCamera>()?.Follow;
            if (cam == null || target == null) return;
            Vector3 p = target.position;
            cam.transform.position = new Vector3(p.x, p.y, cam.transform.position.z);
        }
    }
}
