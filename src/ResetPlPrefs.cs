/*
 * Debug menu drawn on every GUI pass that loads the intro scene, wipes all saved PlayerPrefs or
 * swaps its own label, while Android Home or Escape quits.
 */
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using System;
using Boo.Lang;

[Serializable]
public class ResetPlPrefs : MonoBehaviour
{
	public string testo;

	public ResetPlPrefs()
	{
		testo = "VINCI UN RAZZO";
	}

	public virtual void Start()
	{
	}

	public virtual void OnGUI()
	{
		// Chained with else-if, so at most one button acts per GUI event.
		if (GUI.Button(new Rect(300f, 130f, 240f, 50f), "vai all\'intro"))
		{
			Application.LoadLevel("1GameIntro");
		}
		else if (GUI.Button(new Rect(300f, 200f, 240f, 50f), "CANCELLA TUTTI I PLAYERPREF"))
		{
			PlayerPrefs.DeleteAll();
		}
		else if (GUI.Button(new Rect(300f, 300f, 240f, 50f), testo))
		{
			testo = "..infatti.";
		}
	}

	public virtual void Update()
	{
		// The platform check keeps the quit keys inactive elsewhere.
		if (Application.platform == RuntimePlatform.Android)
		{
			if (Input.GetKeyUp(KeyCode.Home) || Input.GetKeyUp(KeyCode.Escape))
			{
				Application.Quit();
			}
		}
	}

	public virtual void Main()
	{
	}
}
