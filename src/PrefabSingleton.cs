using UnityEngine;

/// <summary>
/// MonoBehaviour singleton: the live instance in the scene, or one made on a kept GameObject named after T.
/// </summary>
public class PrefabSingleton<T> : MonoBehaviour where T : PrefabSingleton<T>
{
	static T mInstance;

	public static T Instance
	{
		get
		{
			if (!mInstance)
			{
				mInstance = FindObjectOfType<T>();
				if (!mInstance)
				{
					GameObject go = new GameObject(typeof(T).Name);
					DontDestroyOnLoad(go);
					mInstance = go.AddComponent<T>();
				}
			}
			return mInstance;
		}
	}

	void Awake()
	{
		if (!mInstance)
		{
			mInstance = (T)this;
		}
	}
}
