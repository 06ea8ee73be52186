/*
 * Debug overlay whose buttons strip or toggle scene objects at runtime: destroying the HUD pair,
 * deactivating pp, toggling bg and clearing two flags on the player script cached in Start.
 */
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using System;
using Boo.Lang;

[Serializable]
public class TestingNoNGUI : MonoBehaviour
{
	public GameObject hud;
	public GameObject hudmanager;
	public GameObject pp;
	public GameObject bg;
	public GameObject pl;

	public PlayerScriptAdv pl_scr;

	public TestingNoNGUI()
	{
	}

	public virtual void Start()
	{
		// Cached once here, so OnGUI relies on pl carrying a PlayerScriptAdv.
		pl_scr = pl.GetComponent(typeof(PlayerScriptAdv)) as PlayerScriptAdv;
	}

	public virtual void OnGUI()
	{
		// Unity's object truth test fails once hudmanager is destroyed, hiding this button
		// afterwards.
		if (hudmanager)
		{
			if (GUI.Button(new Rect(100f, 110f, 100f, 50f), "Kill NGUI"))
			{
				UnityEngine.Object.Destroy(hudmanager);
				UnityEngine.Object.Destroy(hud);
			}
		}
		if (pp)
		{
			if (GUI.Button(new Rect(220f, 110f, 100f, 50f), "Kill pp"))
			{
				pp.SetActive(false);
			}
		}
		if (GUI.Button(new Rect(340f, 110f, 100f, 50f), "bg active"))
		{
			bg.SetActive(!bg.activeSelf);
		}
		if (GUI.Button(new Rect(460f, 110f, 100f, 50f), "pl debug"))
		{
			pl_scr.debugMode = false;
			pl_scr.xFissa = false;
		}
		if (GUI.Button(new Rect(30f, 110f, 50f, 50f), "x"))
		{
			// Destroying this object removes the whole overlay.
			UnityEngine.Object.Destroy(gameObject);
		}
	}

	public virtual void Main()
	{
	}
}
