// Stand-in for the UniRate rating prompt. There is no store page: the prompt is logged and answered
// as the player's choice to rate (OnUserAttemptToRate).
using System;
using UnityEngine;

public class UniRate : MonoBehaviour
{
	public enum Error { NoAppStoreIdFound, NotConnected, NetworkError }

	public delegate void OnUserAttemptToRateDelegate();

	static UniRate instance;

	public int usesUntilPrompt = 10;
	public int daysUntilPrompt = 3;
	public event OnUserAttemptToRateDelegate OnUserAttemptToRate;

	public static UniRate Instance
	{
		get
		{
			if (!instance)
			{
				var go = new GameObject("UniRateManager");
				instance = go.AddComponent<UniRate>();
				DontDestroyOnLoad(go);
			}
			return instance;
		}
	}

	public void PromptIfNetworkAvailable()
	{
		Debug.Log("UniRate: rate prompt shown; the player chose to rate");
		if (OnUserAttemptToRate != null) OnUserAttemptToRate();
	}
}
