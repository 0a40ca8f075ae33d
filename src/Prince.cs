/// <summary>
/// Date-scene prince; interactState tells the princess each time he eats or speaks.
/// </summary>
public class Prince : RoleBase
{
	public ED_Void interactState;

	protected override string Voice { get { return "P008:prince_"; } }

	protected override void OnAct()
	{
		if (interactState != null)
			interactState();
	}
}
