/*
 * Hooks into UniRate at start: once the user tries to rate, a flag is saved and the next prompt
 * moves out to 300 uses and 365 days. RateApp prompts only when a network is available.
 */
using UnityEngine;

public class RaterCaller : MonoBehaviour {
	
	void Start () {
		UniRate.Instance.OnUserAttemptToRate += OnUserAttemptToRateDelegate;
	}
	
	void OnUserDeclinedToRate() {
	}
	void OnUserWantReminderToRate() {
	}
	void OnUniRateFaild(UniRate.Error error) {
	}
	void OnUserAttemptToRateDelegate() {
		
		PlayerPrefs.SetInt("USER_HASE_RATED",1);
		
		UniRate.Instance.usesUntilPrompt = 300;
		UniRate.Instance.daysUntilPrompt = 365;
	}
	
	public void RateApp(){
		UniRate.Instance.PromptIfNetworkAvailable();
	}
}
