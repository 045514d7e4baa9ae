// Stand-in for Unity's state-only components and assets (no Unity here): nothing is drawn, played or animated, only the state is kept.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
		internal Renderer owner;

		public Material(Material source) { if (source != null) { color = source.color; name = source.name; } }
	}

	public class Renderer : Component
	{
		Material _material;

		// as in Unity, each renderer gets its own copy of the material on first use (clones too)
		public Material material
		{
			get { if (_material == null || _material.owner != this) _material = new Material(_material) { owner = this }; return _material; }
		}

		public bool isVisible { get { return gameObject.activeInHierarchy; } }
	}

	public class ParticleSystem : Component
	{
		public void Play() { }
		public void Stop() { }
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1f;
		public bool mute;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class AnimationClip : Object
	{
	}

	public class Animation : Behaviour
	{
		Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();

		public void AddClip(AnimationClip clip, string newName) { clips[newName] = clip; }

		public bool Play(string animation)
		{
			if (!clips.ContainsKey(animation))
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			return true;
		}

		public void Stop(string name) { }
	}

	public class RenderTexture : Object
	{
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }

		public TextAsset(string text) { this.text = text; }
	}
}
