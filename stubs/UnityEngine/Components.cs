// Stand-in for the Unity engine's built-in components and assets (renderers, materials,
// textures, meshes, sound, colliders, rigidbodies, character controller, camera, legacy
// animation, particles, trails, GUIText): state holders, as no frame is drawn or simulated.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width, height;
	}
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D() : this(1, 1) { }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		public Vector2 mainTextureScale = Vector2.one;
		Dictionary<string, object> properties = new Dictionary<string, object>();

		public Material() { }
		public Material(Material source) { color = source.color; mainTexture = source.mainTexture; mainTextureOffset = source.mainTextureOffset; mainTextureScale = source.mainTextureScale; properties = new Dictionary<string, object>(source.properties); }

		public void SetColor(string name, Color value) { if (name == "_Color") color = value; else properties[name] = value; }
		public void SetTexture(string name, Texture value) { if (name == "_MainTex") mainTexture = value; else properties[name] = value; }
		public void SetTextureOffset(string name, Vector2 value) { if (name == "_MainTex") mainTextureOffset = value; else properties[name + "_ST_offset"] = value; }
		public void SetTextureScale(string name, Vector2 value) { if (name == "_MainTex") mainTextureScale = value; else properties[name + "_ST_scale"] = value; }
		public void SetFloat(string name, float value) { properties[name] = value; }
		public float GetFloat(string name) { object v; return properties.TryGetValue(name, out v) ? (float)v : 0f; }
	}

	public struct Bounds
	{
		public Vector3 center, extents;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
		public Vector3 size { get { return extents * 2f; } set { extents = value * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
		public void SetMinMax(Vector3 lo, Vector3 hi) { extents = (hi - lo) * 0.5f; center = lo + extents; }
		public bool Contains(Vector3 p) { return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z; }
	}

	public class Mesh : Object
	{
		/// <summary>
		/// A new mesh here has a unit box as bounds, and setting vertices leaves them unchanged. In
		/// Unity a new mesh has zero-size bounds, and setting vertices recalculates them.
		/// </summary>
		public Bounds bounds = new Bounds(Vector3.zero, Vector3.one);
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		/// <summary>
		/// Hands back the shared mesh itself, so an edit reaches every filter that shares it.
		/// Unity's MeshFilter.mesh gives the filter its own copy on first access.
		/// </summary>
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial = new Material();
		[NonSerialized] bool ownMaterial;

		/// <summary>As in the engine, the first access gives this renderer its own copy of the shared material.</summary>
		public Material material
		{
			get
			{
				if (!ownMaterial) { sharedMaterial = sharedMaterial == null ? new Material() : new Material(sharedMaterial); ownMaterial = true; }
				return sharedMaterial;
			}
			set { sharedMaterial = value; ownMaterial = true; }
		}
		/// <summary>
		/// Only one material slot exists here: the getter gives a one-element array and the setter
		/// keeps only the first element. Unity keeps all of a renderer's materials.
		/// </summary>
		public Material[] materials { get { return new[] { material }; } set { if (value.Length > 0) material = value[0]; } }
		public Bounds bounds
		{
			get
			{
				MeshFilter mf = GetComponent<MeshFilter>();
				Bounds local = mf != null && mf.sharedMesh != null ? mf.sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.zero);
				// The box is the mesh bounds moved and scaled but not rotated, while Unity's
				// renderer bounds enclose the rotated mesh. With no mesh it is a zero-size box at
				// the transform's position.
				return new Bounds(transform.TransformPoint(local.center), Vector3.Scale(local.size, transform.lossyScale));
			}
		}
		[NonSerialized] internal bool visible;
	}
	public class MeshRenderer : Renderer { }

	public class TrailRenderer : Renderer
	{
		public float time = 5f;
		public float startWidth = 1f, endWidth;
	}

	public class AudioClip : Object
	{
		public float length = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop, mute, playOnAwake = true;
		[NonSerialized] float startedAt = -1f;
		[NonSerialized] bool playing;

		public bool isPlaying
		{
			get
			{
				if (!playing) return false;
				if (loop || clip == null) return true;
				return Time.time - startedAt < clip.length / Mathf.Max(pitch, 0.01f);
			}
		}
		public float time { get { return playing ? Time.time - startedAt : 0f; } }
		public void Play() { startedAt = Time.time; playing = true; }
		/// <summary>
		/// The delay is dropped and play starts at once, while Unity waits that many samples at
		/// 44.1 kHz.
		/// </summary>
		public void Play(ulong delay) { Play(); }
		public void PlayDelayed(float delay) { startedAt = Time.time + delay; playing = true; }
		public void PlayOneShot(AudioClip c, float volumeScale = 1f) { startedAt = Time.time; playing = true; }
		public void Stop() { playing = false; }
		/// <summary>
		/// Pause does the same as Stop here: time drops to 0 and the next Play starts over. Unity
		/// keeps the position so playback can resume.
		/// </summary>
		public void Pause() { playing = false; }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Material material;
		public Rigidbody attachedRigidbody { get { return GetComponent<Rigidbody>(); } }
		/// <summary>The world box the collider covers (rotation left out).</summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale)); } }
	}
	/// <summary>
	/// There is no bounds override, so the box is the lossy scale around the position, with center
	/// and radius ignored, unlike Unity.
	/// </summary>
	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
	}

	[Flags]
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4, CollidedSides = 1, CollidedAbove = 2, CollidedBelow = 4 }

	/// <summary>
	/// Moves its transform by the motion and, as the engine's controller does, stays out of the
	/// static solid box colliders (no rigidbody, not a trigger) of other objects: a fall stops on a
	/// box's top (Below), a rise under its bottom (Above), and an overlap left after the move is
	/// pushed out the shortest way (Sides when sideways). Bodies and contacts are not simulated.
	/// </summary>
	public class CharacterController : Collider
	{
		/// <summary>
		/// Move uses neither slopeLimit nor stepOffset and handles the controller as a box rather
		/// than Unity's capsule, so it never climbs a step.
		/// </summary>
		public float height = 2f, radius = 0.5f, slopeLimit = 45f, stepOffset = 0.3f;
		public Vector3 center;
		[NonSerialized] Vector3 lastVelocity;
		[NonSerialized] CollisionFlags lastFlags;

		public Vector3 velocity { get { return lastVelocity; } }
		public bool isGrounded { get { return (lastFlags & CollisionFlags.Below) != 0; } }
		public CollisionFlags collisionFlags { get { return lastFlags; } }
		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(new Vector3(radius * 2f, height, radius * 2f), transform.lossyScale)); } }

		public CollisionFlags Move(Vector3 motion)
		{
			const float skin = 0.001f;
			Vector3 start = transform.position, end = start + motion;
			Bounds me = bounds;
			Vector3 off = me.center - start, ext = me.extents;
			lastFlags = CollisionFlags.None;
			var boxes = Engine.AllObjects().Where(g => g.activeInHierarchy && !g.transform.IsChildOf(transform))
				.SelectMany(g => g.GetComponents<BoxCollider>()).Where(c => c.enabled && !c.isTrigger && c.attachedRigidbody == null)
				.Select(c => c.bounds).ToList();
			foreach (Bounds b in boxes)
			{
				Vector3 c = end + off;
				if (c.x + ext.x <= b.min.x || c.x - ext.x >= b.max.x || c.z + ext.z <= b.min.z || c.z - ext.z >= b.max.z) continue;
				if (motion.y < 0f && start.y + off.y - ext.y >= b.max.y - skin && c.y - ext.y < b.max.y)
				{ end.y = b.max.y + ext.y - off.y; lastFlags |= CollisionFlags.Below; }
				else if (motion.y > 0f && start.y + off.y + ext.y <= b.min.y + skin && c.y + ext.y > b.min.y)
				{ end.y = b.min.y - ext.y - off.y; lastFlags |= CollisionFlags.Above; }
			}
			foreach (Bounds b in boxes)
			{
				Vector3 c = end + off;
				float left = c.x + ext.x - b.min.x, right = b.max.x - (c.x - ext.x);
				float down = c.y + ext.y - b.min.y, up = b.max.y - (c.y - ext.y);
				if (left <= skin || right <= skin || down <= skin || up <= skin
					|| c.z + ext.z <= b.min.z || c.z - ext.z >= b.max.z) continue;
				float push = Mathf.Min(Mathf.Min(left, right), Mathf.Min(down, up));
				if (push == up) { end.y += up; lastFlags |= CollisionFlags.Below; }
				else if (push == down) { end.y -= down; lastFlags |= CollisionFlags.Above; }
				else { end.x += push == left ? -left : right; lastFlags |= CollisionFlags.Sides; }
			}
			transform.position = end;
			lastVelocity = Time.deltaTime > 0 ? (end - start) / Time.deltaTime : Vector3.zero;
			return lastFlags;
		}
	}

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }

	/// <summary>Keeps its settings and the forces put on it; physics is not simulated.</summary>
	public class Rigidbody : Component
	{
		public bool useGravity = true, isKinematic;
		public float mass = 1f;
		public Vector3 velocity;
		public RigidbodyConstraints constraints;

		/// <summary>
		/// Every mode divides by mass here, while Unity ignores mass for Acceleration and
		/// VelocityChange. For example, a Force of 10 on a mass of 2 with fixedDeltaTime 0.02 adds
		/// 0.1 to velocity.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { if (!isKinematic) velocity += force / mass * (mode == ForceMode.Impulse || mode == ForceMode.VelocityChange ? 1f : Time.fixedDeltaTime); }
		public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddForce(new Vector3(x, y, z), mode); }
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force) { AddForce(force, mode); }
		/// <summary>
		/// upwardsModifier is ignored here, unlike in Unity.
		/// </summary>
		public void AddExplosionForce(float force, Vector3 position, float radius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
		{
			Vector3 d = transform.position - position;
			if (d.magnitude <= radius) AddForce(d.normalized * force * (1f - d.magnitude / Mathf.Max(radius, 0.001f)), mode);
		}
	}

	public struct ContactPoint { public Vector3 point, normal; }

	public class Collision
	{
		public Collider collider { get; internal set; }
		public Rigidbody rigidbody { get { return collider ? collider.attachedRigidbody : null; } }
		public GameObject gameObject { get { return collider ? collider.gameObject : null; } }
		public Transform transform { get { return collider ? collider.transform : null; } }
		public ContactPoint[] contacts { get; internal set; } = new ContactPoint[0];
		public Collision(Collider other) { collider = other; }
	}

	public class ControllerColliderHit
	{
		public CharacterController controller { get; internal set; }
		public Collider collider { get; internal set; }
		public GameObject gameObject { get { return collider ? collider.gameObject : null; } }
		public Transform transform { get { return collider ? collider.transform : null; } }
		public Rigidbody rigidbody { get { return collider ? collider.attachedRigidbody : null; } }
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public Vector3 moveDirection { get; internal set; }
		public ControllerColliderHit(CharacterController controller, Collider other)
		{
			this.controller = controller; collider = other;
			point = other.transform.position; normal = (controller.transform.position - other.transform.position).normalized;
		}
	}


	/// <summary>An orthographic camera; Camera.main is the enabled one tagged MainCamera.</summary>
	public class Camera : Behaviour
	{
		/// <summary>
		/// Projection is always orthographic here: ScreenToWorldPoint, WorldToScreenPoint and Sees
		/// ignore this flag. Unity cameras default to perspective.
		/// </summary>
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f, farClipPlane = 1000f;
		public float depth;
		public Rect rect = new Rect(0, 0, 1, 1);
		public Color backgroundColor = Color.black;

		public static Camera main
		{
			get
			{
				return Engine.AllObjects().Where(g => g.CompareTag("MainCamera") && g.activeInHierarchy)
					.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
			}
		}
		public static Camera[] allCameras { get { return FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray(); } }

		public int pixelWidth { get { return Mathf.RoundToInt(Screen.width * rect.width); } }
		public int pixelHeight { get { return Mathf.RoundToInt(Screen.height * rect.height); } }
		public float aspect { get { return pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight; } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float nx = (p.x - rect.x * Screen.width) / pixelWidth * 2f - 1f;
			float ny = (p.y - rect.y * Screen.height) / pixelHeight * 2f - 1f;
			return transform.position + transform.right * (nx * orthographicSize * aspect) + transform.up * (ny * orthographicSize) + transform.forward * p.z;
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 d = p - transform.position;
			return new Vector3((Vector3.Dot(d, transform.right) / (orthographicSize * aspect) + 1f) * 0.5f * pixelWidth + rect.x * Screen.width,
				(Vector3.Dot(d, transform.up) / orthographicSize + 1f) * 0.5f * pixelHeight + rect.y * Screen.height, Vector3.Dot(d, transform.forward));
		}
		internal bool Sees(Bounds b)
		{
			Vector3 d = b.center - transform.position;
			return Mathf.Abs(Vector3.Dot(d, transform.right)) <= orthographicSize * aspect + b.extents.x
				&& Mathf.Abs(Vector3.Dot(d, transform.up)) <= orthographicSize + b.extents.y;
		}
		public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), transform.forward); }
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public class AnimationClip : Object
	{
		public float length = 1f;
		public WrapMode wrapMode;
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public bool enabled;
		public float time, speed = 1f;
		public int layer;
		public WrapMode wrapMode;
		public float length { get { return clip != null ? clip.length : 1f; } }
		public static implicit operator bool(AnimationState s) { return s != null; }
	}

	/// <summary>Legacy animation: named states that play, cross-fade and stop; time runs with the game.</summary>
	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public WrapMode wrapMode;
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		[NonSerialized] float lastUpdate = -1f;

		public AnimationState this[string name] { get { Tick(); AnimationState s; return states.TryGetValue(name, out s) ? s : null; } }
		public IEnumerator GetEnumerator() { return states.Values.ToList().GetEnumerator(); }

		public void AddClip(AnimationClip c, string name)
		{
			states[name] = new AnimationState { name = name, clip = c, wrapMode = c != null && c.wrapMode != WrapMode.Default ? c.wrapMode : wrapMode };
			if (clip == null) clip = c;
		}

		void Tick()
		{
			float dt = lastUpdate < 0 ? 0 : Time.time - lastUpdate;
			lastUpdate = Time.time;
			foreach (AnimationState s in states.Values.Where(s => s.enabled))
			{
				s.time += dt * s.speed;
				WrapMode m = s.wrapMode == WrapMode.Default ? wrapMode : s.wrapMode;
				if ((m == WrapMode.Once || m == WrapMode.Default) && s.time >= s.length) { s.enabled = false; s.time = 0; }
			}
		}

		public bool isPlaying { get { Tick(); return states.Values.Any(s => s.enabled); } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }

		public bool Play() { return clip != null && Play(states.Values.FirstOrDefault(s => s.clip == clip)?.name ?? clip.name); }
		public bool Play(PlayMode mode) { return Play(); }
		public bool Play(string name, PlayMode mode = PlayMode.StopSameLayer)
		{
			Tick();
			AnimationState s;
			if (!states.TryGetValue(name, out s)) { Debug.Log("The animation state " + name + " could not be played because it couldn't be found!"); return false; }
			foreach (AnimationState o in states.Values) if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer)) o.enabled = false;
			s.enabled = true; s.time = 0f;
			return true;
		}
		/// <summary>
		/// No blend happens: the state starts at once from time 0, as with Play, and fadeLength is
		/// ignored.
		/// </summary>
		public void CrossFade(string name, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer) { Play(name, mode); }
		public void Stop() { foreach (AnimationState s in states.Values) { s.enabled = false; s.time = 0; } }
		public void Stop(string name) { AnimationState s; if (states.TryGetValue(name, out s)) { s.enabled = false; s.time = 0; } }
	}

	/// <summary>Legacy particle emitter settings; `emit` switches emission on and off.</summary>
	public class ParticleEmitter : Component
	{
		public bool enabled = true;
		public bool emit = true;
		public float minSize = 0.1f, maxSize = 0.1f, minEnergy = 3f, maxEnergy = 3f, minEmission = 50f, maxEmission = 50f;
		public Vector3 worldVelocity, localVelocity, rndVelocity;
		/// <summary>
		/// Both Emit overloads do nothing here, while Unity's emitter spawns particles.
		/// </summary>
		public void Emit() { }
		public void Emit(int count) { }
	}
	public class ParticleAnimator : Component
	{
		public Color[] colorAnimation = new Color[5];
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		public Material material = new Material();
		public Color color = Color.white;
	}

}
