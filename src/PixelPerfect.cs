/*
 * Maps one sprite rectangle of a texture atlas onto this object's material and sizes the object to
 * match. Start clamps the texture index, turns pixel measures into UV tiling and offset, scales
 * the object by GameStats.misuraTextures, and applies the optional color, texture and parent.
 * Reset repeats the material and scale work without reparenting. setInvisible and MoveGfxObj
 * toggle the renderer and place the object.
 */
using UnityEngine;
using System;
using Boo.Lang;

[Serializable]
public class PixelPerfect : MonoBehaviour {
	public bool WantColor ;
	public Color Colore ;
	public bool WantTexture ;
	public Texture[] arrText ;
	private float CameraSize ;
	public bool WantBeChildren ;
	public GameObject Father ;
	public Vector2 textureSize ;
	public Vector2 SpriteSize ;
	public string nota ;
	public Vector2 scarto ;
	public Vector2 startSpritePos ;
	public int currentTexture = 0;
	public float SIZEMultiplicator = 1 ;
	public GameObject myGameObj ;
	Transform myTransf;
	Vector3 startPos;
	/// <summary>
	/// Static, so all instances share these; each Start overwrites them with its own material
	/// color.
	/// </summary>
	[NonSerialized]
	public static Color myColor , colorRed ;
	
	Vector2 offset ;
	Vector2 tiling ;
	float pixel ;
	float misura ;
	
	// Use this for initialization
	public virtual void Start () {
		bool VERO = true;
		
		myTransf = transform;
		startPos = myTransf.localPosition;
		int arrLen = arrText.Length;
		// With an empty array Start does nothing at all, and myGameObj stays unset.
		if (arrLen > 0) {
			// An index past the end is pulled back to the last texture; for example, 5 with three
			// textures becomes 2.
			if (currentTexture >= arrLen) {
				currentTexture = arrLen-1;
			}
			Texture currentTexturE = arrText[currentTexture];
		
			myGameObj = gameObject;
			CameraSize = Camera.main.orthographicSize;
			
			// One texel as a UV fraction of the width, and the y values below also use this
			// width-based step. Example: width 256, sprite 64 wide and startSpritePos.x 128 give
			// tiling 0.25 and offset 0.5.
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
			misura = (float)GameStats.misuraTextures ;
			
			// Sprite width maps to x and height to z, while y scale stays 1.
			gameObject.transform.localScale = new Vector3(SpriteSize.x * misura * SIZEMultiplicator , 1 , SpriteSize.y * misura * SIZEMultiplicator);
			
			if (WantColor == VERO) renderer.material.color = Colore;
			if (WantTexture == VERO) renderer.material.SetTexture ("_MainTex" , currentTexturE );
			if (WantBeChildren == VERO) transform.parent = Father.transform;
			myColor = myGameObj.renderer.material.color ;
			colorRed = Color.red ;
		}
	}
	
	public virtual void Reset () {
		bool VERO = true;
		int arrLen = arrText.Length;
		if (arrLen == 0) return;
		if (currentTexture >= arrLen) {
			currentTexture = arrLen-1;
		}
		Texture currentTexturE = arrText[currentTexture];
		
		pixel = 1 / textureSize.x;

		tiling.x = pixel * SpriteSize.x + pixel *scarto.x ;
		tiling.y = pixel * SpriteSize.y + pixel *scarto.y ;			
        offset.x = pixel *startSpritePos.x;
		offset.y = pixel *startSpritePos.y;			
		renderer.material.SetTextureScale ("_MainTex" , new Vector2( tiling.x , tiling.y) );
		renderer.material.SetTextureOffset ("_MainTex" , new Vector2( offset.x , offset.y) );

		misura = (float)GameStats.misuraTextures ;
		
		// Scaling is skipped unless Start has set myGameObj, which needs a non-empty array when
		// Start ran.
		if (myGameObj) myGameObj.transform.localScale = new Vector3(SpriteSize.x * misura * SIZEMultiplicator , 1 , SpriteSize.y * misura * SIZEMultiplicator);
		
		if (WantColor == VERO) renderer.material.color = Colore;
		if (WantTexture == VERO) renderer.material.SetTexture ("_MainTex" , currentTexturE );
	}
	
	
	public virtual void setInvisible (bool my_state) {
		renderer.enabled = !my_state ;
	}
	/// <summary>
	/// Sets the local position to gap outright rather than adding to it, and caches the transform
	/// if Start has not run yet.
	/// </summary>
	public virtual void MoveGfxObj (Vector3 gap) {
		if (!myTransf) {
			myTransf = transform;
		}
		myTransf.localPosition = gap;
	}
	
	public virtual void  Main () {
		
	}
}
