/*
 * Lets the player pick a left, center or right altar offset and keeps it in GameStats.gapAltar and
 * in the obscured pref PP_ALTAR_GAP. Start reads the saved value and ticks the matching toggle,
 * and each press handler sets the offset to -150, 0 or 150 and calls updateAltar.
 */
using UnityEngine;

public class AltarPositioner : MonoBehaviour {
	public UILabel labelAltar;

	public UIToggle checkSin;
	public UIToggle checkCentro;
	public UIToggle checkDx;

	public AudioSource click_vibration;


	public string textAltar = @"ALTAR POSITION (CENTER IS DEFAULT):";
	public int firstTime=0;

	void Start () {
		labelAltar.text=textAltar;

		GameStats.gapAltar = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("PP_ALTAR_GAP");

		// Only the sign matters here, so any positive saved value checks right and zero leaves the
		// toggles as they are.
		if (GameStats.gapAltar > 0){
			checkDx.value=true;
		}else if(GameStats.gapAltar<0){
			checkSin.value=true;
		}
	}

	public void OnAltarLeftPress(){
		GameStats.gapAltar=-150;
		updateAltar();
	}

	public void OnAltarCenterPress(){
		GameStats.gapAltar=0;
		updateAltar();
	}

	public void OnAltarRightPress(){
		GameStats.gapAltar=150;
		updateAltar();
	}

	void updateAltar(){
		// The first four calls are only counted; from the fifth call on, each press plays the
		// click sound and saves the offset.
		if (firstTime>3){
			click_vibration.Play();
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("PP_ALTAR_GAP", GameStats.gapAltar);
		}
		firstTime++;		
	}
}
