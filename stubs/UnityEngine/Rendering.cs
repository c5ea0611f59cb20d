// Stand-in for the Unity engine's renderer-side types: with no renderer here they hold or record
// what they are given, so a caller can read it back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Material : Object
    {
        readonly Dictionary<int, Color> colors = new Dictionary<int, Color>();

        public void SetColor(int nameID, Color value) => colors[nameID] = value;
        public Color GetColor(int nameID) => colors.TryGetValue(nameID, out Color c) ? c : default;
    }

    public static class Shader
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        /// <summary>
        /// IDs here count up from 1 in the order names are first asked for; in Unity they are set
        /// by the engine and may differ between runs.
        /// </summary>
        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1;
            return id;
        }
    }

    public class MaterialPropertyBlock
    {
        internal readonly Dictionary<int, float> floats = new Dictionary<int, float>();

        public void SetFloat(int nameID, float value) => floats[nameID] = value;
        public float GetFloat(int nameID) => floats.TryGetValue(nameID, out float f) ? f : 0f;
    }

    public class SpriteRenderer : Component
    {
        readonly MaterialPropertyBlock block = new MaterialPropertyBlock();

        public void GetPropertyBlock(MaterialPropertyBlock properties)
        {
            properties.floats.Clear();
            foreach (var p in block.floats) properties.floats[p.Key] = p.Value;
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            block.floats.Clear();
            foreach (var p in properties.floats) block.floats[p.Key] = p.Value;
        }
    }

    public class MeshRenderer : Component
    {
    }

    public class Collider : Component
    {
    }

    public class ParticleSystem : Component
    {
        [SerializeField] Color startColor = Color.white;

        /// <summary>How many particles Emit was asked for in all.</summary>
        public int emitted { get; private set; }

        public MainModule main => new MainModule(this);

        public void Emit(int count) => emitted += count;

        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system) => this.system = system;

            public Color startColor { get => system.startColor; set => system.startColor = value; }
        }
    }

    public class AudioSource : Component
    {
        /// <summary>The clips PlayOneShot was given, in order.</summary>
        public readonly List<AudioClip> playedClips = new List<AudioClip>();
        public bool isPlaying { get; private set; }

        public void PlayOneShot(AudioClip clip) => playedClips.Add(clip);
        public void Play() => isPlaying = true;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }
}

namespace UnityEngine.Playables
{
    public enum PlayState
    {
        Paused, Playing
    }

    public class PlayableAsset : ScriptableObject
    {
    }

    public class PlayableDirector : Component
    {
        public PlayableAsset playableAsset;
        public PlayState state { get; private set; }

        public void Play(PlayableAsset asset)
        {
            playableAsset = asset;
            state = PlayState.Playing;
        }
    }
}
