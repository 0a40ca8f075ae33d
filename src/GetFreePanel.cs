/// <summary>
/// Reward-video unlock of whole scenes ("P003", "P005").
/// </summary>
public static class GetFreePanel
{
	public static bool IsUnlock(string key)
	{
		return WJUtils.IsGetFreeUnlocked(key);
	}
}
