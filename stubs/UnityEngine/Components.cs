// Stands in for the Unity engine: audio, animation, particles, camera and renderers (values stored, nothing drawn or heard).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool mute;
		public float volume = 1f;
		public float pitch = 1f;
		bool pPlaying;
		double pStarted;

		// a clip plays for its length in real time unless it loops
		public bool isPlaying
		{
			get { return pPlaying && clip != null && (loop || Time.sRealtime - pStarted < clip.length / Mathf.Max(pitch, 0.01f)); }
		}
		public void Play() { pPlaying = true; pStarted = Time.sRealtime; }
		public void Stop() { pPlaying = false; }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
	}

	public sealed class AnimationState
	{
		internal AnimationState(AnimationClip clip) { this.clip = clip; name = clip.name; }
		public AnimationClip clip;
		public string name;
		public float speed = 1f;
		public float length { get { return clip.length; } }
	}

	public sealed class Animation : Behaviour
	{
		List<AnimationClip> pClips = new List<AnimationClip>();
		List<string> pQueue = new List<string>();
		string pPlaying;
		double pStarted;

		public AnimationClip clip;
		public WrapMode wrapMode;

		public void AddClip(AnimationClip clip, string newName)
		{
			clip.name = newName;
			pClips.RemoveAll(c => c.name == newName);
			pClips.Add(clip);
			if (this.clip == null) this.clip = clip;
		}

		public AnimationClip GetClip(string name) { return pClips.FirstOrDefault(c => c.name == name); }

		// advances queued clips whose predecessor has run its length
		void Advance()
		{
			while (pPlaying != null && wrapMode != WrapMode.Loop && Time.sTime - pStarted >= GetClip(pPlaying).length)
			{
				double end = pStarted + GetClip(pPlaying).length;
				pPlaying = null;
				if (pQueue.Count == 0) break;
				pPlaying = pQueue[0];
				pQueue.RemoveAt(0);
				pStarted = end;
			}
		}

		public bool isPlaying { get { Advance(); return pPlaying != null; } }
		public bool IsPlaying(string name) { Advance(); return pPlaying == name; }

		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
		public bool Play(string animation, PlayMode mode)
		{
			AnimationClip c = GetClip(animation);
			if (c == null) return false;
			clip = c;
			pQueue.Clear();
			pPlaying = animation;
			pStarted = Time.sTime;
			return true;
		}
		public void CrossFade(string animation) { Play(animation); }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }

		public AnimationState CrossFadeQueued(string animation) { return CrossFadeQueued(animation, 0.3f, QueueMode.CompleteOthers, PlayMode.StopSameLayer); }
		public AnimationState CrossFadeQueued(string animation, float fadeLength) { return CrossFadeQueued(animation, fadeLength, QueueMode.CompleteOthers, PlayMode.StopSameLayer); }
		public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue) { return CrossFadeQueued(animation, fadeLength, queue, PlayMode.StopSameLayer); }
		public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue, PlayMode mode)
		{
			AnimationClip c = GetClip(animation);
			if (c == null) return null;
			if (queue == QueueMode.PlayNow || !isPlaying) Play(animation, mode);
			else pQueue.Add(animation);
			return new AnimationState(c);
		}

		public void Stop() { pPlaying = null; pQueue.Clear(); }
		public void Stop(string name) { if (pPlaying == name) Stop(); }
	}

	public sealed class ParticleSystem : Component
	{
		bool pPlaying;
		public bool enableEmission = true;
		public float emissionRate = 10f;
		public bool isPlaying { get { return pPlaying; } }
		public void Play(bool withChildren = true) { pPlaying = true; }
		public void Stop(bool withChildren = true) { pPlaying = false; }
		public void Clear(bool withChildren = true) { }
		public void Emit(int count) { }
	}

	public sealed class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float fov { get { return fieldOfView; } set { fieldOfView = value; } }
		public float depth;

		// the first enabled camera on an active object
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.SceneObjects())
				{
					if (!go.activeInHierarchy) continue;
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}
	}

	public class Renderer : Component
	{
		bool pEnabled = true;
		Material pMaterial;
		public bool enabled { get { return pEnabled; } set { pEnabled = value; } }
		public Material sharedMaterial { get { return pMaterial; } set { pMaterial = value; } }
		public Material material
		{
			get { if (pMaterial == null) pMaterial = new Material { name = "Default-Material" }; return pMaterial; }
			set { pMaterial = value; }
		}
		public Material[] materials
		{
			get { return new[] { material }; }
			set { pMaterial = value != null && value.Length > 0 ? value[0] : null; }
		}
	}

	public class MeshRenderer : Renderer { }

	public sealed class MeshFilter : Component
	{
		Mesh pMesh;
		public Mesh sharedMesh { get { return pMesh; } set { pMesh = value; } }
		public Mesh mesh
		{
			get { if (pMesh == null) pMesh = new Mesh { name = name }; return pMesh; }
			set { pMesh = value; }
		}
	}
}
