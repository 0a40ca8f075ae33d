/// <summary>
/// Slide state of a scroll panel (ScrollBase.state; CustomSubScroll.ChangeState maps 0..4 in this order).
/// </summary>
public enum ScrollState
{
	Default,
	Showed,
	Hided,
	Showing,
	Hiding
}
