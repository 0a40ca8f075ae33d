/// <summary>
/// Plain lazy singleton: the first read of Instance creates the one T.
/// </summary>
public class Singleton<T> where T : class
{
	static T mInstance;

	public static T Instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = (T)System.Activator.CreateInstance(typeof(T), true);
			}
			return mInstance;
		}
	}
}
