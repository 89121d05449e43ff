// Stand-in for Unity's particle systems, renderers and materials. Nothing is drawn: they keep what
// is set (enabled, material, colours, playing and emission state) for the game and the host to read.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        Dictionary<string, Color> m_colors = new Dictionary<string, Color>();

        public Color GetColor(string name) { return m_colors.TryGetValue(name, out Color c) ? c : default(Color); }
        public void SetColor(string name, Color value) { m_colors[name] = value; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        public void Clear() { }
    }

    public class ParticleSystem : Component
    {
        bool m_playing;
        bool m_emissionEnabled = true;

        public bool isPlaying { get { return m_playing; } }

        public void Play(bool withChildren = true) { foreach (var ps in Systems(withChildren)) ps.m_playing = true; }
        public void Stop(bool withChildren = true) { foreach (var ps in Systems(withChildren)) ps.m_playing = false; }
        public void Emit(int count) { }

        ParticleSystem[] Systems(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this }; }

        /// <summary>A handle onto this system, as in Unity: setting enabled on a copy writes through.</summary>
        public EmissionModule emission { get { return new EmissionModule(this); } }

        public struct EmissionModule
        {
            readonly ParticleSystem m_system;
            internal EmissionModule(ParticleSystem system) { m_system = system; }
            public bool enabled { get { return m_system.m_emissionEnabled; } set { m_system.m_emissionEnabled = value; } }
        }
    }
}
