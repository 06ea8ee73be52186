// Test helper: a fresh launch of the game for each test (engine, prefs file and the game's static
// state put back), and the start program's commands to drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	static string prefsFile;
	static readonly List<KeyValuePair<FieldInfo, object>> initialStatics = new List<KeyValuePair<FieldInfo, object>>();

	static Play()
	{
		foreach (Type t in typeof(GameStats).Assembly.GetTypes().Concat(typeof(Engine).Assembly.GetTypes()))
		{
			if (t.ContainsGenericParameters) continue;
			RuntimeHelpers.RunClassConstructor(t.TypeHandle);
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!f.IsLiteral && !f.IsInitOnly && t.Assembly == typeof(GameStats).Assembly)
					initialStatics.Add(new KeyValuePair<FieldInfo, object>(f, Copy(f.GetValue(null))));
		}
	}

	static object Copy(object value)
	{
		if (value is Array a) return a.Clone();
		if (value is IList list && value.GetType().IsGenericType) return Activator.CreateInstance(value.GetType(), list);
		return value;
	}

	/// <summary>A new launch: empty prefs in a temporary file, the game's statics as at first load, and `scene` loaded.</summary>
	public static void Launch(string scene = "1GameIntro", Action seedPrefs = null)
	{
		Engine.Reset();
		foreach (var entry in initialStatics) entry.Key.SetValue(null, Copy(entry.Value));
		if (prefsFile != null) File.Delete(prefsFile);
		PlayerPrefs.FilePath = prefsFile = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N") + ".txt");
		Debug.Out = TextWriter.Null;
		seedPrefs?.Invoke();
		Host.Scenes.RegisterAll();
		Engine.LoadScene(scene);
	}

	/// <summary>A launch straight into the level, with the prefs and choices the menu leaves: world 1,
	/// `level` selected, the starting credits, story mode (or `mode`), the tutorial shown only if asked.</summary>
	public static void Level(int level, bool tutorial = false, Action prefs = null, string mode = null)
	{
		Launch("5Game_WORLD1", () =>
		{
			UnityEngine.Random.seed = 5;
			ObscuredPrefs.SetString("PP_CURRENT_WORLD", "WORLD1");
			ObscuredPrefs.SetInt("PP_SEL_LEVEL", level);
			ObscuredPrefs.SetInt("PP_CONTINUE", GameStats.continue_begin);
			prefs?.Invoke();
			ScoreContainer.checkPP();
			GameStats.currentGameMode = mode ?? GameStats.MODE_STORY;
			GameStats.hideTutorial = !tutorial;
		});
	}

	/// <summary>Runs `seconds` of play and returns the sides the main camera leaned to in turn, as
	/// "+" (past 14 degrees) and "-" (past -14).</summary>
	public static string CameraSwings(float seconds)
	{
		string swings = "";
		for (float t = 0; t < seconds; t += 0.125f)
		{
			Do("wait 0.125");
			float z = Camera.main.transform.eulerAngles.z;
			string side = z > 14 && z < 180 ? "+" : z < 346 && z > 180 ? "-" : "";
			if (side != "" && !swings.EndsWith(side)) swings += side;
		}
		return swings;
	}

	/// <summary>Runs start-program commands, one a line; returns what they printed.</summary>
	public static string Do(params string[] lines)
	{
		var output = new StringWriter();
		foreach (string line in lines) Host.Commands.Run(line, output);
		return output.ToString();
	}
}
