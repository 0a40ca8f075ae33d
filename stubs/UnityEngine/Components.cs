// Stand-in for Unity's engine API (not the real engine): renderers, materials, textures, audio, particles, animation, navigation, drawing no-ops.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		bool m_Enabled = true;
		Material[] mats = new Material[0];
		public bool enabled { get => m_Enabled; set => m_Enabled = value; }
		public Material[] sharedMaterials { get => (Material[])mats.Clone(); set => mats = value == null ? new Material[0] : (Material[])value.Clone(); }
		public Material[] materials { get => sharedMaterials; set => sharedMaterials = value; }
		public Material sharedMaterial
		{
			get => mats.Length > 0 ? mats[0] : null;
			set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; }
		}
		public Material material { get => sharedMaterial; set => sharedMaterial = value; }
	}
	public class MeshRenderer : Renderer { }

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> all = new Dictionary<string, Shader>();
		public static Shader Find(string name) { if (!all.TryGetValue(name, out var s)) all[name] = s = new Shader { name = name }; return s; }
	}

	public class Material : Object
	{
		[NonSerialized] readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public Shader shader;
		public Material(Shader shader) { this.shader = shader; name = shader?.name; }
		public Material(Material source) { shader = source.shader; name = source.name; foreach (var kv in source.props) props[kv.Key] = kv.Value; }
		internal Material() { }
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		T Get<T>(string n, T def) => props.TryGetValue(n, out var v) && v is T t ? t : def;
		public bool HasProperty(string n) => props.ContainsKey(n) || n == "_Color" || n == "_MainTex";
		public void SetFloat(string n, float v) => props[n] = v;
		public float GetFloat(string n) => Get(n, 0f);
		public void SetColor(string n, Color v) => props[n] = v;
		public Color GetColor(string n) => Get(n, n == "_Color" ? Color.white : Color.clear);
		public void SetTexture(string n, Texture t) => props[n] = t;
		public Texture GetTexture(string n) => Get<Texture>(n, null);
		public void CopyPropertiesFromMaterial(Material m) { foreach (var kv in m.props) props[kv.Key] = kv.Value; }
	}

	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, Default = 7 }

	public class Texture : Object
	{
		public virtual int width { get; set; } = 4;
		public virtual int height { get; set; } = 4;
	}

	public class Texture2D : Texture
	{
		Color[] px;
		internal Texture2D() : this(4, 4) { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; px = new Color[width * height]; Array.Fill(px, Color.white); }
		public Color GetPixel(int x, int y) => px[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
		public Color GetPixelBilinear(float u, float v) => GetPixel((int)Math.Floor(u * width), (int)Math.Floor(v * height));
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) px[y * width + x] = c; }
		public Color[] GetPixels() => (Color[])px.Clone();
		public void SetPixels(Color[] c) { if (c.Length == px.Length) px = (Color[])c.Clone(); }
		public void Apply() { }
		public void ReadPixels(Rect source, int destX, int destY) { }
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }
		public int depth;
		public RenderTextureFormat format;
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { this.width = width; this.height = height; this.depth = depth; this.format = format; }
		public bool Create() => true;
		public void Release() { }
	}

	public class AudioClip : Object
	{
		public float length { get; set; } = 1f;
		public AudioClip() { }
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }

	// Keeps play state; a clip "plays" for its length (placeholder clips: 1 s).
	public class AudioSource : Behaviour, ITick, IAwake
	{
		public AudioClip clip;
		public bool loop, mute, playOnAwake = true;
		public float volume = 1, pitch = 1, minDistance = 1, maxDistance = 500;
		public AudioRolloffMode rolloffMode;
		[NonSerialized] bool playing, paused;
		[NonSerialized] float delay;
		public float time { get; set; }
		public bool isPlaying => playing && !paused;
		public void Play() { playing = true; paused = false; time = 0; delay = 0; }
		public void PlayDelayed(float delay) { Play(); this.delay = delay; }
		public void PlayOneShot(AudioClip c) { }
		public void PlayOneShot(AudioClip c, float volumeScale) { }
		public void Stop() { playing = paused = false; time = 0; }
		public void Pause() { if (playing) paused = true; }
		public void UnPause() => paused = false;
		void IAwake.Awake() { if (playOnAwake && clip != null && enabled) Play(); }
		void ITick.Tick(float dt)
		{
			if (!playing || paused || !enabled) return;
			if (delay > 0) { delay -= dt; return; }
			time += dt * Math.Abs(pitch);
			float len = clip == null ? 0 : clip.length;
			if (time >= len) { if (loop && len > 0) time %= len; else Stop(); }
		}
	}

	public class ParticleSystem : Component, ITick, IAwake
	{
		public bool loop = true, playOnAwake = true;
		public float duration = 5;
		[NonSerialized] bool playing;
		public float time { get; set; }
		public bool isPlaying => playing;
		public void Play() => Play(true);
		public void Play(bool withChildren) { foreach (var p in All(withChildren)) { p.time = 0; p.playing = true; } }
		public void Stop() => Stop(true);
		public void Stop(bool withChildren) { foreach (var p in All(withChildren)) p.playing = false; }
		public void Clear() { }
		IEnumerable<ParticleSystem> All(bool children) => children ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
		void IAwake.Awake() { if (playOnAwake) Play(false); }
		void ITick.Tick(float dt) { if (playing && (time += dt) >= duration && !loop) playing = false; }
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationClip : Object
	{
		public float length = 1;
		public WrapMode wrapMode;
	}

	// Play(name) records the current clip; it plays for the clip's length (1 s when unknown) unless it loops.
	public class Animation : Behaviour, ITick, IAwake
	{
		public AnimationClip clip;
		public List<AnimationClip> clips = new List<AnimationClip>();
		public bool playAutomatically = true;
		[NonSerialized] AnimationClip current;
		[NonSerialized] float t;
		public string PlayingName => current?.name;
		public bool Play() => clip != null && Play(clip.name);
		public bool Play(string animation)
		{
			current = clips.Find(c => c != null && c.name == animation) ?? (clip != null && clip.name == animation ? clip : new AnimationClip { name = animation });
			t = 0; return true;
		}
		public bool IsPlaying(string name) => current != null && current.name == name;
		public bool isPlaying => current != null;
		public void Stop() => current = null;
		void IAwake.Awake() { if (playAutomatically && clip != null) Play(); }
		void ITick.Tick(float dt)
		{
			if (current != null && enabled && (t += dt) >= current.length && current.wrapMode != WrapMode.Loop && current.wrapMode != WrapMode.PingPong && current.wrapMode != WrapMode.ClampForever) current = null;
		}
	}

	// Keeps its parameters and the state last played (CurrentState).
	public class Animator : Behaviour
	{
		[NonSerialized] readonly Dictionary<string, object> p = new Dictionary<string, object>();
		public float speed = 1;
		public string CurrentState { get; private set; }
		public float CurrentStateTime { get; private set; }
		T Get<T>(string n) => p.TryGetValue(n, out var v) && v is T t ? t : default;
		public void SetFloat(string name, float value) => p[name] = value;
		public float GetFloat(string name) => Get<float>(name);
		public void SetBool(string name, bool value) => p[name] = value;
		public bool GetBool(string name) => Get<bool>(name);
		public void SetInteger(string name, int value) => p[name] = value;
		public int GetInteger(string name) => Get<int>(name);
		public void SetTrigger(string name) => p[name] = true;
		public void ResetTrigger(string name) => p.Remove(name);
		public void Play(string stateName) => Play(stateName, -1, 0);
		public void Play(string stateName, int layer, float normalizedTime = 0) { CurrentState = stateName; CurrentStateTime = normalizedTime; }
	}

	// Walks its transform straight toward the destination at speed each frame.
	public class NavMeshAgent : Behaviour, ITick
	{
		public float speed = 3.5f, stoppingDistance;
		public bool updateRotation = true;
		[NonSerialized] Vector3 dest;
		[NonSerialized] bool hasDest, stopped;
		public Vector3 velocity { get; set; }
		public Vector3 destination { get => dest; set => SetDestination(value); }
		public bool hasPath => hasDest;
		public bool isStopped { get => stopped; set { stopped = value; if (value) velocity = Vector3.zero; } }
		public float remainingDistance => hasDest ? Vector3.Distance(transform.position, dest) : 0;
		public bool SetDestination(Vector3 target) { dest = target; hasDest = true; stopped = false; return true; }
		public void Stop() => isStopped = true;
		public void Resume() => stopped = false;
		public void ResetPath() { hasDest = false; velocity = Vector3.zero; }
		void ITick.Tick(float dt)
		{
			Vector3 pos = transform.position, to = dest - pos;
			velocity = Vector3.zero;
			if (!enabled || !hasDest || stopped || to.magnitude <= Math.Max(stoppingDistance, 1e-3f)) return;
			Vector3 next = Vector3.MoveTowards(pos, dest, speed * dt);
			if (Vector3.Distance(next, dest) < stoppingDistance) next = dest - to.normalized * stoppingDistance;
			if (dt > 0) velocity = (next - pos) / dt;
			transform.position = next;
			if (updateRotation && to.x * to.x + to.z * to.z > 1e-8f) transform.rotation = Quaternion.LookRotation(new Vector3(to.x, 0, to.z));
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
		public static void Blit(Texture source, RenderTexture dest) { }
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
		public static void DrawTexture(Rect screenRect, Texture texture, Material mat) { }
	}
}
