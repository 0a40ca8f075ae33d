// Stand-in for the maker's framework (not the real one): 2D sound effects on AudioSources of a kept "[WJSound2D]" object.
using System.Collections.Generic;
using UnityEngine;

public static class WJSound2D
{
	public class PlayingEffectInfo
	{
		public int id;
		public AudioSource source;
		public bool paused;
	}

	public static List<string> Played = new List<string>();
	static readonly Dictionary<int, PlayingEffectInfo> effects = new Dictionary<int, PlayingEffectInfo>();
	static GameObject holder;
	static AudioSource oneShot;
	static int nextId;

	internal static void HostReset() { Played.Clear(); effects.Clear(); }

	static GameObject Holder()
	{
		if (holder == null)
		{
			holder = new GameObject("[WJSound2D]");
			Object.DontDestroyOnLoad(holder);
			oneShot = holder.AddComponent<AudioSource>();
			effects.Clear();
		}
		return holder;
	}

	// Drops finished or destroyed effects (their AudioSource goes too). A delayed source already counts as playing.
	static void Purge()
	{
		foreach (PlayingEffectInfo e in new List<PlayingEffectInfo>(effects.Values))
		{
			if (e.source != null && (e.paused || e.source.isPlaying)) continue;
			effects.Remove(e.id);
			if (e.source != null) Object.Destroy(e.source);
		}
	}

	public static int PlayEffect(string path, bool loop, float volume, float delay)
	{
		Played.Add(path);
		GameObject go = Holder();
		Purge();
		AudioSource s = go.AddComponent<AudioSource>();
		s.clip = Resources.Load<AudioClip>(path);
		s.loop = loop;
		s.volume = volume;
		if (delay > 0f) s.PlayDelayed(delay); else s.Play();
		PlayingEffectInfo info = new PlayingEffectInfo { id = ++nextId, source = s };
		effects[info.id] = info;
		return info.id;
	}

	public static void PlayEffectOneShot(string path, float volume)
	{
		Played.Add(path);
		Holder();
		oneShot.PlayOneShot(Resources.Load<AudioClip>(path), volume);
	}

	public static PlayingEffectInfo FindEffect(int soundId)
	{
		PlayingEffectInfo e;
		return effects.TryGetValue(soundId, out e) && e.source != null ? e : null;
	}

	public static bool IsPlaying(int soundId)
	{
		PlayingEffectInfo e = FindEffect(soundId);
		return e != null && e.source.isPlaying;
	}

	public static void StopEffect(int soundId)
	{
		PlayingEffectInfo e = FindEffect(soundId);
		if (e == null) return;
		e.source.Stop();
		e.paused = false;
	}

	public static void PauseEffect(int soundId)
	{
		PlayingEffectInfo e = FindEffect(soundId);
		if (e == null || !e.source.isPlaying) return;
		e.source.Pause();
		e.paused = true;
	}

	public static void ResumeEffect(int soundId)
	{
		PlayingEffectInfo e = FindEffect(soundId);
		if (e == null || !e.paused) return;
		e.source.UnPause();
		e.paused = false;
	}
}
