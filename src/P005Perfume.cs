using UnityEngine;

/// <summary>
/// A perfume bottle: counts the time it sprays while enabled and reports once when sprayTime is reached.
/// </summary>
public class P005Perfume : MonoBehaviour
{
	public delegate void PerfumeEvent(P005Perfume perfume);
	public event PerfumeEvent OnPerfumeFinish;

	public float sprayTime = 2f;

	private bool mEnable = false;
	private bool mFinished = false;
	private float mSprayed = 0f;

	public void SetPerfumeEnable(bool enable)
	{
		mEnable = enable;
	}

	void Update()
	{
		if (!mEnable || mFinished)
		{
			return;
		}
		mSprayed += Time.deltaTime;
		if (mSprayed >= sprayTime)
		{
			mFinished = true;
			if (OnPerfumeFinish != null)
			{
				OnPerfumeFinish(this);
			}
		}
	}
}
