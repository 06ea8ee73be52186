/*
 * Downloads the text at url and shows it in an IMGUI label with a few screen, quality and
 * vibration settings.
 */
using UnityEngine;
using System.Collections;

public class LoaderWWWscript : MonoBehaviour
{
		public string url = "https://downloads.example/files/aggiornamentoColossus.txt";
		string text;
		bool caricamento = true;
		string inProg = "loading in Progess";
		/// <summary>
		/// Start runs as a coroutine, so it can suspend on the download without blocking other
		/// work.
		/// </summary>
		IEnumerator Start()
		{
				WWW www = new WWW(url);
				// Execution resumes here only once the request finishes, so caricamento stays true
				// until then and OnGUI shows the progress string.
				yield return www;
				caricamento = false;
				inProg = "^_^";
				text = "graphicsPixelFillrate: " + SystemInfo.graphicsPixelFillrate +
						" \nQualitySettings.currentLevel: " +
				QualitySettings.GetQualityLevel() + 
					"\nsupport vibration" + SystemInfo.supportsVibration + 
						"\nvSync: " + QualitySettings.vSyncCount +
					"\n frames: " + Application.targetFrameRate + 
						"\nid \n\n\n " +
						www.text;
		}
		void OnGUI()
		{
			if(caricamento){
				GUILayout.Label("text " + inProg);
			}else{
				GUILayout.Label("text " + text);
			}
			
		}
}
