// Stand-in for Unity's rendering, sound, camera, 2D physics query, particles, animation and video: plain state; nothing is drawn or played.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Each type keeps the values that scripts set and read. Behaviour comes only from frame time:
    /// a ParticleSystem that does not loop stops emitting once Time.time passes its duration, and a
    /// VideoPlayer ends one frame after Play. Camera.main and Physics2D.OverlapCircle search the
    /// live objects.
    /// </summary>
    public class Texture2D : Object { }

    public class Sprite : Object
    {
        Texture2D m_Texture;
        public Texture2D texture => m_Texture ??= new Texture2D();
    }

    public class Material : Object
    {
        public Texture2D mainTexture;
        /// <summary>
        /// The value is dropped, whereas Unity sets the named shader property on the material.
        /// </summary>
        public void SetFloat(string name, float value) { }
    }

    public class AudioClip : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        Material[] m_Materials;
        // Unity gives the renderer's own material instance.
        public Material material { get => materials[0]; set => m_Materials = new[] { value }; }
        public Material[] materials { get => m_Materials ??= new[] { new Material() }; set => m_Materials = value; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public class TextMesh : Component
    {
        public string text = "";
    }

    // The main camera: screen maps to world one to one in x and y; z is the depth in front of the camera.
    public class Camera : Behaviour
    {
        static Camera s_Main;

        public static Camera main
        {
            get
            {
                // Unity gives null when no camera is tagged MainCamera; this stub takes any camera
                // it finds, and when there is none it builds one at z -10.
                if (s_Main == null) s_Main = Object.FindObjectOfType<Camera>();
                if (s_Main == null)
                {
                    s_Main = new GameObject("Main Camera").AddComponent<Camera>();
                    s_Main.transform.position = new Vector3(0, 0, -10);
                }
                return s_Main;
            }
        }

        public float aspect => (float)Screen.width / Screen.height;
        public Vector3 ScreenToWorldPoint(Vector3 position) { return new Vector3(position.x, position.y, transform.position.z + position.z); }
        public Vector3 ScreenToViewportPoint(Vector3 position) { return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z); }
    }

    // A box of the given size centred on the object's position (x, y).
    public class Collider2D : Behaviour
    {
        public Vector2 size = Vector2.one;
    }

    public static class Physics2D
    {
        public static Collider2D OverlapCircle(Vector2 point, float radius)
        {
            foreach (Collider2D c in Object.FindObjectsOfType(typeof(Collider2D)))
            {
                if (!c.enabled) continue;
                Vector3 p = c.transform.position;
                float dx = Math.Max(Math.Abs(point.x - p.x) - c.size.x / 2, 0);
                float dy = Math.Max(Math.Abs(point.y - p.y) - c.size.y / 2, 0);
                if (dx * dx + dy * dy <= radius * radius) return c;
            }
            return null;
        }
    }

    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }
    public enum ParticleSystemSubEmitterType { Birth, Collision, Death, Trigger, Manual }
    public enum ParticleSystemSubEmitterProperties { InheritNothing = 0 }

    // Plays on awake as Unity does; a system that does not loop stops after its duration. No particle is simulated.
    public class ParticleSystem : Component
    {
        Color m_StartColor = Color.white;
        bool m_Loop = true;
        float m_Duration = 5;
        bool m_PlayOnAwake = true;
        bool playing;
        float playTime;
        readonly List<ParticleSystem> subEmitterSystems = new List<ParticleSystem>();

        public struct MinMaxGradient
        {
            public Color color { get; set; }
            public MinMaxGradient(Color color) { this.color = color; }
            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public MinMaxGradient startColor { get => system.m_StartColor; set => system.m_StartColor = value.color; }
            public bool loop { get => system.m_Loop; set => system.m_Loop = value; }
            public float duration { get => system.m_Duration; set => system.m_Duration = value; }
            public bool playOnAwake { get => system.m_PlayOnAwake; set => system.m_PlayOnAwake = value; }
        }

        public struct SubEmittersModule
        {
            readonly ParticleSystem system;
            internal SubEmittersModule(ParticleSystem system) { this.system = system; }
            public void AddSubEmitter(ParticleSystem subEmitter, ParticleSystemSubEmitterType type, ParticleSystemSubEmitterProperties properties) { system.subEmitterSystems.Add(subEmitter); }
            public ParticleSystem GetSubEmitterSystem(int index) { return system.subEmitterSystems[index]; }
        }

        public MainModule main => new MainModule(this);
        public SubEmittersModule subEmitters => new SubEmittersModule(this);
        public bool loop { get => m_Loop; set => m_Loop = value; }

        public bool isEmitting => playing && (m_Loop || Time.time - playTime < m_Duration);
        /// <summary>
        /// This is the same as isEmitting here; in Unity it stays true while emitted particles are
        /// still alive after emission stops.
        /// </summary>
        public bool IsAlive() { return isEmitting; }

        public void Play() { Play(true); }
        public void Play(bool withChildren)
        {
            if (!isEmitting) { playing = true; playTime = Time.time; }
            if (withChildren) ForDescendants(transform, ps => ps.Play(false));
        }

        public void Stop() { Stop(true, ParticleSystemStopBehavior.StopEmitting); }
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            playing = false;
            if (withChildren) ForDescendants(transform, ps => ps.Stop(false, stopBehavior));
        }

        /// <summary>
        /// Nothing is emitted, whereas Unity spawns count particles at once.
        /// </summary>
        public void Emit(int count) { }

        static void ForDescendants(Transform parent, Action<ParticleSystem> action)
        {
            foreach (Transform child in parent)
            {
                ParticleSystem ps = child.GetComponent<ParticleSystem>();
                if (ps != null) action(ps);
                ForDescendants(child, action);
            }
        }

        void OnEnable() { if (m_PlayOnAwake) Play(false); }
    }

    // Keeps its speed; there are no clips to play.
    public class Animator : Behaviour
    {
        public float speed = 1;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public float pitch = 1;
        public float volume = 1;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop, whereas in Unity it turns false once a clip that does
        /// not loop has ended.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        public static void Label(Rect position, string text, GUIStyle style) { }
    }
}

namespace UnityEngine.Video
{
    // Plays on enable as Unity does; a playing video reaches its end on the next frame (at playbackSpeed 0 it stays paused).
    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public event EventHandler loopPointReached;
        public float playbackSpeed = 1;
        public bool playOnAwake = true;
        public bool isPlaying { get; private set; }
        int playFrame;

        public void Play() { isPlaying = true; playFrame = Time.frameCount; }

        void OnEnable() { if (playOnAwake) Play(); }
        void OnDisable() { isPlaying = false; }

        void Update()
        {
            if (!isPlaying || playbackSpeed == 0 || Time.frameCount <= playFrame) return;
            isPlaying = false;
            loopPointReached?.Invoke(this);
        }
    }
}
