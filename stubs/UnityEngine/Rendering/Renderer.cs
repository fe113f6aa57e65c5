// Stand-in for the Unity engine (headless): renderers, particles and audio as plain data.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
    }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] Color m_Color = Color.white;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public Color color { get => m_Color; set => m_Color = value; }
    }

    public class MeshRenderer : Renderer { }

    public class MeshFilter : Component
    {
        [SerializeField] Mesh m_Mesh;
        public Mesh mesh { get => m_Mesh; set => m_Mesh = value; }
    }

    public class ParticleSystem : Component
    {
        [SerializeField] float m_Duration = 5f;
        [NonSerialized] bool _playing;

        public struct MainModule
        {
            readonly ParticleSystem _ps;
            internal MainModule(ParticleSystem ps) { _ps = ps; }
            public float duration { get => _ps.m_Duration; set => _ps.m_Duration = value; }
        }

        public MainModule main => new MainModule(this);
        public bool isPlaying => _playing;
        public void Play() => _playing = true;
        public void Stop() => _playing = false;
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [NonSerialized] bool _playing;
        public AudioClip clip { get => m_Clip; set => m_Clip = value; }
        public bool isPlaying => _playing;
        /// <summary>
        /// Unlike Unity, where isPlaying turns false when a non-looping clip ends, the flag here
        /// stays set until Stop, with or without a clip.
        /// </summary>
        public void Play() => _playing = true;
        public void Stop() => _playing = false;
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        internal static void ResetState() => volume = 1f;
    }
}
