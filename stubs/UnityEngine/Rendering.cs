// Stand-in for Unity's rendering, physics, audio and animation components: nothing is drawn,
// played or simulated, but every value the scripts set is kept and read back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }
    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; set; }
        public Rect rect { get; set; }
    }

    public sealed class Shader : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; name = source.name; foreach (var kv in source.props) props[kv.Key] = kv.Value; }
        public Shader shader { get; set; }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public void SetColor(string name, Color color) => props[name] = color;
        public Color GetColor(string name) => props.TryGetValue(name, out var v) && v is Color c ? c : Color.white;
        public void SetTexture(string name, Texture value) => props[name] = value;
        public Texture GetTexture(string name) => props.TryGetValue(name, out var v) ? v as Texture : null;
        public void SetFloat(string name, float value) => props[name] = value;
    }

    public static class RenderSettings { public static Material skybox { get; set; } }

    public class Renderer : Component
    {
        Material[] mats = new Material[1];
        [NonSerialized] bool copied;
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public Material sharedMaterial { get => mats.Length > 0 ? mats[0] : null; set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; } }
        // Like Unity, reading material(s) gives this renderer its own copies of the shared ones.
        public Material material { get { Own(); return sharedMaterial; } set { sharedMaterial = value; copied = true; } }
        public Material[] materials { get { Own(); return (Material[])mats.Clone(); } set { mats = (Material[])value.Clone(); copied = true; } }
        void Own()
        {
            if (copied) return;
            copied = true;
            for (int i = 0; i < mats.Length; i++) if (mats[i] != null) mats[i] = new Material(mats[i]) { name = mats[i].name + " (Instance)" };
        }
    }

    public sealed class Mesh : Object { }
    public sealed class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    public class Collider : Component { public bool enabled { get; set; } = true; }
    public sealed class SphereCollider : Collider { public float radius { get; set; } = 0.5f; }
    public sealed class Rigidbody : Component { public Vector3 velocity { get; set; } }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Transform transform => collider?.transform;
    }

    // No collider is ever hit: nothing here has a shape to hit.
    public static class Physics
    {
        public static RaycastHit[] RaycastAll(Ray ray) => new RaycastHit[0];
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask = -1) => new RaycastHit[0];
        public static bool Raycast(Ray ray, out RaycastHit hit) { hit = default; return false; }
    }

    public sealed class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float orthographicSize { get; set; } = 5f;
        public bool orthographic { get; set; }
        public float nearClipPlane { get; set; } = 0.3f;
        public static Camera main
        {
            get
            {
                foreach (var g in Engine.objects)
                    if (g.CompareTag("MainCamera") && g.activeInHierarchy && g.GetComponent<Camera>() is Camera c && c.enabled) return c;
                return null;
            }
        }
        float Aspect => (float)Screen.width / Screen.height;
        // Half the view's height at distance 1 (perspective) or in world units (orthographic).
        float Half => orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float d = orthographic ? 1 : l.z, h = Half * d;
            if (h == 0) h = 1e-6f;
            return new Vector3(Screen.width / 2f * (1 + l.x / (h * Aspect)), Screen.height / 2f * (1 + l.y / h), l.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            float d = orthographic ? 1 : s.z, h = Half * d;
            var l = new Vector3((s.x / (Screen.width / 2f) - 1) * h * Aspect, (s.y / (Screen.height / 2f) - 1) * h, s.z);
            return transform.position + transform.rotation * l;
        }
        public Ray ScreenPointToRay(Vector3 s)
        {
            if (orthographic) return new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane)), transform.forward);
            var far = ScreenToWorldPoint(new Vector3(s.x, s.y, 1));
            return new Ray(transform.position, far - transform.position);
        }
    }

    public sealed class AudioClip : Object { public float length { get; set; } }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        // Playback runs on the simulated clock: position = pos + (now - since) while playing.
        float pos, since;
        bool playing;
        float Length => clip != null ? clip.length : 0f;
        float Raw => playing ? pos + Time.time - since : pos;
        public float time
        {
            get { float t = Raw, len = Length; return len <= 0 ? 0 : loop ? t % len : Math.Min(t, len); }
            set { pos = value; since = Time.time; }
        }
        public bool isPlaying => playing && clip != null && (loop || Raw < Length);
        public void Play() { pos = 0; since = Time.time; playing = true; }
        public void Stop() { pos = 0; playing = false; }
        public void Pause() { pos = time; playing = false; }
        public void UnPause() { if (!playing) { since = Time.time; playing = true; } }
        /// <summary>
        /// PlayOneShot does nothing in this stub: the clip and volume are ignored, and isPlaying
        /// and time are left as they were. Unity plays the clip once on top of whatever the source
        /// is playing.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    // Records the parameters and triggers the scripts set; no state machine runs.
    public sealed class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public float speed { get; set; } = 1f;
        public void SetTrigger(string name) => parameters[name] = true;
        public void ResetTrigger(string name) => parameters[name] = false;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out var v) && v is float f ? f : 0f;
    }

    public sealed class ParticleSystem : Component
    {
        public float duration { get; set; } = 5f;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Play only raises the flag, which stays up until Stop is called, and duration is never
        /// read. In Unity, a system that does not loop stops emitting after its duration, and
        /// isPlaying turns false once its particles are gone.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }
}
