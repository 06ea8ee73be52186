// Stand-in for the billing window the menu finds by the name "SoomlaWindow". There is no store:
// it answers unpaid, so nothing it does sets PP_AD_FREE or any purchase.
using UnityEngine;

public class SoomlaWindow : MonoBehaviour
{
	GameObject menu;

	void refindMenuObj() { menu = GameObject.Find("UIMenu"); }

	void checkAcquisto() { Answer("no purchase found"); }

	void currencyScreen() { Answer("billing unavailable, nothing bought"); }

	void Answer(string text)
	{
		Debug.Log("Store: " + text + (menu ? "" : " (no menu)"));
	}
}
