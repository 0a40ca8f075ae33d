using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Timers bound to a GameObject: a hidden runner component is added to it, so its callbacks die with it.
/// </summary>
public static class Schedule
{
	public delegate void ScheduleCallback(float dt);

	class Entry
	{
		public ScheduleCallback callback;
		public float delay;
		public float elapsed;
		public bool once;
		public bool dead;
	}

	class Runner : MonoBehaviour
	{
		public List<Entry> entries = new List<Entry>();

		void Update()
		{
			float dt = Time.deltaTime;
			foreach (Entry e in entries.ToArray())
			{
				if (e.dead)
				{
					continue;
				}
				if (e.once)
				{
					e.elapsed += dt;
					if (e.elapsed < e.delay)
					{
						continue;
					}
					e.dead = true;
					entries.Remove(e);
				}
				e.callback(dt);
			}
		}
	}

	static void Add(GameObject target, ScheduleCallback callback, float delay, bool once)
	{
		if (!target || callback == null)
		{
			return;
		}
		Runner runner = target.GetComponent<Runner>();
		if (!runner)
		{
			runner = target.AddComponent<Runner>();
		}
		runner.entries.Add(new Entry { callback = callback, delay = delay, once = once });
	}

	// callback(dt) every frame until stopAllSchedule or the object is destroyed.
	public static void schedule(GameObject target, ScheduleCallback callback)
	{
		Add(target, callback, 0f, false);
	}

	// callback(dt) once, in the first frame at least delay seconds later.
	public static void scheduleOnce(GameObject target, ScheduleCallback callback, float delay)
	{
		Add(target, callback, delay, true);
	}

	public static void stopAllSchedule(GameObject target)
	{
		Runner runner = target ? target.GetComponent<Runner>() : null;
		if (runner)
		{
			foreach (Entry e in runner.entries)
			{
				e.dead = true;
			}
			runner.entries.Clear();
		}
	}
}
