// A stand-in for the Unity engine: renderers, sound, effects, UI, video, text and the virtual
// camera. They keep what they are set to, so that the host can print it.
namespace UnityEngine
{
    public sealed class Sprite : Object { }
    public sealed class AudioClip : Object { }

    public sealed class Material
    {
        public Vector2 mainTextureOffset;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
        bool wasVisible;

        /// <summary>A renderer in the main camera's view last frame and outside it now: OnBecameInvisible.</summary>
        internal static void CheckVisibility()
        {
            Camera cam = Camera.main;
            if (cam == null) return;
            foreach (Renderer r in FindObjectsOfType<Renderer>())
            {
                // Only the position is tested, against the main camera alone; Unity uses the
                // renderer's bounds and every camera.
                bool visible = cam.Sees(r.transform.position);
                if (r.wasVisible && !visible) Engine.SendAll(r.gameObject, "OnBecameInvisible");
                r.wasVisible = visible && r.gameObject.activeInHierarchy;
            }
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public sealed class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];
        public int positionCount
        {
            get => positions.Length;
            set => System.Array.Resize(ref positions, value);
        }
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public sealed class ParticleSystem : Component
    {
        public bool isPlaying;
        /// <summary>
        /// isPlaying never turns false here, unlike Unity.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public sealed class AudioSource : Component
    {
        public AudioClip clip, lastOneShot;
        public bool loop, isPlaying;
        public void Play() => isPlaying = true;
        public void PlayOneShot(AudioClip oneShot) => lastOneShot = oneShot;
    }

    public sealed class Animator : Component
    {
        public string lastTrigger;
        public void SetTrigger(string name) => lastTrigger = name;
    }

    public sealed class Canvas : Component { }
}

namespace UnityEngine.UI
{
    public sealed class Image : Component
    {
        public float fillAmount = 1f;
        public Color color = Color.white;
    }

    public sealed class Slider : Component
    {
        public float value = 1f;
    }

    public sealed class Scrollbar : Component
    {
        public float size = 1f;
    }
}

namespace UnityEngine.Video
{
    public sealed class VideoPlayer : Component
    {
        public double time;
        public bool isPlaying;
        public void Play() => isPlaying = true;
    }
}

namespace TMPro
{
    public sealed class TMP_Text : UnityEngine.Component
    {
        public string text = "";
    }
}

namespace Cinemachine
{
    public sealed class CinemachineTransposer : UnityEngine.Component { }

    public sealed class CinemachineVirtualCamera : UnityEngine.Component
    {
        public UnityEngine.Transform Follow;
        public T GetCinemachineComponent<T>() where T : UnityEngine.Component => GetComponent<T>();
    }
}
