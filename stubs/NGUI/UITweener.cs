// Stand-in for NGUI 2.x's UITweener: plays once over frames in real time, then tells eventReceiver.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;

	bool mStarted = false;
	float mStartTime = 0f;
	float mLastTime = 0f;
	float mFactor = 0f;
	float mDirection = 1f;

	float amountPerDelta { get { return duration > 0f ? 1f / duration : 1000f; } }

	void OnEnable()
	{
		mLastTime = Time.realtimeSinceStartup;
	}

	void Update()
	{
		// Real time, so tweens still play while the game is paused with timeScale 0.
		float time = Time.realtimeSinceStartup;
		if (!mStarted)
		{
			mStarted = true;
			mStartTime = time;
		}

		mFactor += amountPerDelta * mDirection * (time - Mathf.Max(mLastTime, mStartTime));
		mLastTime = time;

		if (mFactor > 1f || mFactor < 0f || duration == 0f)
		{
			mFactor = Mathf.Clamp01(mFactor);
			OnUpdate(mFactor, true);
			enabled = false;
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			{
				eventReceiver.SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver);
			}
		}
		else
		{
			OnUpdate(mFactor, false);
		}
	}

	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
	}

	public void Reset()
	{
		mStarted = false;
		mFactor = mDirection < 0f ? 1f : 0f;
		OnUpdate(mFactor, false);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);
}
