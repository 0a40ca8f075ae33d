// Stand-in for Unity's engine API (not the real engine): renderers, materials, textures, audio, particles, animation, navigation, drawing no-ops.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] mats = new Material[0];
		public Material[] materials { get => (Material[])mats.Clone(); set => mats = value == null ? new Material[0] : (Material[])value.Clone(); }
		public Material sharedMaterial
		{
			get => mats.Length > 0 ? mats[0] : null;
			set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; }
		}
		/// <summary>
		/// Unlike Unity, reading material here gives the shared material itself, not a per-renderer
		/// copy, so a change shows on every renderer sharing it.
		/// </summary>
		public Material material { get => sharedMaterial; set => sharedMaterial = value; }
	}
	public class MeshRenderer : Renderer { }

	public class Shader : Object
	{
		/// <summary>
		/// Always returns a new shader by that name; Unity returns null for a shader it cannot
		/// find.
		/// </summary>
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Material : Object
	{
		[NonSerialized] readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public Material(Shader shader) { name = shader?.name; }
		public Color color { get => Get("_Color", Color.white); set => props["_Color"] = value; }
		T Get<T>(string n, T def) => props.TryGetValue(n, out var v) && v is T t ? t : def;
		/// <summary>
		/// True only for properties set on this material; in Unity the answer comes from the
		/// shader's declared properties.
		/// </summary>
		public bool HasProperty(string n) => props.ContainsKey(n);
		public void SetFloat(string n, float v) => props[n] = v;
		public float GetFloat(string n) => Get(n, 0f);
		public void SetTexture(string n, Texture t) => props[n] = t;
		public Texture GetTexture(string n) => Get<Texture>(n, null);
		public void CopyPropertiesFromMaterial(Material m) { foreach (var kv in m.props) props[kv.Key] = kv.Value; }
	}

	public enum RenderTextureFormat { Default = 7 }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		Color[] px;
		internal Texture2D() : this(4, 4) { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; px = new Color[width * height]; Array.Fill(px, Color.white); }
		public Color GetPixel(int x, int y) => px[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
		/// <summary>
		/// Takes the floored pixel without blending; Unity blends the four nearest pixels.
		/// </summary>
		public Color GetPixelBilinear(float u, float v) => GetPixel((int)Math.Floor(u * width), (int)Math.Floor(v * height));
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) px[y * width + x] = c; }
		public void Apply() { }
		/// <summary>
		/// Copies nothing, while Unity reads the active render target into the texture.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY) { }
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { this.width = width; this.height = height; }
		public bool Create() => true;
		public void Release() { }
	}

	public class AudioClip : Object { }

	public enum AudioRolloffMode { Logarithmic = 0, Linear = 1 }

	// Keeps play state; a clip "plays" for 1 s (every clip is a placeholder).
	public class AudioSource : Behaviour, ITick, IAwake
	{
		public AudioClip clip;
		public bool loop, playOnAwake = true;
		public float volume = 1, minDistance = 1, maxDistance = 500;
		public AudioRolloffMode rolloffMode;
		[NonSerialized] bool playing, paused;
		[NonSerialized] float delay, time;
		public bool isPlaying => playing && !paused;
		public void Play() { playing = true; paused = false; time = 0; delay = 0; }
		public void PlayDelayed(float delay) { Play(); this.delay = delay; }
		/// <summary>
		/// Has no effect here, whereas Unity plays the clip once over whatever is playing.
		/// </summary>
		public void PlayOneShot(AudioClip c, float volumeScale) { }
		public void Stop() { playing = paused = false; time = 0; }
		public void Pause() { if (playing) paused = true; }
		public void UnPause() => paused = false;
		void IAwake.Awake() { if (playOnAwake && clip != null && enabled) Play(); }
		void ITick.Tick(float dt)
		{
			if (!playing || paused || !enabled) return;
			if (delay > 0) { delay -= dt; return; }
			time += dt;
			float len = clip == null ? 0 : 1;
			if (time >= len) { if (loop && len > 0) time %= len; else Stop(); }
		}
	}

	// Nothing is drawn; play state is kept so that a run can read it.
	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	// Keeps the clip last played.
	public class Animation : Behaviour
	{
		string current;
		/// <summary>
		/// Always returns true and the clip never ends; Unity returns false when it cannot play the
		/// clip.
		/// </summary>
		public bool Play(string animation) { current = animation; return true; }
		public bool IsPlaying(string animation) => current == animation;
	}

	// Keeps its parameters and the state last played (CurrentState).
	public class Animator : Behaviour
	{
		[NonSerialized] readonly Dictionary<string, object> p = new Dictionary<string, object>();
		public float speed = 1;
		public string CurrentState { get; private set; }
		T Get<T>(string n) => p.TryGetValue(n, out var v) && v is T t ? t : default;
		public void SetFloat(string name, float value) => p[name] = value;
		public float GetFloat(string name) => Get<float>(name);
		public void SetBool(string name, bool value) => p[name] = value;
		public void SetInteger(string name, int value) => p[name] = value;
		public void SetTrigger(string name) => p[name] = true;
		public void Play(string stateName, int layer, float normalizedTime) => CurrentState = stateName;
	}

	// Walks its transform straight toward the destination at speed each frame, facing where it goes; Stop ends the walk.
	public class NavMeshAgent : Behaviour, ITick
	{
		public float speed = 3.5f;
		[NonSerialized] Vector3 dest;
		[NonSerialized] bool hasDest, stopped;
		public bool SetDestination(Vector3 target) { dest = target; hasDest = true; return true; }
		// As in the engine, a stopped agent keeps its path and moves again only after Resume.
		public void Stop() => stopped = true;
		public void Resume() => stopped = false;
		void ITick.Tick(float dt)
		{
			Vector3 pos = transform.position, to = dest - pos;
			if (!enabled || !hasDest || stopped || to.magnitude <= 1e-3f) return;
			transform.position = Vector3.MoveTowards(pos, dest, speed * dt);
			if (to.x * to.x + to.z * to.z > 1e-8f) transform.rotation = Quaternion.LookRotation(new Vector3(to.x, 0, to.z));
		}
	}

	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	// Linear interpolation between keys.
	[Serializable]
	public class AnimationCurve
	{
		Keyframe[] k;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }
		public Keyframe[] keys { get => (Keyframe[])k.Clone(); set { k = (Keyframe[])value.Clone(); Array.Sort(k, (a, b) => a.time.CompareTo(b.time)); } }
		public float Evaluate(float time)
		{
			if (k.Length == 0) return 0;
			if (time <= k[0].time) return k[0].value;
			int i = 1; while (i < k.Length && k[i].time < time) i++;
			if (i == k.Length) return k[i - 1].value;
			float span = k[i].time - k[i - 1].time;
			return span <= 0 ? k[i].value : Mathf.Lerp(k[i - 1].value, k[i].value, (time - k[i - 1].time) / span);
		}
	}

	public static class Gizmos { public static void DrawSphere(Vector3 center, float radius) { } }

	public static class GL
	{
		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void LoadPixelMatrix(float left, float right, float bottom, float top) { }
	}

	public static class Graphics
	{
		/// <summary>
		/// Leaves dest unchanged; Unity copies source into dest.
		/// </summary>
		public static void Blit(Texture source, RenderTexture dest) { }
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
		public static void DrawTexture(Rect screenRect, Texture texture, Material mat) { }
	}
}
