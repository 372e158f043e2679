// Stands in for the Unity engine: audio, animation, particles, camera and renderers (values stored, nothing drawn or heard).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Loop = 2 }
	public enum PlayMode { StopAll = 4 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool mute;
		public float volume = 1f;
		bool pPlaying;
		double pStarted;

		// a clip plays for its length in real time unless it loops
		public bool isPlaying
		{
			get { return pPlaying && clip != null && (loop || Time.sRealtime - pStarted < clip.length); }
		}
		public void Play() { pPlaying = true; pStarted = Time.sRealtime; }
		public void Stop() { pPlaying = false; }
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}

	public sealed class Animation : Behaviour
	{
		List<AnimationClip> pClips = new List<AnimationClip>();
		List<string> pQueue = new List<string>();
		string pPlaying;
		double pStarted;

		public WrapMode wrapMode;

		public void AddClip(AnimationClip clip, string newName)
		{
			clip.name = newName;
			pClips.RemoveAll(c => c.name == newName);
			pClips.Add(clip);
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

		public bool Play(string animation)
		{
			if (GetClip(animation) == null) return false;
			pQueue.Clear();
			pPlaying = animation;
			pStarted = Time.sTime;
			return true;
		}
		public void CrossFade(string animation) { Play(animation); }
		/// <summary>
		/// The fadeLength is ignored and the clip starts at once, unlike Unity, which blends to it
		/// over that many seconds.
		/// </summary>
		public void CrossFade(string animation, float fadeLength) { Play(animation); }

		public void CrossFadeQueued(string animation, float fadeLength, QueueMode queue, PlayMode mode)
		{
			if (GetClip(animation) == null) return;
			if (queue == QueueMode.PlayNow || !isPlaying) Play(animation);
			else pQueue.Add(animation);
		}

		public void Stop() { pPlaying = null; pQueue.Clear(); }
	}

	public sealed class ParticleSystem : Component
	{
		public bool enableEmission = true;
		/// <summary>
		/// Stop, Clear and Emit do nothing here, unlike Unity, which halts emission, removes live
		/// particles or spawns new ones.
		/// </summary>
		public void Stop(bool withChildren = true) { }
		public void Clear(bool withChildren = true) { }
		public void Emit(int count) { }
	}

	public sealed class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float fov { get { return fieldOfView; } set { fieldOfView = value; } }
	}

	public class Renderer : Component
	{
		bool pEnabled = true;
		Material pMaterial;
		public bool enabled { get { return pEnabled; } set { pEnabled = value; } }
		public Material material
		{
			get { if (pMaterial == null) pMaterial = new Material { name = "Default-Material" }; return pMaterial; }
			set { pMaterial = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public sealed class MeshFilter : Component
	{
		Mesh pMesh;
		public Mesh mesh
		{
			get { if (pMesh == null) pMesh = new Mesh { name = name }; return pMesh; }
			set { pMesh = value; }
		}
	}
}
