/// <summary>
/// An item whose icon can be switched between its plain and pressed ("_a") sprite.
/// </summary>
public interface ILoadIcon
{
	void Load(string fix, bool press);
}
