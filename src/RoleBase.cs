using UnityEngine;

/// <summary>
/// Base of the date roles: eats food (eatEvent once done) and speaks conversation lines
/// (aniEvent(line) once a line ends). canEat is the scene's gate for food.
/// </summary>
public abstract class RoleBase : MonoBehaviour
{
	public ED_Void eatEvent;
	public ED_Void_I aniEvent;
	public bool canEat = true;
	public float lineTime = 3f;
	public Animation anim;

	protected bool eating;
	protected bool talking;

	public bool IsBusy { get { return eating || talking; } }

	// Sound key prefix of its lines.
	protected abstract string Voice { get; }

	void Awake()
	{
		if (!anim)
			anim = GetComponentInChildren<Animation>();
	}

	protected void Play(string clip)
	{
		if (anim)
			anim.Play(clip);
	}

	// Something the other role may react to (used by Prince).
	protected virtual void OnAct()
	{
	}

	public void Communicate(int line)
	{
		talking = true;
		Play("Talk" + line);
		Common.PlaySoundEffect(Voice + line);
		OnAct();
		Schedule.scheduleOnce(gameObject, (float dt) => {
			talking = false;
			Play("Idle");
			if (aniEvent != null)
				aniEvent(line);
		}, lineTime);
	}

	// Called by Food: eats for time seconds, then hands over to eatEvent (set by the food).
	public void Eat(float time)
	{
		eating = true;
		Play("Eat");
		Common.PlaySoundEffect("P008:eat");
		OnAct();
		Schedule.scheduleOnce(gameObject, (float dt) => {
			eating = false;
			Play("Idle");
			ED_Void done = eatEvent;
			eatEvent = null;
			if (done != null)
				done();
		}, time);
	}
}
