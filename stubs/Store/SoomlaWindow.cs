// Stand-in for the billing window the menu finds by the name "SoomlaWindow". There is no store:
// it answers unpaid, so nothing it does sets PP_AD_FREE or any purchase.
using UnityEngine;

public class SoomlaWindow : MonoBehaviour
{
	GameObject menu;
	/// <summary>What the store answered last, for the start program's `show`.</summary>
	public string lastAnswer = "";

	void refindMenuObj() { menu = GameObject.Find("UIMenu"); }

	void checkAcquisto() { Answer("no purchase found"); }

	void currencyScreen() { Answer("billing unavailable, nothing bought"); }

	void Answer(string text)
	{
		lastAnswer = text;
		Debug.Log("Store: " + text + (menu ? "" : " (no menu)"));
	}
}
