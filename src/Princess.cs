/// <summary>
/// Date-scene princess; GetAnimatorState reacts to the prince: when idle she turns to watch him.
/// </summary>
public class Princess : RoleBase
{
	protected override string Voice { get { return "P008:princess_"; } }

	public void GetAnimatorState()
	{
		if (!IsBusy)
			Play("Watch");
	}
}
