// Stand-in for the Unity engine's built-in components and assets: colliders and collisions, Rigidbody, Renderer,
// audio, animation, GUIText, ParticleSystem and Physics.Raycast. Physics is not simulated: the host sends the
// trigger and collision messages itself.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		/// <summary>The radius of the sphere that Physics.Raycast tests about the object's position.</summary>
		public float radius = 0.5f;
	}

	public class BoxCollider : Collider
	{
	}

	/// <summary>What the host hands to OnCollisionEnter/Exit: the other object's collider and the impact's relative velocity.</summary>
	public class Collision
	{
		public Collision(Collider collider, Vector3 relativeVelocity)
		{
			this.collider = collider;
			this.relativeVelocity = relativeVelocity;
		}

		public Collider collider { get; private set; }
		public Vector3 relativeVelocity { get; private set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public class Rigidbody : Component
	{
		/// <summary>Set by the host; nothing integrates it.</summary>
		public Vector3 velocity;

		public void MovePosition(Vector3 position) { transform.position = position; }
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { }
	}

	public class Material : Object
	{
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class MeshRenderer : Renderer
	{
	}

	public class AudioClip : Object
	{
		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}

		public float length { get; private set; }
	}

	/// <summary>A clip plays until its length has passed in unscaled time.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		float playingUntil = -1f;

		public bool isPlaying { get { return Time.realtimeSinceStartup < playingUntil; } }

		/// <summary>Restarts the source with its clip, cutting off what it played.</summary>
		public void Play() { playingUntil = clip != null ? Time.realtimeSinceStartup + clip.length : -1f; }

		/// <summary>Plays over the current clip; the source plays until both have ended.</summary>
		public void PlayOneShot(AudioClip shot)
		{
			if (shot != null) playingUntil = Mathf.Max(playingUntil, Time.realtimeSinceStartup + shot.length);
		}

		public void Pause() { playingUntil = -1f; }
		public void Stop() { playingUntil = -1f; }
	}

	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Loop = 2
	}

	public class AnimationClip : Object
	{
		public AnimationClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}

		public float length { get; private set; }
	}

	public class AnimationState
	{
		public AnimationClip clip;
		public float speed = 1f;
		public WrapMode wrapMode;
		/// <summary>Where the next play starts; back at 0 once a play is started, as at its end.</summary>
		public float time;
		public float length { get { return clip.length; } }
	}

	/// <summary>A clip plays from its state's time to its end (to its start when the speed is negative) at its state's speed.</summary>
	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public AnimationClip clip;
		float playingUntil = -1f;

		public void AddClip(AnimationClip c, string name) { states[name] = new AnimationState { clip = c }; }

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				return states.TryGetValue(name, out s) ? s : null;
			}
		}

		public bool isPlaying { get { return Time.time < playingUntil; } }

		public bool Play()
		{
			if (clip == null) return false;
			return Play(clip.name);
		}

		public bool Play(string name)
		{
			AnimationState s = this[name];
			if (s == null && clip != null && clip.name == name) s = states[name] = new AnimationState { clip = clip };
			if (s == null) return false;
			playingUntil = Time.time + (s.speed < 0f ? s.time : s.clip.length - s.time) / (s.speed == 0f ? 1f : Mathf.Abs(s.speed));
			s.time = 0f;
			return true;
		}

		public void CrossFade(string name, float fadeLength) { Play(name); }
	}

	public class GUIText : Behaviour
	{
		public string text = "";
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
	}

	public static class Physics
	{
		/// <summary>Tests the ray against each enabled collider of an active object, as a sphere about its position.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			float best = float.MaxValue;
			foreach (GameObject go in EngineLoop.objects)
			{
				Collider c = go.GetComponent<Collider>();
				if (!go.active || c == null || !c.enabled) continue;
				Vector3 m = origin - go.transform.position;
				float b = Vector3.Dot(m, d);
				float disc = b * b - (m.sqrMagnitude - c.radius * c.radius);
				if (disc < 0f) continue;
				// A ray that starts inside a collider does not hit it.
				float t = -b - (float)System.Math.Sqrt(disc);
				if (t < 0f || t >= best) continue;
				best = t;
				hitInfo.point = origin + d * t;
				hitInfo.normal = (hitInfo.point - go.transform.position).normalized;
			}
			return best < float.MaxValue;
		}
	}
}
