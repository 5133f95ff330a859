// Stand-in for Unity's built-in components: cameras (nothing renders), renderers (only their
// enabled flag), audio (playing logs the clip's name) and the skybox.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        /// <summary>
        /// The first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera camera = go.camera;
                    if (camera != null && camera.enabled)
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Nothing renders, so no camera is ever current.
        /// </summary>
        public static Camera current { get { return null; } }

        /// <summary>
        /// A ray through a screen point (bottom-left origin) of a 60-degree perspective view.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            float scale = Mathf.Sqrt(1f / 3f);
            float x = (position.x / Screen.width * 2 - 1) * scale * Screen.width / Screen.height;
            float y = (position.y / Screen.height * 2 - 1) * scale;
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
        }
    }

    public sealed class Skybox : Behaviour
    {
        public Material material;
    }

    public sealed class AudioListener : Behaviour
    {
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float time;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Debug.Log("AudioSource.Play: " + nameOf(clip));
        }

        public void Pause()
        {
            isPlaying = false;
            Debug.Log("AudioSource.Pause: " + nameOf(clip));
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            Debug.Log("AudioSource.PlayClipAtPoint: " + nameOf(clip));
        }

        private static string nameOf(AudioClip clip)
        {
            return clip == null ? "null" : clip.name;
        }
    }
}
