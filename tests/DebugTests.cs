// J17, the debug screens, each placed on an object as a script in a scene.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test relies on Play.Launch putting back the engine, the game's statics and a fresh empty
/// prefs file, and on test parallelization being turned off for the assembly, since the environment
/// variable and prefs are process-wide.
/// </summary>
public class DebugTests
{
	[Fact]
	public void DebugScreensDownloadFromThisMachineAndResetThePrefs()
	{
		string root = Directory.CreateTempSubdirectory().FullName;
		Directory.CreateDirectory(Path.Combine(root, "files"));
		File.WriteAllText(Path.Combine(root, "files", "aggiornamentoColossus.txt"), "level table v2");
		// AbsoluteUri turns the temporary directory into a file URI, so the loader's download
		// comes from this machine; the finally clears the variable so later launches don't inherit
		// it.
		Environment.SetEnvironmentVariable("GAME_WWW_ROOT", new Uri(root).AbsoluteUri);
		try
		{
			Play.Launch();
			Play.Do("add UIRoot LoaderWWWscript", "add UIRoot ResetPlPrefs", "add UIRoot/GameIntro/myText FperSec", "wait 1");
			// GUI.Drawn collects the labels drawn so far, and one of them must end with the
			// downloaded file's text.
			Assert.Contains(GUI.Drawn, label => label.EndsWith("level table v2"));
			Assert.Equal("60.00", GameObject.Find("UIRoot/GameIntro/myText").guiText.text);

			Play.Do("click CANCELLA TUTTI I PLAYERPREF", "wait 0.1");
			Assert.False(PlayerPrefs.HasKey("PP_VERSION"));
			// The intro scene this button loads writes PP_VERSION again on its own, and the debug
			// screen's object is no longer in the scene.
			Play.Do("click vai all'intro", "wait 0.1");
			Assert.True(PlayerPrefs.HasKey("PP_VERSION"));
			Assert.Null(GameObject.FindObjectOfType<ResetPlPrefs>());
		}
		finally { Environment.SetEnvironmentVariable("GAME_WWW_ROOT", null); }
	}

	[Fact]
	public void TheSwayButtonRocksTheCameraToBothSidesAndBack()
	{
		Play.Launch();
		// CameraSwings takes 60 samples over 7.5 s and records only changes of side, so "+-+-"
		// means the camera went past 14 degrees one way, then past -14 the other way, twice.
		Play.Do("add UIRoot GenericTestClass", "wait 0.1", "click Galeone Oscillante™");
		Assert.Equal("+-+-", Play.CameraSwings(7.5f));
	}
}
