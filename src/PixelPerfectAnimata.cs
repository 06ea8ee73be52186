/*
 * Shows a horizontally laid-out sprite animation by sliding the material's texture offset. Start
 * sets tiling, offset, scale, color, texture and parent as for a static sprite, then launches a
 * coroutine that calls UpdateMe once per frame without end. UpdateMe picks the frame from elapsed
 * time, or pins it to frameCaduta while both fall flags are set.
 */
using UnityEngine;
using System.Collections;
using System;
using Boo.Lang;

[Serializable]
public class PixelPerfectAnimata : MonoBehaviour {
	float CameraSize ;
	public bool WantColor ;
	public Color Colore ;
	public bool WantTexture ;
	public Texture TexturE ;
	public bool WantBeChildren ;
	public GameObject Father ;
	public Vector2 textureSize ;
	public Vector2 SpriteSize ;
	public Vector2 scarto ;
	public Vector2 startSpritePos ;
	public int numFotogrammi = 1 ;		//nb sono i fotogrammi per l'animazione,
	public int fps_velAni = 15 ;
	public float SIZEMultiplicator = 1 ;
	public bool caduta = true ;
	public bool anim_caduta = true ;
	
	Vector2 offset ;
	Vector2 tiling ;
	float pixel ;
	float misura ;
	
	int conta = 0 ;
	/// <summary>
	/// Frame shown while caduta and anim_caduta are both true.
	/// </summary>
	int frameCaduta = 6 ;
	double nextPosX;
	
	// Use this for initialization
	public virtual void Start () {
		bool VERO = true;
		
		CameraSize = GameObject.Find("Main Camera").camera.orthographicSize;
		pixel = 1 / textureSize.x;
			
		tiling.x = pixel * SpriteSize.x + pixel *scarto.x ;
		tiling.y = pixel * SpriteSize.y + pixel *scarto.y ;
		offset.x = pixel *startSpritePos.x;
		offset.y = pixel *startSpritePos.y;
			
		renderer.material.SetTextureScale ("_MainTex" , new Vector2( tiling.x , tiling.y) );
		renderer.material.SetTextureOffset ("_MainTex" , new Vector2( offset.x , offset.y) );
			
		//disegna il pixel con lo stesso dimensionamento proporzionale alla risoluzione
		//tengo conto che lo scaling della camera é come fosse 4/3 forzato, quindi non sará mai pixel perfect xkè le
		//risoluzioni hanno vari rapporti tra larghezza/altezza
		misura = 199.7877f * CameraSize / Screen.height;
		misura = (float)GameStats.misuraTextures ;
			
		gameObject.transform.localScale = new Vector3(SpriteSize.x * misura * SIZEMultiplicator , 1 , SpriteSize.y * misura * SIZEMultiplicator);
			
		if (WantColor == VERO) renderer.material.color = Colore;
		if (WantTexture == VERO) renderer.material.SetTexture ("_MainTex" , TexturE );
		if (WantBeChildren == VERO) transform.parent = Father.transform;
		// Started by name, so StopCoroutine with the same string can stop it.
		StartCoroutine ("AnimationStart") ;
	}
	
	public virtual IEnumerator AnimationStart () {
		while (true) {
			UpdateMe () ;
			yield return null ;
		}
	}
	
	
	public virtual void  UpdateMe () {
		if (((caduta) && (anim_caduta))) conta  = frameCaduta;
		if (numFotogrammi > 1) {
			// Frames sit 64 texture pixels apart, whatever SpriteSize is.
			nextPosX = 64 * conta;
			// The material is touched only when the frame changes, not on every call.
			if (startSpritePos.x != nextPosX) {
				startSpritePos.x = (float)nextPosX;
			
				tiling.x = pixel * SpriteSize.x + pixel *scarto.x ;
				tiling.y = pixel * SpriteSize.y + pixel *scarto.y ;
				offset.x = pixel *startSpritePos.x;
				offset.y = pixel *startSpritePos.y;
			
				renderer.material.SetTextureScale ("_MainTex" , new Vector2( tiling.x , tiling.y) );
				renderer.material.SetTextureOffset ("_MainTex" , new Vector2( offset.x , offset.y) );
			}
			// The frame index is computed after the offset is applied, so it shows on the next
			// call. Example: fps_velAni 15, Time.time 2.5 and four frames give 37 % 4 = 1, so the
			// next frame uses x = 64.
			conta  = (int)(Time.time *fps_velAni);
			conta %= numFotogrammi;
		}
	}
	
	public virtual void  Main () {
		
	}
}
