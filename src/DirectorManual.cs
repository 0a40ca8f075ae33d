using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Manual-dance director: plays moves on the role's Animator (state "Dance&lt;index&gt;", then "Idle"),
/// dances the bar's order after an intro ("autoDance" ... "DanceEnd"), records the effects tapped
/// meanwhile and saves the dance as XML.
/// </summary>
public class DirectorManual : MonoBehaviour
{
	public Animator animator;
	public AnimationCamera followCamera;
	public NullPop savePop;
	public float[] durations = new float[0];
	public float defaultDuration = 3f;
	public float introTime = 1.5f;

	protected List<int> order = new List<int>();
	protected List<SavedType.InnerType> effects = new List<SavedType.InnerType>();
	protected int videoIndex = -1;
	protected bool paused;
	protected bool replay;
	int step;
	int current = -1;
	int nextEffect;
	float intro = -1f;
	float moveLeft;
	float elapsed;
	bool playing;

	public static string SavePath(int index)
	{
		return Application.persistentDataPath + "/Dance" + index + ".xml";
	}

	protected void Awake()
	{
		if (!followCamera)
		{
			followCamera = FindObjectOfType<AnimationCamera>();
		}
	}

	protected void Update()
	{
		if (paused)
		{
			return;
		}
		float dt = Time.deltaTime;
		if (intro > 0f && (intro -= dt) <= 0f)
		{
			GameUtils.Instance.invokEvent("autoDance");
		}
		if (playing)
		{
			elapsed += dt;
			while (replay && nextEffect < effects.Count && effects[nextEffect].time <= elapsed)
			{
				Effect(effects[nextEffect++].location);
			}
		}
		if (moveLeft > 0f && (moveLeft -= dt) <= 0f)
		{
			if (playing)
			{
				Next();
			}
			else
			{
				Play("Idle");
			}
		}
	}

	public float getAnimationDuration(int index)
	{
		return index >= 0 && index < durations.Length && durations[index] > 0f ? durations[index] : defaultDuration;
	}

	/// <summary>
	/// Plays move index for its duration; without reset a move already playing goes on.
	/// </summary>
	public void dance(int index, bool reset)
	{
		if (!reset && index == current && moveLeft > 0f)
		{
			return;
		}
		current = index;
		moveLeft = getAnimationDuration(index);
		Play("Dance" + index);
	}

	protected void Play(string state)
	{
		if (!animator)
		{
			RoleChange rc = GetComponent<RoleChange>();
			if (!rc)
			{
				rc = FindObjectOfType<RoleChange>();
			}
			animator = (rc && rc.role ? rc.role : gameObject).GetComponentInChildren<Animator>();
		}
		if (animator)
		{
			animator.Play(state, 0, 0f);
		}
	}

	/// <summary>
	/// Raises "autoDance" after introTime; the scene answers with autoDance().
	/// </summary>
	public virtual void startDance(List<int> order, int videoIndex)
	{
		this.order = order ?? new List<int>();
		this.videoIndex = videoIndex;
		effects.Clear();
		playing = false;
		intro = introTime;
	}

	public void autoDance()
	{
		intro = -1f;
		playing = true;
		elapsed = 0f;
		step = -1;
		nextEffect = 0;
		Next();
	}

	void Next()
	{
		if (++step < order.Count)
		{
			dance(order[step], true);
			return;
		}
		playing = false;
		moveLeft = 0f;
		current = -1;
		Play("Idle");
		Finish();
	}

	/// <summary>
	/// End of the dance: fireworks and slide-outs (scene), Next button, save popup.
	/// </summary>
	protected virtual void Finish()
	{
		GameUtils.Instance.invokEvent("DanceEnd");
		GameUtils.Instance.invokEvent("showNextButton");
		if (savePop)
		{
			savePop.Show();
		}
	}

	public void PlayCameraAni(string name)
	{
		Animation ani = (followCamera ? followCamera.gameObject : gameObject).GetComponentInChildren<Animation>();
		if (ani)
		{
			ani.Play(name);
		}
	}

	/// <summary>
	/// Toggles the effect named key among the role's children (recorded with its time while dancing).
	/// </summary>
	public void playParticle(string key)
	{
		if (playing)
		{
			effects.Add(new SavedType.InnerType(elapsed, key));
		}
		Effect(key);
	}

	protected void Effect(string key)
	{
		GameObject go = WJUtils.FindGameObjectByNameInAllChildren(gameObject, key);
		if (go)
		{
			go.SetActive(!go.activeSelf);
			PlayAll(go);
		}
	}

	static void PlayAll(GameObject go)
	{
		foreach (ParticleSystem p in go.GetComponentsInChildren<ParticleSystem>())
		{
			p.Play();
		}
	}

	public void DoFirework()
	{
		GameObject go = GameObject.Find("FireWork");
		if (go)
		{
			go.SetActive(true);
			PlayAll(go);
		}
	}

	/// <summary>
	/// Saves order and effects under videoIndex, or the first free index when it is negative.
	/// </summary>
	public void saveData()
	{
		RoleXML xml = GetComponent<RoleXML>();
		if (!xml)
		{
			xml = gameObject.AddComponent<RoleXML>();
		}
		xml.savedType.Clear();
		xml.savedType.orderList.AddRange(order);
		xml.savedType.typeList.AddRange(effects);
		int index = videoIndex;
		if (index < 0)
		{
			index = 0;
			while (File.Exists(SavePath(index)))
			{
				index++;
			}
		}
		xml.SaveXML(SavePath(index));
	}
}
