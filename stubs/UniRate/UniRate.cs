// Stand-in for the UniRate rating prompt. There is no store page: the prompt is the device's dialog,
// drawn as OnGUI buttons the player answers with the start's `click`; "Rate" reaches
// OnUserAttemptToRate, the others close it.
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

	bool prompting;

	public void PromptIfNetworkAvailable()
	{
		Debug.Log("UniRate: rate prompt shown");
		prompting = true;
	}

	void OnGUI()
	{
		if (!prompting) return;
		if (GUI.Button(new Rect(), "Rate"))
		{
			prompting = false;
			if (OnUserAttemptToRate != null) OnUserAttemptToRate();
		}
		else if (GUI.Button(new Rect(), "Remind me later") | GUI.Button(new Rect(), "No, thanks")) prompting = false;
	}
}
